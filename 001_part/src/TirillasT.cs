/*
 * Passes player presence to child triggers named activaTira by setting their inside flag on enter
 * and exit. Send asks those children to run Second, which acts only while that flag is set.
 */
using UnityEngine;

public class TirillasT : MonoBehaviour {

	

	
	public void Send(){
		
		foreach( Transform child in transform){
			
			if(child.name == "activaTira"){
				child.gameObject.GetComponent<TirillasRunner>().Second();
			}
		}
		
	}
	
	public void OnTriggerEnter(Collider obj){
		
		if (obj.gameObject.name == "Player (Clone)") {
			foreach( Transform child in transform){
				
				if(child.name == "activaTira"){
					child.gameObject.GetComponent<TirillasRunner>().inside = true ;	
				}
			}
		}
	}
	
	public void OnTriggerExit(Collider obj){
		if (obj.gameObject.name == "Player (Clone)") {
			foreach( Transform child in transform){
				
				if(child.name == "activaTira"){
					child.gameObject.GetComponent<TirillasRunner>().inside = false ;	
				}
			}
			Debug.Log("fuera"+gameObject.name);
		}
	}


	
}
