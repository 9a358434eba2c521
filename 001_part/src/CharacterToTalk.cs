/*
 * Static slot holding the character InstanceSceneTalk sets before loading the dialogue.
 */
using UnityEngine;

public class CharacterToTalk : MonoBehaviour {
	
	static GameObject character = null;
	
	public static void SetCharacter(GameObject c){
		character = c;
	}
	
	public static GameObject GetCharacter(){
		return(character);
	}
}
