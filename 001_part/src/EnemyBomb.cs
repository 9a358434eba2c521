/*
 * Spawns the enemies listed in EnemyChilds at the bomb's position, then destroys itself and leaves
 * an explosion effect for 4 seconds. Flags choose the trigger. A timer bomb counts down in whole
 * seconds after ActivateArea. A touch bomb explodes when the player enters it after activation. An
 * enemy bomb explodes once every object in enemys is gone. Each spawned enemy gets the player as
 * objective and has its scripts, agent, audio, renderer and projector enabled. Its reaction
 * distance is set to distanceToAttack.
 */
using UnityEngine;

public class EnemyBomb : MonoBehaviour {
	public GameObject[] EnemyChilds;
	public float distanceToAttack = 15;
	public bool isTimerBomb = false;
	public bool isAnimate = false;
	public float timer = 0;
	public bool isTouchBomb = false;
	public bool isEnemyBomb = false;
	public GameObject [] enemys;
	
	public GameObject exp;
	public GameObject text;
	
	private float startTime, currentTime;
	private bool activeBomb;
	private bool end;
	private bool anim;
	private float timeLeft = 4;
	private bool actCount;
	private bool start;
	
	// Use this for initialization
	void Start () {
		startTime = Time.time;
		timeLeft = timer;
	}
	
	//Called when player enters into the area
	void ActivateArea()
	{
		start = true;
		timeLeft = timer;
		if(isTimerBomb == true)
		{
			activeBomb = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Until start is set, startTime tracks the current whole second, so the countdown measures
		// from activation.
		if(start == true)
		{
			if(isTimerBomb == true)
			{
				BombManager();
			}
			if(isTouchBomb == true && activeBomb == true)
			{
				Explode();
			}
		}
		else
			startTime = (int)Time.time;
		
		if(isEnemyBomb == true)
		{
			EnemyBombManager();
		}
	}
	
	void OnTriggerEnter(Collider obj)
	{   
		//trigger Player
		if(obj.tag == "Player" && isTimerBomb == true)
		{
			activeBomb = true;
		}
		if(obj.tag == "Player" && isTouchBomb == true && start == true)
		{
			activeBomb = true;
		}
	}
	
	void BombManager()
	{
		// Both terms are truncated, so this is whole seconds; e.g. startTime 12 and Time.time 15.3
		// give 3.
		currentTime = (int)Time.time - startTime;
		
		if(isAnimate == true)
		{
			timeLeft -= Time.deltaTime;
			int i = (int)timeLeft;
			// actCount flips with the parity of currentTime, so one countdown text appears per
			// second rather than per frame.
			if( currentTime % 2 == 0 && actCount == true)
			{
				GameObject t = Instantiate(text,transform.position,Quaternion.identity) as GameObject;
				t.GetComponent<TextMesh>().text = 	i.ToString();
				actCount = false;
			}
			else if(currentTime % 2 != 0 && actCount == false)
			{
				GameObject t = Instantiate(text,transform.position,Quaternion.identity) as GameObject;
				t.GetComponent<TextMesh>().text = 	i.ToString();
				actCount = true;
			}
			
			if(anim == false)
			{			
				gameObject.animation.Play();
			}
		}
		// With timer 4, the bomb explodes on the first frame where currentTime is 4; end keeps it
		// from exploding again.
		if(currentTime == timer && end == false)
		{
			Debug.Log ("Explode!!!");
			Explode();
		}
	}
	
	void Explode()
	{
		GameObject player= GameObject.FindGameObjectWithTag("Player");
		for(int i = 0; i < EnemyChilds.Length; i++)
		{
			
			GameObject enemyHolder = (GameObject)Instantiate(EnemyChilds[i],transform.position,Quaternion.identity);
			
			// Spawned enemies take the bomb's parent, so they remain after the bomb is destroyed.
			enemyHolder.transform.parent = gameObject.transform.parent;
			enemyHolder.SendMessage("SetObjective",player, SendMessageOptions.DontRequireReceiver);
			
			MonoBehaviour[] mb = enemyHolder.GetComponents<MonoBehaviour>();
			foreach( MonoBehaviour m in mb)
			{
				m.enabled = true;
			}
			if(enemyHolder.GetComponent<NavMeshAgent>())
			{
				enemyHolder.GetComponent<NavMeshAgent>().enabled = true;
			}
			if(enemyHolder.audio)
			{
				enemyHolder.audio.enabled = true;
			}
			if(enemyHolder.GetComponentInChildren<Renderer>())
			{
				enemyHolder.GetComponentInChildren<Renderer>().enabled = true;
			}
			if(enemyHolder.GetComponentInChildren<Projector>())
			{
				enemyHolder.GetComponentInChildren<Projector>().enabled = true;
			}
			if(enemyHolder	.GetComponent<EnemyBehaviour>())
			{
				enemyHolder.GetComponent<EnemyBehaviour>().distanceToReact = distanceToAttack;
			}

			
		}
		end = true;
		GameObject ex = (GameObject)Instantiate(exp, transform.position, Quaternion.identity);
		Destroy(ex,4);
		Destroy(gameObject);
	}
	
	void EnemyBombManager()
	{
		int count = 0;
		// Destroyed objects test false in Unity, so only survivors are counted; an empty enemys
		// array counts 0 and explodes at once.
		for(int i = 0; i < enemys.Length; i++)
		{
			if(enemys[i])
				count++;
		}
		
		if(count == 0 && end == false)
		{
			Explode();
		}
	}
}
