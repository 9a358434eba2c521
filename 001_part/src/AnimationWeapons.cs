/*
 * Bobs the object up and down around its starting height, between two marker objects placed
 * amplitude above and below it when it starts. Each frame it moves speed units per second toward
 * the current marker and turns back once it has passed that marker. For example, with a start y of
 * 1 and an amplitude of 0.5, it travels between 0.5 and 1.5.
 */
using UnityEngine;

public class AnimationWeapons : MonoBehaviour {

    public float amplitude;
    public float speed;
    private Transform up;
    private Transform down;
    private bool isUp = true;

	// Use this for initialization
	void Start () {
        up = new GameObject().transform;
        down = new GameObject().transform;
        // The markers are taken from the world position at Start, so amplitude must already be set
        // by then.
        up.position = newVector(transform,true);
        down.position = newVector(transform, false);
        // The markers share the object's parent, so they move with it and the bob range stays the
        // same relative to the parent.
        up.transform.parent = transform.parent;
        down.transform.parent = transform.parent;

	}
	
	// Update is called once per frame
	void Update () {
        if (isUp)
        {
            if (transform.position.y < up.position.y)
            {
                transform.Translate(0f, speed * Time.deltaTime, 0f);
            }
            else if (transform.position.y > up.position.y)
            {
                // The direction flips only after the marker is passed, so each turn can go up to
                // one frame's step beyond it.
                isUp = false;

            }
        }
        else
        {
            if (transform.position.y > down.position.y)
            {
                transform.Translate(0f, -speed * Time.deltaTime, 0f);

            }
            else if (transform.position.y < down.position.y)
            {
                isUp = true;

            }
        }
	}

    Vector3 newVector(Transform t, bool upPos)
    {
        Vector3 vector3 = Vector3.zero;

        if (upPos)
        {
            vector3 = new Vector3(t.position.x, t.position.y + amplitude, t.position.z);
        }
        else
        {
            vector3 = new Vector3(t.position.x, t.position.y - amplitude, t.position.z);
        }

  
        return vector3;
    }
}
