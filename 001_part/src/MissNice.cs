/*
 * Slides the object right while accion is set until it passes x 68.3, then stretches cuboPeke
 * along z and shifts cuboGrande 10 units left, once. When tubo is null (unassigned or destroyed),
 * it looks up the mssNice animator, plays msnice_free, and loads the final scene once that clip
 * stops.
 */
using UnityEngine;

public class MissNice : MonoBehaviour {

    public GameObject cuboGrande;
    public GameObject cuboPeke;
    public GameObject tubo;
    public bool accion;
    private bool once;
    private tk2dSpriteAnimator animator;
    private void Start()
    {
        Debug.Log("mmm" + accion);
    }

    // Update is called once per frame
    void Update () {
	    if(accion && !once)
        {
            // The target is always one unit ahead, so this is a fixed 0.01 step per frame, not
            // scaled by time.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 1, transform.position.y, transform.position.z), .01f);

            if(transform.position.x > 68.3f)
            {
                cuboPeke.transform.localScale = new Vector3(cuboPeke.transform.localScale.x, cuboPeke.transform.localScale.y, cuboPeke.transform.localScale.z + 10);
                cuboGrande.transform.position = new Vector3(cuboGrande.transform.position.x - 10, cuboGrande.transform.position.y, cuboGrande.transform.position.z);
                once = true;   
            }
        }

        if(animator == null && tubo == null)
        {
            animator = GameObject.Find("mssNice").GetComponent<tk2dSpriteAnimator>();
            animator.Play("msnice_free");
        }

        if(animator != null && tubo == null && !animator.Playing)
        {            
            Application.LoadLevel("final");
            Debug.Log("ahora que pasara con mr nice ");
        }
    }
}
