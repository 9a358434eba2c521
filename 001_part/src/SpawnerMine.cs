/*
 * While active, waits spawnerTime seconds and then spawns waterMine at this position half the
 * time. FixedUpdate starts Attack once per cycle, guarded by once. Attack sets spawnDue, and the
 * next FixedUpdate calls Instance, which clears both flags so another cycle starts. Activate
 * begins the cycles and Desactivate stops them.
 */
using UnityEngine;
using System.Collections;


    public class SpawnerMine : MonoBehaviour
    {
        private bool spawnDue;
        private bool active;
        private bool once;

        public GameObject waterMine;
        public float spawnerTime = 1.0f;

        void Start()
        {

        }

        void FixedUpdate()
        {
            if (active) {
                if (!spawnDue)
                {
                    if (!once) {
                        StartCoroutine("Attack");
                        once = true;
                    }
                }
                else
                {					
                    Instance();
                }
            }

        }


        public IEnumerator Attack()
        {
            if (!spawnDue)
            {
                yield return new WaitForSeconds(spawnerTime);
                // A Desactivate during the wait leaves spawnDue false, so no spawn follows it.
                if (active) {
                    spawnDue = true;
                }
            }
        }


        void Instance()
        {
            if (spawnDue && active)
            {
                // The integer Range excludes its maximum, so a is 0 or 1 and a mine appears only
                // for 1.
                int a = Random.Range(0, 2);
                if (a > 0)
                {
                    Instantiate(waterMine, transform.position, Quaternion.identity);
                }
                spawnDue = false;
                once = false;
            }
        }

        public void Activate()
        {
            active = true;
        }

        public void Desactivate()
        {
            active = false;
            spawnDue = false;
            once = false;
            StopCoroutine("Attack");
        }

    }
