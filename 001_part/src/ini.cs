/*
 * Plays a scripted sequence once activateAnimation is set and the grounded player comes within 3
 * units on x. It idles the player, turns off its input and plays jake_ini, then moves this object
 * by the clip's current frame. Frames 35–59 slide it right, and frame 63 onward starts the palanca
 * lever animation and sinks it. After the clip stops at frame 60 or later, it sets forTheHonor on
 * BossJake and starts ToDestroy, which restores the player's input and then removes this
 * component.
 */
using UnityEngine;
using System.Collections;

public class ini : MonoBehaviour {
    
    private float checkX;
    private GameObject player;
    private tk2dSpriteAnimator animator;
    private tk2dSpriteAnimator animator2;
    [HideInInspector]
    public bool activateAnimation;
    private bool once;
    private bool once2;
    private bool once3;
    private GameObject dialogue;

	// Use this for initialization
	void Start () {
        // The animator comes from a child, and the first one found drives the whole sequence.
        animator = gameObject.GetComponentInChildren<tk2dSpriteAnimator>();    
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        
	    if(player == null)
        {
            player = GameObject.FindWithTag("Player");
        }

        else if(player != null && activateAnimation)
        {
            checkX = Mathf.Abs(player.transform.position.x - gameObject.transform.position.x);

            // The once flag makes this trigger only one time. Player input stays off until
            // ToDestroy turns it back on.
            if(checkX < 3f && !once && player.GetComponent<PlayerPhysics>().grounded)
            {
                player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_idle");
                player.GetComponent<PlayerInputs>().enabled = false;
               
                animator.Play("jake_ini");
                once = true;
            }

            if(once)
            {
                if(!animator.Playing)
                {
                    if(animator.CurrentFrame >= 60)
                    {
                        // once2 stops the coroutine and the boss flag from firing again on later
                        // steps while the object keeps sinking.
                        if(animator.CurrentFrame >= 60 && !once2)
                        {
                            StartCoroutine("ToDestroy");
                            GameObject.Find("jake").GetComponent<BossJake>().forTheHonor = true;
                            once2 = true;
                        }

                        // The target is always 8 units lower, so the object sinks 0.05 per step
                        // until ToDestroy removes this script.
                        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 8f, gameObject.transform.position.z), .05f);
                    }
                }

                else
                {
                    if(animator.CurrentFrame >= 35 && animator.CurrentFrame < 60)
                    {
                        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(gameObject.transform.position.x + 3, gameObject.transform.position.y, gameObject.transform.position.z), .01f);
                    }

                    else if(animator.CurrentFrame >= 63)
                    {
                        if(!once3)
                        {
                            GameObject lever = GameObject.Find("palanca");
                            animator2 = lever.GetComponent<tk2dSpriteAnimator>();
                            animator2.Play("jake_palanca");
                            once3 = true;
                        }

                        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 8f, gameObject.transform.position.z), .01f);
                        once = true;
                    }

                }
            }
        }
	}

    IEnumerator ToDestroy()
    {
        yield return new WaitForSeconds(3f);
        player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_run");
        player.GetComponent<PlayerInputs>().enabled = true;
        Debug.Log("kabooommmmmmmmmm");
         
        // This removes only this component, not the GameObject.
        Destroy(this);

    }
}
