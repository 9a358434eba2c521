/*
 * Plays a GUITexture flipbook while startAnim is set: frame = seconds since start × fps, modulo
 * frame count, so fps 10 at 0.35 s shows frame 3.
 */
using UnityEngine;
using System.Collections;

public class GUITiled : MonoBehaviour {
	
	public Texture2D[] sprites;
	public int fps;
	public bool isOnce = false;
	public bool retarded = false;
	public float timer = 0.0f;
	int totalImg;
	float startTime = 0;
	public bool startAnim = false;

	[HideInInspector]
	public bool isEndPlay = false;

	// Update is called once per frame
	void Update () {
		if(startAnim){
			Animate();
		}else{
			startTime = Time.time;
		}
	}

	void Animate(){
		int index = (int) ((Time.time - startTime) * fps);
		totalImg = sprites.Length;
		index = index % totalImg;
		guiTexture.texture = sprites[index];
		if(index == totalImg-1){
			if(isOnce){
				startAnim = false;
				isEndPlay = true;
			}
			// retarded pauses timer seconds after the last frame, then Delay restarts from frame
			// 0, since Update keeps startTime current meanwhile.
			if(retarded){
				startAnim = false;
				isEndPlay = true;
				retarded = false;
				this.StartCoroutine("Delay");
			}
		}
	}
	
	IEnumerator Delay(){
		yield return new WaitForSeconds(timer);
		startAnim = true;
		retarded = true;
	}
}
