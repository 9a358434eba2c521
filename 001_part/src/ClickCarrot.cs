/*
 * Runs a timed carrot power from a GUI icon. Update reads the carriotBar animator's index; at 19
 * it starts the carrotAnim strip, fires Animate at the HUD pieces 0.5 s after that strip ends, and
 * pulses this texture's alpha. A mouse release on carrotIcon at 19 swaps the player's weapon for a
 * sprite parented to the player, uses up the first carrot and starts TestCoroutine. Meanwhile
 * Update keeps restarting FireAnim through isFire, which spawns fire every half second.
 * TestCoroutine after the carrot time, or DestroyZanahoria sooner, restores the weapon and resets
 * the bar, animations and effects.
 */
using UnityEngine;
using System.Collections;

public class ClickCarrot : MonoBehaviour {

	public GameObject sprite;
	private GameObject currentSprite;

	public GameObject fire;
	private GameObject currentFire;
	/// <summary>
	/// Handshake with Update: true requests a FireAnim run, Update clears it on start, and FireAnim
	/// sets it again after 0.5 s, which makes the repeat loop while active holds.
	/// </summary>
	private bool isFire = false;

	private bool activateCarrot = true;
	private bool active = false;

	private GameObject player;
	private PlayerInputs playerInputs;

	private float time;

	private GameObject carrotBar;
	private int bar;

	private bool decr;
	private GUITexture button;
	private Color color;

	private float alfa;
	private bool isAnim = false;
	private bool OnceAnim = false;

	private bool validDestroy = false;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if(isFire && active){
			this.StartCoroutine("FireAnim");
			isFire = false;
		}

		// The bar is looked up by name every frame; its index is the only charge signal this class
		// reads, and both Update and OnMouseUp compare it to 19.
		bar = GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>().index;

		if(bar == 19){

			// The strip starts only if the bar's own texture is visible, and isAnim keeps it from
			// being restarted each frame while the index stays 19.
			if(!isAnim && GameObject.Find("carriotBar").guiTexture.enabled){
				GameObject.Find("carrotAnim").GetComponent<GUITexture>().enabled = true;
				GameObject.Find("carrotAnim").GetComponent<GUITiled>().startAnim = true;
				isAnim = true;
			}
	
			if(GameObject.Find("carrotAnim").GetComponent<GUITiled>().isEndPlay && isAnim){
				if(!OnceAnim){
					OnceAnim = true;
					this.StartCoroutine("DelayAnim");
				}
			}
			ToggleAlpha(0.1f, 1.0f);
		}else{
			// Below 19 the alpha is held at full, so a later pulse starts from 1.
			guiTexture.color = new Color(guiTexture.color.r, guiTexture.color.g, 
				                             guiTexture.color.b, 1.0f);
		}
	}

	IEnumerator DelayAnim(){
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("carrotIcon").SendMessage("Animate");
		GameObject.Find("carrotBackground").SendMessage("Animate");
		GameObject.Find("carriotBar").SendMessage("Animate");
		GameObject.Find("carrotAnimLoop").GetComponent<GUITexture>().enabled = true;
		GameObject.Find("carrotAnimLoop").GetComponent<GUITiled>().startAnim = true;
		GameObject.Find("carrotAnimLoop").SendMessage("Animate");

	}

	void OnMouseUp(){
		Debug.Log("GUITexture "+guiTexture.name);
		if(guiTexture.texture!=null){
			Debug.Log("es "+bar);
			if(bar == 19){
				// playerInputs and player are first assigned here, so FireAnim, TestCoroutine and
				// DestroyZanahoria rely on an activation having happened.
				playerInputs = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
				if(guiTexture.name == "carrotIcon"){
					// activateCarrot blocks a second activation until TestCoroutine or
					// DestroyZanahoria re-arms it.
					if(activateCarrot){
						playerInputs.RemoveWeapon();
						player = GameObject.FindGameObjectWithTag("Player");
						
						isFire = true;
						active = true;
						
						currentSprite = (GameObject)Instantiate(sprite, transform.position, Quaternion.identity);
						currentSprite.name = "ZFireSprite";
						currentSprite.transform.parent = player.transform;
						currentSprite.transform.localPosition = 
							new Vector3(15.13f, 0.62f, 0.31f);
						
						// Consumes the front of the carrots list; an empty list makes RemoveAt
						// throw.
						playerInputs.carrots.RemoveAt(0);
						
						time = playerInputs.GetCarrotTime();
						activateCarrot = false;
						Debug.Log("comienza el poder");
						// Cleared by DestroyZanahoria, which also stops TestCoroutine, so the power ends
						// once.
						validDestroy = true;
						this.StartCoroutine("TestCoroutine");
						activateCarrot = false;	
					}
				}
			}
			
		}
	}

	IEnumerator FireAnim(){
		// Fire is only spawned while the player's horizontal speed is nonzero; either way the
		// coroutine re-arms isFire after 0.5 s.
		float velHor = player.GetComponent<PlayerInputs>().currentSpeedX;
		if(velHor != 0){
			currentFire = (GameObject) Instantiate(fire, transform.position, Quaternion.identity);
			currentFire.name = "zNiceFire";
			currentFire.tag = "FireParticles";
			currentFire.transform.parent = player.transform;
			currentFire.transform.localPosition = new Vector3(0.0f, -0.289995f, 0.31f);
		}

		yield return new WaitForSeconds(0.5f);
		isFire = true;
	}

	public IEnumerator TestCoroutine(){
		yield return new WaitForSeconds(time);
		// DestroyZanahoria stops this coroutine when it ends the power first.
		if(validDestroy){
			playerInputs.DestroyCarrot();
			playerInputs.secundaryCarrots.RemoveAt(0);
			playerInputs.AssingWeapon();
		}

		activateCarrot = true;

		int listCount = playerInputs.carrots.Count;
		alfa = 1.0f;

		// With carrots left the next one is loaded through GetBasicCarrot; with none the
		// background is hidden, the carrot HUD is turned off and the bar gets InactiveBar.
		if(listCount>0){
			playerInputs.GetBasicCarrot();

			if(isAnim){
				Debug.Log("Inactivo la anim");
				GameObject.Find("carrotIcon").SendMessage("Deanimate");
				GameObject.Find("carrotBackground").SendMessage("Deanimate");
				GameObject.Find("carriotBar").SendMessage("Deanimate");
				isAnim = false;
			}
			Debug.Log("Tengo otra zanahoria");
		}else{
			if(isAnim){
				Debug.Log("Inactivo la anim");
				GameObject.Find("carrotIcon").SendMessage("Deanimate");
				GameObject.Find("carrotBackground").SendMessage("Deanimate");
				GameObject.Find("carrotBackground").guiTexture.enabled = false;
				GameObject.Find("carriotBar").SendMessage("Deanimate");
				isAnim = false;
			}
			playerInputs._gameManager.ShowCarrot(false);
			carrotBar = GameObject.Find("carriotBar");
			carrotBar.SendMessage("InactiveBar");
			Debug.Log("No tengo nada en la lista");
		}
		OnceAnim = false;
		GameObject.Find("carrotAnimLoop").guiTexture.enabled = false;
		// Resetting the index to 0 takes Update out of the charged branch until the bar reaches 19
		// again.
		GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>().index = 0;

		Debug.Log("termina el poder");
		Destroy(currentSprite);

		// Every object tagged FireParticles is destroyed, which includes each fire FireAnim
		// spawned, since it tags them so.
		GameObject[] particles = GameObject.FindGameObjectsWithTag("FireParticles");
		for(int i=0;i<particles.Length;i++){
			Destroy(particles[i]);
		}

		active = false;
	}

	/// <summary>
	/// Ends the power before its time runs out. validDestroy is cleared and TestCoroutine stopped
	/// first so the timer does not repeat the weapon restore and list removal below; the rest
	/// mirrors TestCoroutine's cleanup.
	/// </summary>
	public void DestroyZanahoria(){

		validDestroy = false;
		this.StopCoroutine("TestCoroutine");
		
		playerInputs.DestroyCarrot();
		playerInputs.secundaryCarrots.RemoveAt(0);
		playerInputs.AssingWeapon();

		activateCarrot = true;
		
		int listCount = playerInputs.carrots.Count;
		alfa = 1.0f;
		
		if(listCount>0){
			playerInputs.GetBasicCarrot();
			
			if(isAnim){
				Debug.Log("Inactivo la anim");
				GameObject.Find("carrotIcon").SendMessage("Deanimate");
				GameObject.Find("carrotBackground").SendMessage("Deanimate");
				GameObject.Find("carriotBar").SendMessage("Deanimate");
				isAnim = false;
			}
			Debug.Log("Tengo otra zanahoria");
		}else{
			if(isAnim){
				Debug.Log("Inactivo la anim");
				GameObject.Find("carrotIcon").SendMessage("Deanimate");
				GameObject.Find("carrotBackground").SendMessage("Deanimate");
				GameObject.Find("carrotBackground").guiTexture.enabled = false;
				GameObject.Find("carriotBar").SendMessage("Deanimate");
				isAnim = false;
			}
			playerInputs._gameManager.ShowCarrot(false);
			carrotBar = GameObject.Find("carriotBar");
			carrotBar.SendMessage("InactiveBar");
			Debug.Log("No tengo nada en la lista");
		}
		OnceAnim = false;
		GameObject.Find("carrotAnimLoop").guiTexture.enabled = false;
		GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>().index = 0;
		
		Debug.Log("termina el poder");
		Destroy(currentSprite);
		
		GameObject[] particles = GameObject.FindGameObjectsWithTag("FireParticles");
		for(int i=0;i<particles.Length;i++){
			Destroy(particles[i]);
		}
		
		active = false;
	}


	/// <summary>
	/// Pulses this texture's alpha by one unit per second between minV and maxV. With minV 0.1,
	/// falling from 0.12 over a 0.05 s frame gives 0.07, below 0.1, so decr turns false and later
	/// frames rise until alpha exceeds maxV.
	/// </summary>
	void ToggleAlpha(float minV, float maxV){
		alfa = guiTexture.color.a;
		
		if(alfa > minV && decr){
			alfa -= Time.deltaTime;
			guiTexture.color = new Color(guiTexture.color.r, guiTexture.color.g, 
			                             guiTexture.color.b, alfa);
		}else{
			alfa += Time.deltaTime;
			guiTexture.color = new Color(guiTexture.color.r, guiTexture.color.g, 
			                             guiTexture.color.b, alfa);
		}
		
		if(alfa > maxV){
			decr = true;
		}else if(alfa < minV){
			decr = false;
		}

		}

}
