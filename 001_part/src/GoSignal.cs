/*
 * Shows a shout texture, then a left or right arrow that pulses in size and alpha, and hides it
 * once two pulses are done and the player is no longer idle. ActivateTexture starts the sequence;
 * R or L swaps in the arrow 1.5 s later and sets scream, which ScaleSignal needs before pulsing.
 */
using UnityEngine;
using System.Collections;

public class GoSignal : MonoBehaviour {

	public bool isImgSquare = false;
	public float sizePercentX = 0.0f, sizePercentY = 0.0f;

	private float sizeX, sizeY;
	private bool decr = false;
	private Vector3 newTam;
	private bool tim = false,
		one = false,
		move = true;
	private int counter = 0;
	private float alfa;
	private GameObject player;
	private bool scream = false;

	// Use this for initialization
	void Start () {
		// Size is a percentage of the screen, centered by the negative half offsets: 10% of an 800
		// px width gives an 80 px inset at (-40, -40).
		sizeX = Screen.width*sizePercentX/100;
		sizeY = Screen.height*sizePercentY/100;

		if(isImgSquare){
			guiTexture.pixelInset = new Rect(-sizeX/2,-sizeX/2,sizeX,sizeX);
		}else{
			guiTexture.pixelInset = new Rect(-sizeX/2,-sizeY/2,sizeX,sizeY);
		}
	}
	
	public void Update () {
		if(guiTexture.texture != null){							// Muestra la textura
			if(player != null){
				// move stays true until ActivateTexture has found the player, so no hide can
				// happen before that.
				move = player.GetComponent<PlayerInputs>().isIdle;
			}
			// Hiding zeroes the scale and restores full alpha, so the next activation grows from
			// nothing.
			if(counter >= 2 && !move){
				newTam.x = 0.0f;
				newTam.y = 0.0f;
				transform.localScale = newTam;
				counter = 0;
				guiTexture.color = new Color(guiTexture.color.r,guiTexture.color.g,guiTexture.color.b,1);
				scream = false;
				guiTexture.texture = null;
			}
			ScaleSignal(0.0f, 0.5f);
		}
	}
	
	void ScaleSignal(float minV, float maxV){
		if(scream){
			if(!tim){
				alfa = guiTexture.color.a;
				if(alfa > minV && decr){		// Alfa de transparencia
					newTam = transform.localScale;
					newTam.x -= Time.deltaTime * 0.1f;
					newTam.y -= Time.deltaTime * 0.1f;		// Scala el tamaño de la textura
					transform.localScale = newTam;
					alfa -= Time.deltaTime;
					guiTexture.color = new Color(guiTexture.color.r,guiTexture.color.g,guiTexture.color.b,alfa);
					// Fading below minV ends one pulse: tim pauses pulsing and TestCoroutine,
					// started once through the one flag, counts it 0.1 s later.
					if(alfa < minV){
						one = false;
						tim = true;
					}
				}else{
					newTam = transform.localScale;
					newTam.x += Time.deltaTime * 0.1f;
					newTam.y += Time.deltaTime * 0.1f;
					transform.localScale = newTam;
					alfa += Time.deltaTime;
					guiTexture.color = new Color(guiTexture.color.r,guiTexture.color.g,guiTexture.color.b,alfa);
				}
				
				if(alfa > maxV){
					decr = true;
				}else if(alfa < minV){
					decr = false;
				}
			}else if(!one){
				StartCoroutine("TestCoroutine");
				one = true;
			}
		}
	}

	public IEnumerator TestCoroutine(){
		yield return new WaitForSeconds(0.1f);
		tim = false;
		one = false;
		counter++;
	}

	public IEnumerator R(){
		yield return new WaitForSeconds(1.5f);
		guiTexture.texture = Instantiate(Resources.Load("GuiLevel/goSignalR")
		                                 ,guiTexture.transform.position,Quaternion.identity) as Texture2D;
		scream = true;
	}
	
	public IEnumerator L(){
		yield return new WaitForSeconds(1.5f);
		guiTexture.texture = Instantiate(Resources.Load("GuiLevel/goSignalL")
		                                 ,guiTexture.transform.position,Quaternion.identity) as Texture2D;
		scream = true;
	}

	/// <summary>
	/// dir false picks the right arrow and its position, true the left.
	/// </summary>
	public void ActivateTexture(bool dir){
		this.audio.Play();
		if(!dir){
			this.StartCoroutine("R");
			transform.localPosition = new Vector3(26.53322f, -0.3147476f, 9.910887f);
		}else{
			this.StartCoroutine("L");
			transform.localPosition = new Vector3(25.79745f, -0.3147476f, 9.910887f);
		}

		guiTexture.texture = Instantiate(Resources.Load("GuiLevel/grito")
		                                 ,guiTexture.transform.position,Quaternion.identity) as Texture2D;

		player = GameObject.FindWithTag("Player");
	}
}
