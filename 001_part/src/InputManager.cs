/*
 * Collects movement and action input for the character and picks the source from platform flags:
 * in the editor it reads Unity's input axes and buttons, and on Android or iPhone it reads the
 * on-screen "Joy" pad and the named directional buttons. Every movement and action getter returns
 * 0 or false while the PlayerInputs on this object reports attacking, hurt, dead or range
 * attacking. The four directional getters share actButton, so only one direction is reported at a
 * time. Until ValidarPlataforma sets a flag, the platform-gated getters return 0 or false.
 */
using UnityEngine;



public class InputManager : MonoBehaviour {
	
	/*
	 * La idea es intentar pasar todos los metodos desde cada uno de los personajes
	 * que se tienen a un solo script que se encarguen de manejar cada una de las
	 * diferentes tareas que se realizan en la posacada.
	 * 
	 */
	
	[HideInInspector]
	public GameObject	jumpButton;
	[HideInInspector]
	public GameObject	fireButton;
	[HideInInspector]
	public GameObject	ExitButton;
	[HideInInspector]
	public GameObject	zButton;
	[HideInInspector]
	public GameObject	JoyPad;
	[HideInInspector]
	public GameObject	attackButton;	
	[HideInInspector]
	public GameObject	rButton;
	[HideInInspector]
	public GameObject	lButton;
	[HideInInspector]
	public GameObject	uButton;
	[HideInInspector]
	public GameObject	dButton;
	
	[HideInInspector]
	public bool 	isAndroid;
	[HideInInspector]
	public bool		isIphone;
	[HideInInspector]
	public bool		isEditor;
	[HideInInspector]
	public bool		isWindows;
	[HideInInspector]
	public bool		isOSXEditor;
	
	
	/// <summary>
	/// PlayerInputs on this same GameObject, read for its state flags and speed; it is fetched in
	/// Awake so it is ready before any getter runs.
	/// </summary>
	private PlayerInputs	pi;
	[HideInInspector]
	public bool		isAnim;
	[HideInInspector]
	private bool	nova = false;
	
	
	//Control de tiempo
	private float	startime;
	private float	time;
	
	/// <summary>
	/// PlayerInputs of the object tagged "Player", which receives the SuperNova message; if no
	/// object has that tag, FindWithTag returns null and Start throws.
	/// </summary>
	private PlayerInputs player;
	
	/*
	 * Para los botones que deben continuar presionados
	 * en android.
	 */
	private bool	act = false;
	/// <summary>
	/// Which directional button holds the input: 0 none, 1 right, 2 left, 3 up, 4 down. A getter
	/// polls its button only when this is 0 or its own code, so while one direction is held the
	/// other three return 0 until the holder reads 0 and clears it.
	/// </summary>
	private int		actButton = 0;
	
	
	//Aqui sólo dee controlar las entradas.	
	void  Awake ()
	{
		pi = GetComponent<PlayerInputs>();
	}
	void  Start ()
	{
		startime = Time.time;
		player = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
	}
	
	/// <summary>
	/// time is the number of seconds Fire1 has been held since the last ResetTime; e.g. a 2.5 s
	/// hold passes 2.0 once, sets nova and restarts the timer.
	/// </summary>
	void	Evalue()
	{
		if( time > 2.0 )
		{
			nova = true;
			ResetTime();
		}
	}
	
	void	ResetTime()
	{
		startime = Time.time;
	}
	
	/// <summary>
	/// Flags are only ever set to true here, never cleared; Application.platform holds one value,
	/// so at most one flag is set per call.
	/// </summary>
	public void ValidarPlataforma()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			isAndroid = true;
			Debug.Log("Is Android Platform");
		}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isIphone = true;
			Debug.Log("Is Iphone Platform");
		}
		
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			isEditor = true;
		}
		
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			isWindows = true;
			Debug.Log("Is Windows Platform");
		}
		
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			isOSXEditor = true;
			Debug.Log("Is OSX Editor");
		}
		
	}
	
	
	public bool ChekGeneration()
	{
		return false;
	}
	
	
	
	/// <summary>
	/// Editor: the raw axis (-1, 0 or 1) times pi.speed, so with speed 5 and the right key held the
	/// result is 5. Mobile: the pad's normalized x times speed, with the pad looked up by name on
	/// every call.
	/// </summary>
	public float	GetHorizontalInput ()
	{
		float	horizontal = 0;
		
		
		if(isEditor || isOSXEditor)
		{
			
			if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false)
			{
				horizontal = Input.GetAxisRaw ("Horizontal") * pi.speed;
			}
			
		}
		
		if(isAndroid || isIphone)
		{
			
			if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false)
			{
				this.JoyPad = GameObject.Find("Joy");
				JoyPad	joy = this.JoyPad.GetComponent<JoyPad>();
				horizontal = joy.GetJoyPad().x * pi.speed;
			}
			
		}		
		
		
		return horizontal;
	
	}
	
	
	
	/*
	 * Trabajando con android, se deben mantener precionados los botones,
	 * este metodo sirve para verificar si se debe apagar o mantener encendido
	 * el movimiento.
	 */
	public float GetHRInput()
	{
		float	HR = 0;
		// The editor is included here, so the on-screen buttons also work when testing there; a
		// positive value claims actButton 1 and zero releases it.
		if( isAndroid || isIphone || isEditor || isOSXEditor )
		{
			if(actButton == 0 || actButton == 1)
			{
				if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false)
				{
					rButton = GameObject.Find("RightButton");
					DirectionalButtons right = rButton.GetComponent<DirectionalButtons>();
					HR = right.AndroidButtons();
					
					if(HR > 0)
					{
						actButton = 1;
					}
					
					if(HR == 0)
					{
						actButton = 0;
					}
				}				
			}				
		}	
		
		
		return	HR;
	}
	
	
	
	public float GetHLInput()
	{
		float	HL = 0;
		
		if( isAndroid || isIphone || isEditor || isOSXEditor )
		{
			if(actButton == 0 || actButton == 2)
			{
				if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false)
				{
					rButton = GameObject.Find("LeftButton");
					DirectionalButtons left = rButton.GetComponent<DirectionalButtons>();
					float axis = left.AndroidButtons();
					// The left button's value is negated so that left movement comes out negative;
					// a negative result claims actButton 2.
					HL = axis * -1;
					
					if(HL < 0)
					{
						actButton = 2;
					}
					
					if(HL == 0)
					{
						actButton = 0;
					}
				}				
			}
		}	
		
		
		return	HL;		
	}
	
	
	
	public float GetVUInput()
	{
		float	VU = 0;
		
		if( isAndroid || isIphone || isEditor || isOSXEditor )
		{
			if(actButton == 0 || actButton == 3)
			{
				if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false)
				{
					// rButton is reused to hold whichever directional button was found last.
					rButton = GameObject.Find("UpButton");
					DirectionalButtons up = rButton.GetComponent<DirectionalButtons>();
					VU = up.AndroidButtons();
					
					if(VU > 0)
					{
						actButton = 3;
					}
					
					if(VU == 0)
					{
						actButton = 0;
					}
				}				
			}
		}	
		
		
		return	VU;
	}
	
	
	public float GetVDInput()
	{
		float	VD = 0;
		
		if( isAndroid || isIphone || isEditor || isOSXEditor )
		{
			if(actButton == 0 || actButton == 4)
			{
				if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false)
				{
					rButton = GameObject.Find("DownButton");
					DirectionalButtons down = rButton.GetComponent<DirectionalButtons>();
					float axis = down.AndroidButtons();
					// Negated like the left button, so down is negative and claims actButton 4.
					VD = axis * -1;
					
					if(VD < 0)
					{
						actButton = 4;
					}
					
					if(VD == 0)
					{
						actButton = 0;
					}
				}				
				
			}
		}	
		
		
		return	VD;		
	}
	
	
	public float	GetVerticalInput ()
	{
		float	vertical = 0;
		
		
		if(isEditor || isOSXEditor)
		{
			
			if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false)
			{
				// Same scheme as GetHorizontalInput, using the "Vertical" axis in the editor and
				// the pad's y on mobile.
				vertical = Input.GetAxisRaw ("Vertical") * pi.speed;
			}		
			
		}
		if(isAndroid || isIphone)
		{
			
			if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false)
			{
				this.JoyPad = GameObject.Find("Joy");
				JoyPad	joy = this.JoyPad.GetComponent<JoyPad>();
				vertical = joy.GetJoyPad().y * pi.speed;
			}
		}		
		
		return vertical;
	}
	
	
	public bool GetJumpInput()
	{
		bool	jump = false;
		
		if(isEditor || isOSXEditor)
		{
			
			// GetButtonDown is true only in the frame the button is pressed, so holding Jump gives
			// one jump.
			if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false && Input.GetButtonDown("Jump"))
			{
				jump = true;
			}
		}
		
		if(isAndroid || isIphone)
		{
			
			if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false)
			{
				jumpButton = GameObject.Find("JumpButton");
				TouchLogic	jumpT = jumpButton.GetComponent<TouchLogic>();
			}			
		}		
		
		
		return jump;
	}
	
	
	public bool	GetFireInput()
	{
		bool	fire = false;
		bool	fireT = false;
		
		if( isEditor || isOSXEditor )
		{
			// Pressing restarts the timer; each held frame updates time and lets Evalue set nova
			// after 2 seconds.
			if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false && !isAnim)
			{
				if(Input.GetButtonDown("Fire1") )
				{
					//Start anim
					fire = false;
					ResetTime();
				}else if(Input.GetButton("Fire1") ) 
				{
					//During the Fire1 anim.
					time = Time.time - startime;
					Evalue();
				}
			}
			
			// This check sits outside the state gate, so a release is reported even if the
			// character began attacking or got hurt during the hold. If nova was reached,
			// SuperNova is sent before true is returned and nova is cleared for the next hold.
			if (Input.GetButtonUp("Fire1"))
			{
				//Finish the Fire1 anim and call the action.
				ResetTime();
				if(nova)
				{
					player.SendMessage("SuperNova");
					nova = false;
				}
				fire = true;
			}				
		}
		
		return fire;
	}
	
	
	public bool	GetRangeInput()
	{
		bool	fire = false;
		
		if( isEditor || isOSXEditor )
		{
			if(pi.isAttack == false && pi.isHurt == false && pi.isDie == false && pi.isRangeAttack == false && !isAnim)
			{
				if(Input.GetButtonDown("Fire2") )
				{
					//Start anim
					fire = false;
				}
			}
			
			// Like Fire1, a Fire2 release returns true whatever the character's state.
			if (Input.GetButtonUp("Fire2"))
			{
				//Finish the Fire2 anim.
				fire = true;
			}				
		}
		
		return fire;
	}
	
	
	
	public bool GetExitInput ()
	{
		bool exit = false; 
		
		// GameObject.Find returns null when no object has this name, so GetComponent then throws.
		this.ExitButton = GameObject.Find("ExitButton");
		TouchLogic touchLogic = this.ExitButton.GetComponent<TouchLogic>();
		
		return exit;
	}
	
	public bool GetZInput()
	{	
		bool z = false; 
		zButton = GameObject.Find("ZanahoriaButton");	
		TouchLogic touchLogic = zButton.GetComponent<TouchLogic>();
		
		return z;
	}
	
}
