/*
 * Spawns numObj copies of objeto about once per second, each at a random x within ±rango and a
 * random z within ±rangoZ of this object, at this object's height.
 */
using System;
using UnityEngine;

public class FallObj : MonoBehaviour {

	public float rango = 5;
	public GameObject objeto;
	public float rangoZ;
	public int numObj;

	private Vector3 position;
	private bool sw = true;

    private void Update()
    {
        Fall();
    }

    private void Fall()
	{
		int seg = (int)Time.time;
	
		// sw flips with each batch: an even second spawns only while sw is true and an odd one
		// only while it is false, so each new second normally brings one batch.
		if(seg % 2 == 0)
		{
			if(sw){
				for(int i=0;i<numObj;i++){
					position = new Vector3( transform.position.x+UnityEngine.Random.Range(-rango,rango),gameObject.transform.position.y,gameObject.transform.position.z+UnityEngine.Random.Range(-rangoZ,rangoZ));
					Instantiate(objeto,position,Quaternion.identity);
				}
				sw = false;
			}		
		}else if(sw == false){
			for(int i=0;i<numObj;i++){
					position = new Vector3( transform.position.x+UnityEngine.Random.Range(-rango,rango),gameObject.transform.position.y,gameObject.transform.position.z+UnityEngine.Random.Range(-rangoZ,rangoZ));
					Instantiate(objeto,position,Quaternion.identity);
			}
			sw = true;
		}
	}
}
