using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the player to objDestination with a fade, turning input off for about 2 seconds.
/// </summary>
public class Teleporter : MonoBehaviour 
{
	public	GameObject 	objDestination;

	public int id;

	GameObject player;

	Camera cam;

	bool inTransition;

	float time;

	//Al entrar en un teletransporte
	void OnTriggerEnter(Collider obj) 
	{
		// The shared static flag lets only one teleport run at a time.
		if(obj.gameObject.tag == "Player" && ActivePortal.active == false) 
		{
			//Guardamos la instancia del player
			player = obj.gameObject;
			//Empezamos el efecto de Fade
			cam = Camera.main;
			cam.GetComponent<CameraFade>().FadeEnd();
			//Paramos las animaciones
			player.GetComponentInChildren<tk2dSpriteAnimator>().Stop();
			//Desabilitamos el script para desactivar los inputs
			player.GetComponent<PlayerInputs>().enabled = false;
			//Seteamos un booleano que simboliza que entramos en un telertransporte
			inTransition = true;
			//Activamos un script global para que otros teletransportes no puedan usarse
			ActivePortal.active = true;
			// The destination's collider is turned off so arriving there does not send the player
			// straight back.
			objDestination.collider.enabled = false;
			//Iniciar viaje hacía otro teleporter
			StartCoroutine("StartTravel");
		}
	}

	IEnumerator StartTravel(){
		yield return new WaitForSeconds(0.5f);

		//Vector pos auxiliar
		Vector3 pos = new Vector3(objDestination.transform.position.x,player.transform.position.y,objDestination.transform.position.z-3);
		//Nueva posición del player
		player.transform.position = pos;
		
		yield return new WaitForSeconds(0.5f);
		//Se hace el efecto de viaje de un teleporter a otro
		StartCoroutine("Travel");
	}

	/// <summary>
	/// Input is turned back on before the animation is picked, because the flags it reads belong to
	/// the player's input state.
	/// </summary>
	IEnumerator Travel() {
		//Enable del script
		player.GetComponent<PlayerInputs>().enabled = true;
		//Si el player estaba saltando le ponemos las animaciones de jump
		if(player.GetComponent<PlayerInputs>().isJump) {
			player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_jump");
		}
		//Si el player estaba atacando le ponemos las animaciones de ataque
		else if(player.GetComponent<PlayerInputs>().isAttack || player.GetComponent<PlayerInputs>().isRangeAttack) {

			player.GetComponent<PlayerInputs>().CancelAttack();
			player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_attack0");
		}
		//Si el player caminaba le ponemos animaciones de correr
		else {
			player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_run");
		}

		// The camera jumps to the player after a 1 s wait, while the screen is still faded out.
		yield return new WaitForSeconds(1f);
		//Movemos la camara para centrarla en el player
		cam.transform.position = new Vector3(player.transform.position.x,player.transform.position.y,cam.transform.position.z);
		//Empezamos el efecto de fade que aparece el player con el teleporter 
		cam.GetComponent<CameraFade>().FadeStart();
		//Ya no estamos en una transición
		inTransition = false;

		//Desactivamos la transmisión
		ActivePortal.active = false;

		// Turned back on only after the global flag is cleared, so the next trigger entry works.
		objDestination.collider.enabled = true;
	}
}
