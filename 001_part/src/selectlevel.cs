/*
 * Unlocks world icons from the saved nextLevel: world2 from 3 and world3 from 6. A missing key
 * reads 0, which leaves both hidden.
 */
using UnityEngine;

public class selectlevel : MonoBehaviour {
	
	public GUITexture background;

	public GUITexture world2;
	public GUITexture world3;

	public GUITexture l11;
	public GUITexture l12;
	public GUITexture l13;

	int nextLevel;

	float rx = Screen.width;
	float ry = Screen.height;
	
	void Start ()
	{
		world2.enabled = false;
		world3.enabled = false;

		nextLevel = PlayerPrefs.GetInt("nextLevel");

	}
	
	
	void Update()
	{
		
		
	}
	

	
	void OnGUI()
	{
		// OnGUI only ever enables the icons; nothing here hides them again.
		if(nextLevel >= 3){
				world2.enabled = true;
		}
		if(nextLevel >= 6){
			world3.enabled = true;
		}
	}
	
	
	
}
