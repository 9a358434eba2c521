using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns objeto every timeToAttack seconds while it is on, by restarting the coroutine after each spawn;
/// switching it off stops the coroutine, and switching it on again starts it anew.
/// </summary>
public class antiplayer : MonoBehaviour {

	public GameObject objeto;
    public float timeToAttack = 2f;

	void OnEnable()
	{
		StartCoroutine("Boom");
	}
	void Ins()
	{
		Instantiate(objeto, gameObject.transform.position, Quaternion.identity);
		StartCoroutine("Boom");
	}
	
	public IEnumerator Boom()
    {
        yield return new WaitForSeconds(timeToAttack);
        Ins();        
    }
}
