using UnityEngine;

/// <summary>
/// Touch joystick on a GUI texture, polled every frame and also by InputManager. The output is a
/// unit direction, so any deflection gives full magnitude.
/// </summary>
public class JoyPad : MonoBehaviour {
    public Transform   player;

    private Vector3    oJoyPos;
    private Vector3    joyDelta;
    private Transform  joyTrans;
    public float Inputx,Inputy;
    private Vector3 position;

    Vector3 posIni;

    public float playSpeed = 2f;

    public float maxJoyDelta = 0.05f;
    public int touch2Watch = 64;

   public static int currTouch = 0;

   // Update is called once per frame
   void Update()
   {
       GetJoyPad();
   }

   public Vector2 GetJoyPad()
   {
       // With no touches, reset applies only when the last scanned index, kept in the static
       // currTouch, equals the watched touch.
       if (Input.touches.Length <= 0)
       {
           OnTouchEndedAnywhere();
       }

       for (int i = 0; i < Input.touchCount; i++)
       {
           currTouch = i;

           // Only touches over the texture are handled, so a finger sliding off stops moving the
           // stick; the watched finger's end or cancel is handled wherever it lifts.
           if (this.guiTexture.HitTest(Input.GetTouch(i).position) || (i == touch2Watch
               && (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)))
           {
               if (Input.GetTouch(i).phase == TouchPhase.Began)
               {
                   OnTouchBegan();
                   OnTouchMoveAnywhere();
               }
               else if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
               {
                   OnTouchEndedAnywhere();
               }
               else
               {
                   if (Input.GetTouch(i).phase == TouchPhase.Stationary)
                   {
                       // Stationary touches keep the last Inputx and Inputy.
                       continue;
                   }
                   if (Input.GetTouch(i).phase == TouchPhase.Moved)
                   {
                       OnTouchMoveAnywhere();
                   }
                   else
                   {
                       Debug.Log("Hola ");
                   }
               }

           }
       }

       return new Vector2(Inputx, Inputy);

   }

    void Start()
   {
        joyTrans = transform;
        posIni = gameObject.transform.position;
        oJoyPos =  joyTrans.position;
   }
   
    void OnTouchBegan()
   {
        touch2Watch = currTouch;
   }
   
   void OnTouchMoveAnywhere()
   {
        joyTrans.position = MoveJoystick();

   }

    Vector3 MoveJoystick()
    {

        // Any watched touch index moves the knob. With none watched (64) the knob snaps back to its
        // start position and the input is left unchanged.
        if (touch2Watch < Input.touchCount)
        {

            float tempX = Input.GetTouch(touch2Watch).position.x / Screen.width;
            float tempY = Input.GetTouch(touch2Watch).position.y / Screen.height;

            // Positions are viewport fractions from 0 to 1. For example, rest x 0.1 with
            // maxJoyDelta 0.05 clamps to the range 0.05 to 0.15, so a touch at 0.5 gives 0.15.
            position.Set(Mathf.Clamp(tempX, oJoyPos.x - maxJoyDelta, oJoyPos.x + maxJoyDelta),
                Mathf.Clamp(tempY, oJoyPos.y - maxJoyDelta, oJoyPos.y + maxJoyDelta), 0f);

            // Vertical drag goes into z before normalising, which is why Inputy reads z. A clamped
            // delta of (0.05, 0.05) becomes roughly (0.707, 0.707).
            joyDelta = new Vector3(position.x - oJoyPos.x, 0, position.y - oJoyPos.y).normalized;

            Inputx = joyDelta.x;
            Inputy = joyDelta.z;

        }
        else
        {
            position = posIni;
        }
        return position;

    }

    public void OnTouchEndedAnywhere()
    {
        if (currTouch == touch2Watch)
        {
            joyTrans.position = oJoyPos;
            // 64 is above any touch index this code reaches, so nothing matches until a new Began.
            touch2Watch = 64; // for loop limit not to watch
            Inputx = 0;
            Inputy = 0;
        }
    }




   void ApplyDeltaJoy()
   {
   }

   void OnTouchStayedAnywhere()
   {
        if (currTouch == touch2Watch)
        {
            ApplyDeltaJoy();
        }
   }
   public void resetJoyPad()
	{
		joyTrans.position = oJoyPos;
        touch2Watch = 64; // for loop limit not to watch
        Inputx = 0;
        Inputy = 0;
	}
}
