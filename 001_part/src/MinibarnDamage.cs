/*
 * Forwards bullet hits on a boss part to Father with SendMessage("Hit", Id), and each frame picks
 * that part's animation from the boss's two pulley lives. Parts named polea1 or polea2 track their
 * own pulley through Id. A part named eye shows its exposed clip once both pulleys are at zero or
 * below. Father is looked up by name in Start, and the animator is fetched only when isBoss is
 * set, so the pulley and eye parts need isBoss.
 */
using UnityEngine;

public class MinibarnDamage : MonoBehaviour {

	//Variable that activates damage in MinibarnMachine script
	public GameObject Father;
	public bool isBoss;
	public int Id;
	
	bool recuperation;				//Variable that activates recuperation animation in Bosbarnmachin with a pulley.
	bool exposed;					//Variable that makes the moment an eye is exposed.
	bool isAnimationRunning;
	float timeRunningAnimation;
	float timeAnimationStarted;
	int referenceLife;
	int life;
	int life2;
	tk2dSpriteAnimator animator;
	tk2dSpriteAnimator animator2;
	BossBarnMachine pol;

	// Use this for initialization
	void Start () {
		if(!isBoss)
		{
			Father= GameObject.Find ("MiniMachine");
		}
		else 
		{ 
			Father = GameObject.Find("BossBarnMachine");
			animator = gameObject.GetComponentInChildren<tk2dSpriteAnimator>();
		}
	}

	// Update is called once per frame
	void Update () {
		if(name == "polea1" || name == "polea2")
		{
			if(Id == 1)
			{
				referenceLife = Father.GetComponent<BossBarnMachine>().lifePulley; 
			}
			else if(Id ==2)
			{
				referenceLife = Father.GetComponent<BossBarnMachine>().lifePulley2; 
			}
			
			life = Father.GetComponent<BossBarnMachine>().lifePulley; 			
			life2 = Father.GetComponent<BossBarnMachine>().lifePulley2; 
			// recuperation is set when this pulley is down and the other is still up. When only
			// the other pulley is down, no branch matches, and both flags keep their earlier
			// values until both lives are positive again.
			if(life<=0 && life2>0 && referenceLife<=0)
			{
				recuperation = true;
			}
			else if(life>0 && life2<=0 && referenceLife<=0)
			{
				recuperation = true;
			}
			else if(life<=0 && life2<=0)
			{
				exposed = true;
			}
			else if(life>0 && life2>0)
			{
				exposed = false;
				recuperation = false;
			}
			if(Id == 1)
			{
				// Priority order: exposed plays up; otherwise recuperation plays hurt; otherwise
				// hurt stays for timeRunningAnimation seconds after a hit and then idle returns.
				if(!exposed)
				{
					if(!recuperation)
					{
						if(isAnimationRunning)
						{
							animator.Play("polea1_basic_hurt");
							if(Time.time - timeAnimationStarted >= timeRunningAnimation)
							{
								isAnimationRunning= false;
							}
						}
						else
						{
							animator.Play("polea1_basic_idle");
						}
					}
					else
					{
						animator.Play("polea1_basic_hurt");
					}
				}
				else
				{
					animator.Play("polea1_basic_up");
				}
			}
			if(Id == 2)
			{
				if(!exposed)
				{
					if(!recuperation)
					{
						if(isAnimationRunning)
						{
							animator.Play("polea1_basic_hurt");
							if(Time.time - timeAnimationStarted >= timeRunningAnimation)
							{
								isAnimationRunning= false;
							}
						}
						else
						{
							animator.Play("polea1_basic_idle");
						}
					}
					else
					{
						animator.Play("polea1_basic_hurt");
					}
				}
				else
				{
					animator.Play("polea1_basic_up");
				}
			}
		}
		if(name == "eye")
		{
			life = Father.GetComponent<BossBarnMachine>().lifePulley; 			
			life2 = Father.GetComponent<BossBarnMachine>().lifePulley2; 
			if(life<=0 && life2 <=0)
			{
				animator.Play("bossBarn_basic_exposed");
			}
			else
			{
				animator.Play("bossBarn_basic_idle");
			}
		}
	}
	//Activates the Hit function in Minibarnmachine script
	void OnTriggerEnter(Collider obj)
	{
		if(Father == null)
		{
			Father= GameObject.Find ("BossBarnMachine");
		}
		if(obj.gameObject.tag =="Bullet")
		{
			if(obj.gameObject.name == "Bullet(Clone)")
			{
				Destroy(obj.gameObject);
			}
			Father.SendMessage("Hit",Id);
			if(name == "polea1" || name == "polea2")
			{
				// referenceLife holds the value read in the last Update, before this hit is
				// handled. So a pulley at 1 life still starts the 0.5-second hurt animation on the
				// hit that may bring it to zero.
				if(referenceLife >0)
				{
					isAnimationRunning = true;
					timeRunningAnimation = .5f;
					timeAnimationStarted = Time.time;
				}
			}
		}
	}
	//Activates Damage collider
	public void ActivateCollider()
	{
		gameObject.GetComponent<BoxCollider>().enabled = true;
	}
	//Desactivates Damage collider
	public void DesactivateCollider()
	{
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}
	//Activates Damage gameobject
	public void Activate()
	{
		gameObject.SetActive(true);
	}
	//Desactivates Damage gameobject
	public void Desactivate()
	{
		gameObject.SetActive(false);
	}
}
