using UnityEngine;

/// <summary>
/// Attack state for the mole. It surfaces, faces the player and throws one projectile per entry.
/// </summary>
public class TRAttackState : FSMState
{
	private GameObject player;
	private GameObject thisCharacter;
	GameObject bullet;
	Transform reference;
	float entryTime;
	
	bool wormAlreadyOut;
	float timeOutOfEarth;
	
	bool shoot;
	Vector3 shootForce;
	GameObject myBullet;
	
	Vector3 targetPos;
	float distance2React;
	float distance2Attack;
	
	//Constructor, the state id is set to attack in the constructor
	public TRAttackState(GameObject _thisCharacter,float _timeOutOfEarth, GameObject _bullet,Transform _ref,GameObject _player,float _d2React,float _d2Attack)
	{
		thisCharacter=_thisCharacter;
		timeOutOfEarth=_timeOutOfEarth;
		wormAlreadyOut=false;
		bullet=_bullet;
		reference=_ref;
		distance2React=_d2React;
		distance2Attack=_d2Attack;	
		player=_player;
		stateID=StateID.Attack;
	}
	public override void Reason(GameObject player, GameObject character)
	{	
		// entryTime holds the entry time, so the mole stays surfaced at least timeOutOfEarth
		// seconds. With 3 s, entering at t=10 allows leaving from t=13.
		if(Time.time-entryTime>=timeOutOfEarth){
			//Get the two dimensional distance form target to the character, only want to measure the height
			float height=Mathf.Abs(player.transform.position.y-character.transform.position.y);
					
			//Get the two dimensional distance from target to the character, only want to measure distance
			float distance=Mathf.Abs(player.transform.position.x-character.transform.position.x)+Mathf.Abs(player.transform.position.z-character.transform.position.z);
			
				//If the distance determined is minor, the entity will chase the player
				if (distance < distance2React) {
					character.GetComponent<TopoRangeBehaviour>().SetTransition(Transition.From2to1);
				}
				
				//If the player is retired, the entity will return to the idle mode.
				else if(distance>distance2React && distance<distance2Attack){
					// At distance2Attack or farther, no transition fires and the mole keeps
					// attacking.
					character.GetComponent<TopoRangeBehaviour>().SetTransition(Transition.From2to0);
				}
		}		
	}
		
	public override void Act(GameObject player, GameObject character)
	{		
		if(player.transform.position.x<character.transform.position.x){
			character.transform.localScale= new Vector3(1,1,1);
		}
		
		else {
			character.transform.localScale= new Vector3(-1,1,1);
		}
		
		
		//Obtain the reference of the animator
		tk2dSpriteAnimator animator = thisCharacter.GetComponentInChildren<tk2dSpriteAnimator>();
		SoundManager sound= thisCharacter.GetComponent<SoundManager>();
		//if animation of attack is in the specific frame, generate the bullet
		if(animator.CurrentClip.name=="topo_basic_sAttack" && animator.CurrentFrame==4 && shoot==false)
		{
			//Create the bullet			
			Debug.Log("Shoot de topo");
			sound.soundPlay("Sonido Scarecrow disparo",1f, false);
			// The shoot flag limits each entry to one bullet, fired on frame 4 of sAttack or frame
			// 45 of the attack clip.
			myBullet=Instantiate(bullet,reference.position,Quaternion.identity) as GameObject;
			//Name the instance 
			myBullet.name="TopoBullet";
			// shootForce is chosen in DoBeforeEntering from the player's side and distance.
			myBullet.rigidbody.AddForce(shootForce);
		
			//Remember that the bullet was shooted
			shoot=true;
		}
		else if(animator.CurrentClip.name=="topo_basic_attack" && animator.CurrentFrame==45 && shoot==false) 
		{
			//Create the bullet			
			Debug.Log("Shoot de topo2");
			sound.soundPlay("Sonido Scarecrow disparo",1f, false);
			myBullet=Instantiate(bullet,reference.position,Quaternion.identity) as GameObject;
			//Name the instance 
			myBullet.name="TopoBullet";
			myBullet.rigidbody.AddForce(shootForce);
			//Remember that the bullet was shooted
			shoot=true;
		}
	}
	

	
	public override void DoBeforeEntering()
	{
		shoot=false;
		targetPos=Vector3.zero;
		// Reset on every entry; Reason measures the time out of the earth from here.
		entryTime= Time.time;	
		
		player = GameObject.FindGameObjectWithTag ("Player");
		float height=Mathf.Abs(player.transform.position.y-thisCharacter.transform.position.y);
				
		//Get the two dimensional distance from target to the character, only want to measure distance
		float distance=Mathf.Abs(player.transform.position.x-thisCharacter.transform.position.x)+Mathf.Abs(player.transform.position.z-thisCharacter.transform.position.z);			
		
		
		if(player.transform.position.x<thisCharacter.transform.position.x){
			if(distance<distance2React){
			thisCharacter.transform.localScale= new Vector3(1,1,1);
			// The force's x sign follows the player's side, and its magnitude roughly doubles when
			// the player is outside distance2React: -90 near and -180 far on the left.
			shootForce=new Vector3(-90,700,0);
			}
			else {
				thisCharacter.transform.localScale=new Vector3(1,1,1);
				shootForce= new Vector3(-180,700,0);
			}
		}		
		else {
			if(distance<=distance2React){
				thisCharacter.transform.localScale=new Vector3(1,1,1);
				shootForce=new Vector3(80,700,0);
			}	
			else{
				thisCharacter.transform.localScale=new Vector3(1,1,1);
				shootForce= new Vector3(150,700,0);
			}				
		}
		
		tk2dSpriteAnimator animator = thisCharacter.GetComponentInChildren<tk2dSpriteAnimator>();
		// The clip depends on how the state was entered. From Chase (move) it plays attack, from
		// Idle it plays sAttack, and from a hit it plays idle, which fires no bullet.
		if(animator.CurrentClip.name=="topo_basic_move"){
			animator.GetClipByName("topo_basic_attack");
			animator.Play("topo_basic_attack");
		} else if(animator.CurrentClip.name=="topo_basic_hurt"){
			animator.GetClipByName("topo_basic_idle");
			animator.Play("topo_basic_idle");
		} else if (animator.CurrentClip.name=="topo_basic_idle"){
			animator.GetClipByName("topo_basic_sAttack");
			animator.Play("topo_basic_sAttack");
		}
	}
	
	public override void DoBeforeLeaving()
	{
	}
}
