using UnityEngine;
using System.Collections;


    /// <summary>
    /// Spawns at most one mine per cycle: waits spawnerTime after activation, then spawns with a
    /// one-in-two chance and starts the next wait.
    /// </summary>
    public class SpawnerMine : MonoBehaviour
    {
        private bool at;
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
                if (!at)
                {
                    // once keeps a second Attack coroutine from starting while the first is still
                    // waiting.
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
            if (!at)
            {
                yield return new WaitForSeconds(spawnerTime);
                // A Desactivate during the wait leaves at false, so no spawn follows it.
                if (active) {
                    at = true;
                }
            }
        }


        void Instance()
        {
            if (at && active)
            {
                // Random.Range with ints excludes the upper bound, so a is 0 or 1 and a mine
                // appears about half the time.
                int a = Random.Range(0, 2);
                if (a > 0)
                {
                    GameObject m = Instantiate(waterMine, transform.position, Quaternion.identity) as GameObject;
                }
                at = false;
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
            at = false;
            once = false;
            StopCoroutine("Attack");
        }

    }
