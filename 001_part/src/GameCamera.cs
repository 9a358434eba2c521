/*
 * Moves the camera toward a target set by SetTarget, keeping it cameraHigh above that target; in
 * runner mode it instead scrolls right at 5·vel units per second. When a Player-tagged object
 * first appears, its InputManager platform check picks cameraHigh. Each frame, two optional
 * backgrounds shift by the camera's x displacement divided by their offsets, in opposite
 * directions. LimitCamera turns on a blocked mode in which horizontal following can freeze near
 * two walls; FreeCamera turns it off.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {


	public float cameraDepth;

	float initialCamPosX;

	public GameObject bG1, bG2;

	public float trackSpeed = 10, cameraHigh = 2;

	public float offsetBG1 = 10, offsetBG2 =2;

	public bool tempControl;

	bool isBlocked = false;
	
	private float leftLimitCamera, rightLimitCamera;

	[HideInInspector]
	public float
		vel = 1;
	private Transform target;
	
	[HideInInspector]
	public bool runner;
	Vector3 pos;
	float wallL ;
	float wallR ;
	float lastX;

	GameObject player;

	void Start () {
		initialCamPosX = transform.position.x;
	
		if(tempControl){
		Vector3 v3 = new Vector3(0,0,-10);
		transform.position = transform.position + v3;
		}


	}
	
	void Update () {
		
		if (!player)
		{
			player = GameObject.FindGameObjectWithTag("Player");

            if (player)
            {
			player.GetComponent<InputManager>().ValidarPlataforma();
			
			if(player.GetComponent<InputManager>().isIphone){
				cameraHigh = 2.3f;
				Debug.Log("Camera High 2.3");
			}else
			{
				cameraHigh = 3f;
			}
            }

        }
		
		//Moves the background relative to camera movement
		if(bG1)
		bG1.transform.position = new Vector3 ( (transform.position.x - initialCamPosX)/offsetBG1 ,
		                                       bG1.transform.position.y, bG1.transform.position.z);
		if(bG2)
			bG2.transform.position = new Vector3 ( (initialCamPosX - transform.position.x)/offsetBG2 ,
			                                       bG2.transform.position.y, bG2.transform.position.z);
		
	}

	void LateUpdate()
	{
		
		if(!runner){
			if (target)
			{
				float x = 0f;

				if(!isBlocked)
				{
					x = IncrementTowards (transform.position.x, target.position.x, trackSpeed);
					lastX = x;	
					float y = IncrementTowards (transform.position.y, target.position.y + cameraHigh, trackSpeed);
					
					// The z value adds cameraDepth every frame, so a nonzero cameraDepth keeps
					// moving the camera along z.
					transform.position = new Vector3 (x, y, transform.position.z + cameraDepth);
				}else
				{
					// l and r are the target's distances to each wall; ml is half the sum of the
					// walls' magnitudes and mc is half their difference.
					float l = Mathf.Abs( target.position.x - wallL);
					float r = Mathf.Abs (target.position.x - wallR); 
					float ml = (Mathf.Abs(wallL)+Mathf.Abs(wallR))/2;
					float mc = Mathf.Abs(Mathf.Abs(wallL)-Mathf.Abs(wallR))/2;
					
					float ld = ml - l;
					float rd = ml - r;
					
					float ldc = mc - l;
					float rdc = mc - r;
					
					float mcd = (leftLimitCamera + rightLimitCamera )/2;
					
					// When both walls are on the same side of x = 0, the mc-based margins are
					// tested, otherwise the ml-based ones. x holds at lastX while a margin is
					// positive and greater than the average of the two camera limits.
					if((wallL>0 && wallR>0)||(wallL<0 && wallR<0))
					{if((mcd < ldc && ldc >0)||(mcd < rdc && rdc >0))
					{x = lastX;}
						else{
							x = IncrementTowards (transform.position.x, target.position.x, trackSpeed);
							lastX = x;
						}
					}else{
						
						if((mcd < ld && ld >0)||(mcd < rd && rd >0))
						{x = lastX;}
						else{
							x = IncrementTowards (transform.position.x, target.position.x, trackSpeed);
							lastX = x;
						}
					}
					float y = IncrementTowards (transform.position.y, target.position.y + cameraHigh, trackSpeed);
					
					transform.position = new Vector3 (x, y, transform.position.z + cameraDepth);
				}
				
				
				
				
				
			}
		}else
		{
			transform.Translate( 5*Time.deltaTime*vel, 0, 0);
		}
	}


	
	public void LimitCamera(float _leftLimitCamera, float _rightLimitCamera,float l,float r)
	{
		isBlocked = true;
		
		this.leftLimitCamera = _leftLimitCamera;
		
		this.rightLimitCamera = _rightLimitCamera;
		wallL = l;
		wallR = r;
	}

	
	public void FreeCamera()
	{
		isBlocked = false;
	}
	
	float IncrementTowards(float n, float target, float a) {
		if (n == target) {	
			return n;	
		}
		else {
			// Steps n toward target by a·deltaTime and snaps to target on overshoot. With n=0,
			// target=1, a=10 and deltaTime=0.02 the result is 0.2. From n=0.9 the step lands on
			// 1.1, the sign flips, and 1 is returned.
			float dir = Mathf.Sign(target - n);	
			n += a * Time.deltaTime * dir;
			return (dir == Mathf.Sign(target - n)) ? n : target;	
		}
	}
	
	public void SetTarget(Transform t)
	{
		target = t;
		
	}
}
