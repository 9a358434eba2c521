/*
 * Drives a tentacle attack through a tk2d sprite animator and the children of this transform.
 * ActivaTentaculo enables the children's box colliders, plays the A1/B1 or A2/B2 attack clip
 * depending on complete, and sets activate. It picks the A or B variant from isNear. While
 * activate is set, FixedUpdate stretches every child along x each physics step up to a limit.
 * DesactivaTentaculo restores the saved scale, disables the colliders and plays the matching back
 * clip. After that clip ends, FixedUpdate plays the advance clip for the current variant.
 */
using UnityEngine;


    public class Tentaculo : MonoBehaviour
    {
        private tk2dSpriteAnimator animator;
        private Vector3 sca;
        private Transform trans;

        private bool attack;
        private bool beingHit = false;
        private bool once = false;

        [HideInInspector]
        public
        bool activate = false;
        bool attack5;
        public bool isNear;

        void Start()
        {
            animator = GetComponent<tk2dSpriteAnimator>();

            // GetComponentInChildren checks this GameObject first, so it yields this transform;
            // iterating it walks the direct children.
            trans = transform.GetComponentInChildren<Transform>();

            foreach (Transform child in trans)
            {
                // Only the last child's scale is kept, and DesactivaTentaculo restores every child
                // to that one value.
                sca = child.localScale;
            }

        }

        void FixedUpdate()
        {
            if (activate)
            {
                foreach (Transform child in trans)
                {
                    if (!attack)
                    {
                        // Growth is geometric. From 1, the steps give 1.2, 1.44 and so on,
                        // stopping after the first value at or above 4, about 4.30 after eight
                        // steps. A complete attack grows the same way past 9, to about 10.70.
                        if (child.localScale.x < 4)
                        {
                            child.localScale = new Vector3(child.localScale.x * 1.2f, child.localScale.y, child.localScale.z);
                        }
                    }
                    else
                    {
                        if (child.localScale.x < 9)
                        {
                            child.localScale = new Vector3(child.localScale.x * 1.2f, child.localScale.y, child.localScale.z);
                        }
                    }
                }
            }
            else if (!activate)
            {
                // The arm returns to an advance clip only after a back clip has finished; any
                // other clip is left playing.
                if (animator.CurrentClip.name == "nina_basic_backA1" || animator.CurrentClip.name == "nina_basic_backA2"
                    || animator.CurrentClip.name == "nina_basic_backB1" || animator.CurrentClip.name == "nina_basic_backB2")
                {

                    if (!animator.Playing)
                    {
                        if (isNear)
                        {
                            animator.Play("nina_basic_brazoAvanceA");
                        }
                        else
                        {
                            animator.Play("nina_basic_brazoAvanceB");
                        }
                    }
                }
            }
        }



        public void ActivaTentaculo(bool complete)
        {
            foreach (Transform child in trans)
            {
                child.GetComponent<BoxCollider>().enabled = true;
            }


            if (!complete)
            {
                attack = false;

                if (isNear)
                {
                    animator.Play("nina_basic_attackA1");
                }
                else
                {
                    animator.Play("nina_basic_attackB1");
                }
            }
            else
            {
                attack = true;
                if (isNear)
                {
                    animator.Play("nina_basic_attackA2");
                }
                else
                {
                    animator.Play("nina_basic_attackB2");
                }
            }



            activate = true;
        }

        public void DesactivaTentaculo()
        {
            // Repeated calls do nothing until the next activation. A back clip is chosen only when
            // the current clip is the matching attack clip; otherwise the current animation keeps
            // playing.
            if (activate)
            {
                foreach (Transform child in trans)
                {
                    child.localScale = sca;
                    child.GetComponent<BoxCollider>().enabled = false;
                }

                if (isNear)
                {
                    if (animator.CurrentClip.name == "nina_basic_attackA1")
                    {
                        animator.Play("nina_basic_backA1");
                    }
                    else if (animator.CurrentClip.name == "nina_basic_attackA2")
                    {
                        animator.Play("nina_basic_backA2");
                    }
                }
                else
                {
                    if (animator.CurrentClip.name == "nina_basic_attackB1")
                    {
                        animator.Play("nina_basic_backB1");
                    }
                    else if (animator.CurrentClip.name == "nina_basic_attackB2")
                    {
                        animator.Play("nina_basic_backB2");
                    }
                }


                activate = false;
            }
        }


    }
