/*
 * Destroys the game object it sits on whenever DestroyMe is called.
 */
using UnityEngine;

public class DestroyAfterRunner : MonoBehaviour {
	public void DestroyMe(){
		Destroy(gameObject);
	}
}
