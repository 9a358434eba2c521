/*
 * Shows a checkpoint light. With no active checkPoint-tagged object, it shows red and stop if
 * puntoInicio sits exactly at x puntoInicial, otherwise green and saved. That first choice is then
 * latched. With an active checkpoint and nothing latched, it keeps red every frame.
 */
using UnityEngine;

public class Semaforo : MonoBehaviour 
{
	public GameObject 	luzRoja,
						luzVerde,
						stop,
						saved,
						check,
						puntoInicio;
	
	public float puntoInicial;

	bool save;

	//Start
	void Start () {
		check = GameObject.FindGameObjectWithTag("checkPoint");
	}

	//Update
	void Update () {	
		if(check == null || check.activeInHierarchy == false) {
			if(!save) {

				if(puntoInicio.transform.position.x == puntoInicial) {
					SetEnabled(false,true);
				}
				else {
					SetEnabled(true,false);
				}

				save = true;
			}
		}
		else if(check) {
			if(!save) {
				SetEnabled(false,true);
			}
		}
	}

	/// <summary>
	/// The first argument drives the green light and saved; the second drives the red light and
	/// stop.
	/// </summary>
	void SetEnabled(bool active,bool active2)
	{
		//Seteamos variables
		luzVerde.gameObject.SetActive(active);
		luzRoja.gameObject.SetActive(active2);

		saved.gameObject.SetActive(active);
		stop.gameObject.SetActive(active2);
	}
}
