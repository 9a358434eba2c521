/*
 * Start raises the static activatesoundmenu flag when the menu loads; OnGUI draws nothing.
 */
using UnityEngine;

public class menu : MonoBehaviour {
	public GUITexture play;
	public GUITexture store;
	public GUITexture coins;
	public GUITexture ranking;
	public GUITexture about;
	public GUITexture setting;
	public GUITexture quit;

	public GUITexture background;

	public static bool activatesoundmenu= false;
	
	void Start () {
		activatesoundmenu = true;

	}

	void OnGUI(){
		
	}
}
