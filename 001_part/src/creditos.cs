/*
 * Scrolls a tall credits image upward. With no panningBackground2 object it starts at once;
 * otherwise it waits until that object's texture is null, then timeToPassImage seconds more.
 */
using UnityEngine;
using System.Collections;

public class creditos : MonoBehaviour {
	public float timeToPassImage = 1.5f;
	private float sizePercentX;
	private float sizePercentY;
	private bool start;
	private bool once;
	private float finPos;
	
	private GameObject panningBackground;

	// Use this for initialization
	void Start () {
	


		finPos= -4.41f;

		// Tam runs first because Size reads the percentages it sets; on a 1024x768 screen that
		// gives an 819.2 by 2304 pixel inset.
		Tam ();
		Size ();


		panningBackground = GameObject.Find("panningBackground2");
		if (panningBackground == null) {
			transform.localPosition = new Vector3 (15.97f, -7.41f, 16f);
			start = true;
		} else {
		transform.localPosition = new Vector3 (15.97f, -7.41f,8f);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
		if (panningBackground != null && panningBackground.guiTexture.texture == null && !once) {
			StartCoroutine ("Nextt");
			once= true;
		}

		if (start) {
			Move();
		}

			
	}

	void Size(){
		float newWidth = Screen.width * sizePercentX/100;
		float newHeight = Screen.height * sizePercentY/100;
		
		guiTexture.pixelInset = new Rect(-newWidth/2, -newHeight/2, newWidth, newHeight);	
		
		
	}
	void Tam(){

		sizePercentX = 80;
		sizePercentY = 300;
	}

	
	void Move(){
	
		// At 0.005 units per frame, going from y -7.41 to -4.41 takes 600 frames.
		transform.Translate (0, 0.005f, 0);
		
		if(transform.localPosition.y >= finPos){
		start= false;
		}
	}
	
	IEnumerator Nextt(){
		yield return new WaitForSeconds(timeToPassImage);
		start= true;
	}
}
