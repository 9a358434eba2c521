/*
 * Moves the object along its local x at bulletSpeed units per second, negated in Start when
 * direction is left. It destroys the object once it has travelled distanceBullet from where it was
 * on its first Update.
 */
using UnityEngine;

public class jakeBulletBehaviour : EnemyBehaviour
{
    public float bulletSpeed = 0.2f;
    public float lifeTime = 4f;

	private float dist;
	private GameObject player;
	private Vector3 lastPosition;
	private Vector3 firstPosition;
	public string direction = "right";
	bool firstPositionSet = false;
	public int distanceBullet = 4;

	private GameManager _gameManager;


    // Use this for initialization
    void Start () 
	{
		
		if (direction == "left")
		{
			bulletSpeed = -bulletSpeed;
		}

		firstPosition = Vector3.zero;
		lastPosition = Vector3.zero;
	}
    
    // Update is called once per frame
    void Update () 
	{
		if (firstPositionSet == false)
		{
			firstPosition = gameObject.transform.position;
			firstPositionSet = true;
		}

		else	{

			if (dist < distanceBullet)
			{
				lastPosition = gameObject.transform.position;
				// The distance is measured before this frame's move, so destruction happens on the
				// frame after the object reaches distanceBullet.
				dist = Vector3.Distance(firstPosition, lastPosition);

				Vector3 movement = new Vector3(bulletSpeed * Time.deltaTime, 0.0f, 0.0f);
				gameObject.transform.Translate(movement);
			}
			else	{
				Destroy (gameObject);
				firstPositionSet = false;
			}
		}
    }

    void SetDirection(string dir)
    {
        // Any other string is ignored, and a change only has effect before Start reads direction.
        if (dir == "right" || dir == "left")
            direction = dir;
    }
    
    public void DeleteScript()
    {
        Destroy(this);
    }

    public override void InitiateFMS()
    {
        
    }
    public override void ReactionWhenHitsPlayer()
    {

    }
}
