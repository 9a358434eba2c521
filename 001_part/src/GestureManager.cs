/*
 * Turns FingerGestures events into player messages. staticGesture only holds the static
 * pressButtonTouch flag, which DirectionalButtons writes. GestureManager sends MeleeAction for
 * taps, down swipes and long presses on the player, JumpAction for up and upper-diagonal swipes,
 * and RangeAction for one-finger horizontal swipes while a gun, corn or rocket behaviour is among
 * the player's children; horizontal swipes also turn the sprite. A selection named JoyProtected is
 * ignored.
 */
using UnityEngine;

public class staticGesture : MonoBehaviour{
	
	public staticGesture(){
	}
	
	public static bool pressButtonTouch = false;

}

public class GestureManager : MonoBehaviour {
	
	public GameObject player;
	public GameObject SwEffect, effect;
	
	private GameObject enemy;
	
	private int activeFunction;
	private Vector3 globalPosition;
	private bool swipeEnd = false;
	
	private GUITexture tex;
	
	private GameObject tap = null;
	
	private GameObject fingerPlayer;

	private bool sendMelee = false;

	private bool nova = false;

	void Update () {
		// The object named TapGestures re-enables its ScreenRaycaster each frame, which undoes
		// OnFingerMove switching it off when that object holds the TapRecognizer.
		if(gameObject.name == "TapGestures"){
			if(gameObject.GetComponent<ScreenRaycaster>()){
				gameObject.GetComponent<ScreenRaycaster>().enabled = true;
			}
		}
	}
	
	void OnTap(TapGesture gesture){
		activeFunction = 1;
		player = GameObject.FindGameObjectWithTag("Player");
		// Taps with no selection do nothing.
		if(gesture.Selection){
			Debug.Log("Obj "+gesture.Selection.name);
			if(gesture.Selection.name != "JoyProtected"){
				player.SendMessage("MeleeAction", player.transform.position);
			}
		}
	}
	
	void OnSwipe(SwipeGesture swGesture){
		if(!player){
			player = GameObject.FindGameObjectWithTag("Player");
		}
			if(swGesture.Direction == FingerGestures.SwipeDirection.Right 
               || swGesture.Direction == FingerGestures.SwipeDirection.Left){
				if(swGesture.Fingers.Count == 1){
					if(player.GetComponentInChildren<CarrotGunBehaviour>()
						|| player.GetComponentInChildren<SubmachineCornBehaviour>() 
						|| player.GetComponentInChildren<RocketBehaviour>() ){
						
						if(swGesture.Selection && swGesture.Selection.name != "JoyProtected"){
							player.SendMessage("RangeAction");
						}
					}
				}
				if(swGesture.Selection){
					if(swGesture.Direction == FingerGestures.SwipeDirection.Left 
						&& swGesture.Selection.name != "JoyProtected"){
						// Turning is allowed when pathState is not 1 or a carrot gun is held, and
						// never while inStairs is set.
						if(player.GetComponent<PlayerInputs>().pathState != 1 
							|| player.GetComponentInChildren<CarrotGunBehaviour>()){
							PlayerInputs playCharacter = (PlayerInputs)player.GetComponent("PlayerInputs");
							if(!playCharacter.inStairs){
								// The sign of the x scale sets the facing: -0.7 mirrors the sprite
								// left, 0.7 faces it right.
								player.GetComponentInChildren<tk2dSprite>().scale = new Vector3(-0.7f,0.7f,1.0f);
								player.GetComponent<PlayerInputs>().lookingDirection = "left";
							}
						}
					}else if(swGesture.Direction == FingerGestures.SwipeDirection.Right
					         && swGesture.Selection.name != "JoyProtected"){
						if(player.GetComponent<PlayerInputs>().pathState != 1 
							|| player.GetComponentInChildren<CarrotGunBehaviour>()){
							PlayerInputs playCharacter = (PlayerInputs)player.GetComponent("PlayerInputs");
							if(!playCharacter.inStairs){
								player.GetComponentInChildren<tk2dSprite>().scale = new Vector3(0.7f,0.7f,1.0f);
								player.GetComponent<PlayerInputs>().lookingDirection = "right";
							}
						}
					}
				}
			}
		if(swGesture.Selection){
			if(swGesture.Direction == FingerGestures.SwipeDirection.Down){
				if(swGesture.Selection.name != "JoyProtected"){
					player.SendMessage("MeleeAction", player.transform.position);
					Debug.Log("Golpeo desde Gesture "+swGesture.Selection.name);
				}
			}else if(swGesture.Direction == FingerGestures.SwipeDirection.Up 
			         || (swGesture.Direction & (FingerGestures.SwipeDirection.UpperLeftDiagonal | FingerGestures.SwipeDirection.UpperRightDiagonal)) != 0){
				if(swGesture.Selection.name != "JoyProtected"){
					Debug.Log("A saltar se dijo");
		   			player.SendMessage("JumpAction");
				}
			}
		}
	}
	
	public void NewPoint(Vector3 punto){
		globalPosition = punto;
	}
	
	public void NewObject(GameObject obj){
		enemy = obj;
		swipeEnd = true;
	}
	
	void OnFingerMove(FingerMotionEvent e) {
				if(e.Phase == FingerMotionPhase.Started){
					// A second finger (index above 0) starting to move turns off the raycaster on
					// the TapRecognizer's object.
					if(e.Finger.Index > 0){
						if(gameObject.GetComponentInChildren<TapRecognizer>()){
							tap = gameObject.GetComponentInChildren<TapRecognizer>().gameObject;
							tap.GetComponent<ScreenRaycaster>().enabled = false;
						}
					}
				}else if(e.Phase == FingerMotionPhase.Updated){
					// Pixel position becomes a 0–1 screen fraction for the effect, e.g. x 640 on a
					// 1280 px screen gives 0.5.
					Vector2 punto = new Vector2(e.Position.x / Screen.width, e.Position.y / Screen.height);
					tex = Instantiate(SwEffect, punto, Quaternion.identity) as GUITexture;
				}
	}
	
	void OnFingerDown(FingerDownEvent e){
		
		// fingerPlayer remembers the pressed player so OnFingerUp stops startSNAnimation on that
		// object, and does nothing if the press was elsewhere.
		if(e.Selection && e.Selection.gameObject.tag == "Player"){
			fingerPlayer = e.Selection.gameObject;
			e.Selection.gameObject.SendMessage("startSNAnimation", true);
		}
	}
	
	void OnFingerUp(FingerUpEvent e){
		
		if(fingerPlayer != null){
			fingerPlayer.SendMessage("startSNAnimation", false);
			fingerPlayer = null;
		}
	}

	void OnLongPress(LongPressGesture gesture){
		float tiempoToque = gesture.ElapsedTime;

		if(gesture.Selection && gesture.Selection.gameObject.tag == "Player"){
			player = GameObject.FindGameObjectWithTag("Player");
			// Long-press melee passes Vector3.zero instead of the player's position, then triggers
			// SuperNova.
			player.SendMessage("MeleeAction", Vector3.zero);
			player.SendMessage("SuperNova");
		}
	}
}
