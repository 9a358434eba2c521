using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns objeto every timeToAttack seconds, forever, by restarting the coroutine after each spawn.
/// </summary>
public class antiplayer : MonoBehaviour {

	public GameObject objeto;
    public float timeToAttack = 2f;

	void Start()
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
