using UnityEngine;
using System.Collections;

public class PigBaconBehaviour : MonoBehaviour {

	//comienza la animacion
	//al acabar la animacion comienza a correr (isRun se pone a true)
	
	public float runFactor;
	public float startTime;
	public float generlTim;
	
	public float timeFreezePlayer;
	
	private tk2dSpriteAnimator animator;
	private bool isRun;
	private GameObject player;
	
	// Use this for initialization
	void Start () 
	{
		animator = gameObject.GetComponentInChildren<tk2dSpriteAnimator>();
		player = GameObject.FindGameObjectWithTag("Player");
		animator.Play("pig_basic_start");
		// All three coroutines run at once. Input is disabled after 1 s and re-enabled after
		// timeFreezePlayer, so timeFreezePlayer must be above 1 or the player stays frozen.
		StartCoroutine("startStand");
		StartCoroutine("freezePlayer");
		StartCoroutine("StartFreeze");
	}
	
	// Update is called once per frame
	void Update () 
	{
		//si termina la animacion
		if(animator.CurrentClip.name == "pig_basic_stand" &&
		   !animator.Playing)
		{
			isRun = true;
		}
		
		if(isRun)
		{
			animator.Play("pig_basic_run");
			transform.Translate(runFactor * Time.deltaTime,0,0);
		}
	}
	public IEnumerator StartFreeze()
	{
		yield return new WaitForSeconds(1);
		player.GetComponent<PlayerInputs>().enabled = false;
	}
	public IEnumerator freezePlayer()
	{

		yield return new WaitForSeconds(timeFreezePlayer);
		Debug.Log("a movernos");
		player.GetComponent<PlayerInputs>().enabled = true;
	}
	
	public IEnumerator startStand()
	{
		yield return new WaitForSeconds(startTime);
		
		animator.Play("pig_basic_stand");
	}
	
}
