/*
 * Keeps this object pinned to the main camera each frame, copying the camera's x and y but keeping
 * its own z.
 */
using UnityEngine;

public class JoyProtected : MonoBehaviour {
	
	public GameObject cam;
	GameObject gui;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!cam){
			cam = GameObject.Find("Main Camera");
		}
		// JoyTap sits at the camera's center; any other object using this script is offset by
		// -6.35 in x and -1 in y.
		if(gameObject.name == "JoyTap"){
			gameObject.transform.position = new Vector3(cam.transform.position.x,
			                                                cam.transform.position.y,
			                                                    gameObject.transform.position.z);
		}else{
			gameObject.transform.position = new Vector3(cam.transform.position.x-6.35f,
			                                                cam.transform.position.y-1f,
			                                                    gameObject.transform.position.z);
		}
	}
}
