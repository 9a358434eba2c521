/*
 * Destroys itself once its x minus the x of the object named "ninaSpider" drops below 3.5, looking
 * that object up each frame until found. It also pushes any entering object named "Mina" or
 * "Mina(Clone)" 5 units further along x.
 */
using UnityEngine;

public class obstacle : MonoBehaviour {

	GameObject nina; 
	float checkingDistance;

	void Start () {
		nina= GameObject.Find("ninaSpider"); 
	}
	
	// Update is called once per frame
	void Update () {

		if (nina!= null)
		{
			checkingDistance = this.transform.position.x - nina.transform.position.x; 
			if (checkingDistance< 3.5f)
				Destroy(this.gameObject); 
		}
		else
			nina= GameObject.Find("ninaSpider"); 
	}

	public void OnTriggerEnter(Collider obj)
	{
		if (obj.gameObject.name == "Mina(Clone)" || obj.gameObject.name == "Mina"){
			Debug.Log ("siiiiiiiiiiiiiiiiiiiiiiiiiiiiiiii");
			obj.transform.position = new Vector3(obj.transform.position.x + 5 , obj.transform.position.y, obj.transform.position.z);
		}
	}

}
