using UnityEngine;
using System.Collections;

/// <summary>
/// Conveyor. The isMom instance only passes commands to the lines; the others move objects, make
/// crates at setObj and remove them at getObj.
/// </summary>
public class TransporLine : MonoBehaviour 
{
	public 	GameObject 	setObj , 
						getObj;

	public float delayProduce;

	public float speed;

	public GameObject sprites;

	bool setSprite;

	public 	bool 	isSecuence;

	public int secuence;

	int cont;

	public 	int[] notSecuence;

	int contNotSec;

	public 	GameObject[] objects;

	int contObjects;
    
	public 	GameObject[] 	target;

	public float distanceActive;

	GameObject player;

	public 	bool 	on;

	bool produce;

	public 	bool 	genProd,
					isMom;

	public 	bool right = true;

	public GameObject[] lines;

	// prod es auxiliar para producir
	bool prod = true;

	public GameObject boxManager;

	//////////////////////////TIENE QUE ESTAR EN TRUE PARA QUE FUNCIONE//////////
	public bool produce2 = true;

	// Update is called once per frame
	void Update () 
	{
		if(isMom) 
		{
			//Si se le pasa false produce que todas las maquinas se paran
			if(!produce2) 
			{
				for(int i=0; i<lines.Length; i++) {
					lines[i].transform.GetComponent<TransporLine>().produce2 = false;
				}
			}
		}

		else 
		{
			//Activamos  
			Engine();
			OnProduce();
			Collect();
		}
	}
	
	void Collect() 
	{
		// Three downward rays at getObj, at z, z+0.1 and z-0.1, so slightly offset items are
		// caught as well.
		Vector3 fwd = getObj.transform.TransformDirection(Vector3.down);
		RaycastHit hit;

		if(Physics.Raycast(getObj.transform.position, fwd, out hit, 10))
		{
			if(hit.collider.tag == "LineaProduccion") 
			{
				// Production items under the collector are lifted 0.3 per frame until they reach
				// getObj's height and are destroyed.
				hit.collider.transform.Translate(0,0.3f,0);
			}

			if(hit.collider.gameObject) 
			{
				if(hit.collider.transform.position.y >= getObj.transform.position.y) 
				{
					if(hit.collider.name == "JaulaDestruible(Clone)") 
					{
						Destroy(hit.collider.gameObject);
					}

					else if(hit.collider.tag == "LineaProduccion") 
					{
						Destroy(hit.collider.gameObject);
					}
				}
			}
		}

		Vector3 fwd1 = getObj.transform.TransformDirection(Vector3.down);
		RaycastHit hit1, hit2, hitf, hitp;

		Vector3 posIzq = new Vector3(getObj.transform.position.x,getObj.transform.position.y,getObj.transform.position.z+0.1f);

		if(Physics.Raycast(posIzq, fwd1, out hit1, 10))
		{
			if(hit1.collider.tag == "LineaProduccion") 
			{
				hit1.collider.transform.Translate(0,0.3f,0);
			}
			
			if(hit1.collider.gameObject) 
			{
				if(hit1.collider.transform.position.y >= getObj.transform.position.y) 
				{
					if(hit1.collider.name == "JaulaDestruible(Clone)") 
					{
						Destroy(hit1.collider.gameObject);
					}
					else if(hit1.collider.tag == "LineaProduccion") 
					{
						Destroy(hit1.collider.gameObject);
					}
				}
			}
		}

		Vector3 posCentro = new Vector3(getObj.transform.position.x,getObj.transform.position.y,getObj.transform.position.z-0.1f);
		
		if(Physics.Raycast(posCentro, fwd1, out hit2, 10))
		{
			if(hit2.collider.tag == "LineaProduccion") 
			{
				hit2.collider.transform.Translate(0,0.3f,0);
			}
			
			if(hit2.collider.gameObject) 
			{
				// Compares against a fixed height of 0.05 rather than getObj's height.
				if(hit2.collider.transform.position.y >= 0.05f) 
				{
					if(hit2.collider.name == "JaulaDestruible(Clone)") 
					{
						GameObject go = GameObject.Find("BoxManager");
                        // Each cage collected here takes 2 from the player's actualPL and tells
                        // BoxManager to drop a box.
                        player.GetComponent<PlayerPhysics>().actualPL-=2;
						if(go) {
							go.SendMessage("RemoveBox");
						}
						Destroy(hit2.collider.gameObject);
					}
					else if(hit2.collider.tag == "LineaProduccion") 
					{
						Destroy(hit2.collider.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Production runs while the player is between distanceActive before the input end and the
	/// output end. Going past either end by distanceActive switches the line off.
	/// </summary>
	public void Engine() {
		if(!player) {
			player = GameObject.FindGameObjectWithTag("Player");
		}

		//Si el player está a la izq y estamos en el sentido de la máquina
		if(player.transform.position.x > setObj.transform.position.x-distanceActive && player.transform.position.x < getObj.transform.position.x && right == true) {
			produce = true;
		}
		//Si el player está a la derecha y no estamos en el sentido de la máquina
		else if(player.transform.position.x > getObj.transform.position.x-distanceActive && player.transform.position.x < setObj.transform.position.x && right != true) {
			produce = true;
		}
		else if(player.transform.position.x > getObj.transform.position.x+distanceActive) {
			on = false;
			produce = false;
		}
		else if(player.transform.position.x < setObj.transform.position.x-distanceActive) {
            on = false;
            produce = false;
		}
	}

	/// <summary>
	/// Moves every collider touching the belt by speed per physics step and makes it kinematic, so
	/// gravity and pushing stop affecting it.
	/// </summary>
	void OnTriggerStay(Collider obj) {
		//Si está encendida
		if(on) {
			//Dependiendo del sentido de la maquina le sumamos a la posición *translate+bounce
			if(right == true) {
				obj.transform.Translate(speed,0,0);
			}
			else {
				obj.transform.Translate(-speed,0,0);
			}
			//Cuando toca la máquina le quitamos la gravedad y isKinematic lo ponemos a true para que el player no haga fuerza
			obj.rigidbody.useGravity = false;
			// Objects without a Rigidbody would throw here.
			obj.rigidbody.isKinematic = true;
		}
	}

	void OnProduce() {
		//Si está activa la máquina y el player está cerca
		if(produce == true && on && produce2) {

			//Dependiendo del sentido de la máquina le ponemos el sprite
			if(right == true && !setSprite) {
				tk2dSpriteAnimator[] anim = sprites.GetComponentsInChildren<tk2dSpriteAnimator>();
				foreach(tk2dSpriteAnimator s in anim) {
					s.Play("Banda verde rg");
				}
				setSprite = true;
			}

			else if(right != true &&  !setSprite) {
				tk2dSpriteAnimator[] anim = sprites.GetComponentsInChildren<tk2dSpriteAnimator>();
				foreach(tk2dSpriteAnimator s in anim) {
					s.Play("Banda verde lf");
				}
				setSprite = true;
			}

			//si tiene secuencia
			if(isSecuence == true) {

				//Producción
				if(cont < secuence) 
				{
					//Producimos sin parar el objeto que hay en la lista
					if(prod == true) {
						int index = Random.Range(0, objects.Length);
						GameObject go = Instantiate(objects[index],setObj.transform.position,Quaternion.identity) as GameObject;
						go.tag = "LineaProduccion";
						cont++;
						// prod lets only one item out per delayProduce seconds.
						prod = false;
						StartCoroutine("DelayProduce");
					}

				}
				//Aquí es cuando ya hemos cumplido la secuencia y producimos el objeto que toca del array tarjet.
				else 
				{
					//Producimos el que toca
					if(prod == true) {
						GameObject go = Instantiate(target[contObjects], setObj.transform.position,Quaternion.identity) as GameObject;
						go.tag = "LineaProduccion";
						cont = 0;
						prod = false;
						contObjects++;
						StartCoroutine("DelayProduce");
					}
					
					//Controlar que la contador sea mayor que el número de objetos que tenemos en array
					if(contObjects >= target.Length) {
						contObjects = 0;
					}
				}
			}

			//Si no tiene secuencia
			else {

				//Hasta toca el arrays notSecuence
				if(cont < notSecuence[contNotSec]) 
				{
					//Producimos sin parar el array objetos
					if(prod == true) {
						int index = Random.Range(0, objects.Length);
						GameObject go = Instantiate(objects[index],setObj.transform.position,Quaternion.identity) as GameObject;
						go.tag = "LineaProduccion";
						cont++;
						prod = false;
						StartCoroutine("DelayProduce");
					}
				}

				else 
				{
					//Producimos el que toca
					if(prod == true) {
						GameObject go = Instantiate(target[contObjects], setObj.transform.position,Quaternion.identity) as GameObject;
						go.tag = "LineaProduccion";
						// Only targets made in this mode get an added Rigidbody.
						go.AddComponent<Rigidbody>();
						cont = 0;
						prod = false;
						contObjects++;
						StartCoroutine("DelayProduce");
						contNotSec++;
					}

					//Vamos aumentando un contador para que al final cuando llegue al maximo se ponga a 0
					if(contObjects >= target.Length) {
						contObjects = 0;
					}
				}

				// Wraps the index into notSecuence after its last entry.
				if(contNotSec >= notSecuence.Length) {
					contNotSec = 0;
				}
			}
		}
	}

	public void OnLine(bool sw) {
		//Encendemos todas las máquinas
		if(isMom) {
			for(int i=0; i<lines.Length; i++) {
				lines[i].transform.GetComponent<TransporLine>().on = sw;
			}
		}
		else {
			on = sw;
		}
	}

	IEnumerator DelayProduce() {
		//Esperamos a producir
		yield return new WaitForSeconds(delayProduce);
		prod = true;
	}

	/// <summary>
	/// Only the parent acts: it switches on every line and shows the box GUI.
	/// </summary>
	public void OnMachine() 
	{
		Debug.Log("Soy " + gameObject.name);

		if(isMom) 
		{
			Debug.Log("A encender la maquina");

			//Encendemos todass las máquinas

			foreach(GameObject maquina in lines)
			{
				//Encendemos la máquinas
				maquina.GetComponent<TransporLine>().on = true;
			}

			//Activamos la GUI de las cajas
			boxManager.SendMessage("GUIEnable", true);
		}
	}
}
