/*
 * Shows an array of dialogue lines one character at a time in two GUIText rows. The first row
 * breaks at a character limit that is moved forward to the end of the current word, and the rest
 * of the line goes to the second row. Scrolling and the Next coroutine call each other to type one
 * character per step. FixedUpdate reads the next and before flags, which are set from outside, to
 * finish the line being typed or to move to another line. Closing gives input back to the player
 * and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class Conversation : MonoBehaviour 
{
	public GUIText talkText;
	public GUIText talkText2;
	public int speedText = 10;
	public int percentage = 2;
	public string[] lines;

	public GUITexture textBackground;
	public GUITexture[] names;
	public GUITexture[] characters;
	public GUITexture mini;
	/// <summary>
	/// Number of characters the first row takes before wrapping. evaluate raises it for a while to
	/// reach the end of a word, and auxLimit holds the base value that is restored for each new
	/// line.
	/// </summary>
	[HideInInspector] public int limit;
	private int auxLimit;
	public GUITexture befo;
	public GUITexture nex;

	private int sizex;
	private int sizey;
	
	[HideInInspector] public bool talk;
	[HideInInspector] public bool next;
	[HideInInspector] public bool before;
	private bool textIsScrolling;
	private bool noEvaluate;
	[HideInInspector] public bool miniImageIsSquare;
	
	[HideInInspector] public int miniImageSizeX = 20;
	[HideInInspector] public int miniImageSizeY = 35;
	[HideInInspector] public int positionLine;
	[HideInInspector] public Texture2D[] miniImage;
	
	private string display = string.Empty;
	private string display2 = string.Empty;
	private string secondRowText = string.Empty;
	private string firstRowText = string.Empty;
	
	private bool wait = true;
	private bool fast = true;
	private int i = 0;
	private int aux = 0;
	private int counter = 0;
	private bool once;
	private float fsize;
	private GameObject jake;
	private GameObject obs;
	private bool isJake;
	/// <summary>
	/// Set by evaluate while it scans for a word end. While it is set, a skip press in FixedUpdate
	/// only clears it and does not complete the line.
	/// </summary>
	private bool eva;
	
	private void Start()
	{
		// Integer division runs first: an 800x600 screen gives an offset of (-24, 258) and a font
		// size of 25 (800 * 0.032 = 25.6, truncated).
		sizex = Screen.width/100*-3;
		sizey = Screen.height/100*43;
		fsize = Screen.width*0.032f;
		
		talkText.pixelOffset = new Vector2(sizex,sizey);
		talkText2.pixelOffset = new Vector2(sizex,sizey);
		talkText.fontSize = (int)fsize;
		talkText2.fontSize = (int)fsize;
		
		talkText.text = string.Empty;
		talkText2.text = string.Empty;
		
		auxLimit = limit;
		EnabledOrDisabled();
		jake = GameObject.Find("jake");
		obs = GameObject.Find("1Obstaculo");
		if(jake != null)
		{
			isJake = true;
		}
	}
	
	private void FixedUpdate()
	{
		if(talk)
		{
			if(next)
			{
				if(textIsScrolling)
				{
					// A skip press while typing shows the whole line at once. With fast false, the
					// Scrolling call from the pending Next coroutine types nothing more.
					if(!eva)
					{
						Debug.Log ("aaaaa");
						fast = false;
						if(lines[positionLine].Length <= limit)
						{
							talkText.text = lines[positionLine];
						}
						else
						{
							if(!talkText2.enabled)
							{
								// evaluate moves limit to the word end, both Remove calls split
								// there, and then limit drops back by counter. Example: with
								// "hello world foo" and limit 7, the scan reaches the space at 11,
								// so counter is 4, the rows are "hello world" and " foo", and
								// limit returns to 7.
								evaluate(limit);
								secondRowText = lines[positionLine].Remove(0,limit);
								firstRowText = lines[positionLine].Remove(limit,lines[positionLine].Length-limit);
								talkText.text = firstRowText;
								if(!talkText2.enabled){talkText2.enabled = true;}
								talkText2.text = secondRowText;
								limit = limit-counter;
							}
							else
							{
								// A visible second row means Scrolling already passed the wrap
								// point, so limit still holds the word-end value and only the rest
								// of the line is filled in.
								secondRowText = lines[positionLine].Remove(0,limit);
								if(!talkText2.enabled){talkText2.enabled = true;}
								talkText2.text = secondRowText;
							}
						}
							EnabledOrDisabled();
						textIsScrolling = false;
					}
					eva = false;
				}
				else
				{
					// When not typing, this moves to the next line after resetting per-line state
					// and the base limit; on the last line it closes the conversation instead.
					if(positionLine < lines.Length-1)
					{
						Debug.Log ("bbbb");
						fast = true;
						positionLine ++;
						aux = 0;
						counter = 0;
						noEvaluate = false;
						display = string.Empty;
						display2 = string.Empty;
						limit = auxLimit;
						EnabledOrDisabled();
						Scrolling();
					}
					else
					{
						positionLine = 0;
						talkText.text = string.Empty;
						talkText2.text = string.Empty;
						aux = 0;
						counter = 0;
						noEvaluate = false;
						GameObject.FindWithTag("Player").GetComponent<PlayerInputs>().enabled = true;
						GameObject.Find("Main Camera").GetComponent<GUIBehaviour>().inDialogue = false;
						talk = false;
						GameObject character = CharacterToTalk.GetCharacter();
						if(character)
						{
							character.SendMessage("EndConversation", SendMessageOptions.DontRequireReceiver);
						}
						if(isJake)
						{
							obs.transform.position = new Vector3(obs.transform.position.x,obs.transform.position.y+10,obs.transform.position.z);
							GameObject.Find("sillajake").GetComponent<ini>().activateAnimation = true; 
							GameObject cam = GameObject.FindWithTag("MainCamera");
							cam.transform.position = new Vector3(cam.transform.position.x,cam.transform.position.y,2.6f);
						}
						DestroyImmediate(this.gameObject); 
					}
				}
				next = false;
			}
			else if(before)
			{
				// Ignored on the first line. Otherwise it mirrors the next branch, hiding the
				// second row before the previous line is typed again.
				if(positionLine != 0)
				{
					if(textIsScrolling)
					{
						if(!eva)
						{
							Debug.Log ("antes");
							fast = false;
							if(lines[positionLine].Length <= limit)
							{
								talkText.text = lines[positionLine];
							}
							else
							{
								evaluate(limit);
								secondRowText = lines[positionLine].Remove(0,limit);
								firstRowText = lines[positionLine].Remove(limit,lines[positionLine].Length-limit);
								talkText.text = firstRowText;
								if(!talkText2.enabled){talkText2.enabled = true;}
								talkText2.text = secondRowText;
								limit = limit-counter;
							}

							EnabledOrDisabled();
							textIsScrolling = false;
						}
						eva = false;
					}
					else
					{
						Debug.Log("borre y escriba");
						fast = true;
						if(talkText2.enabled){talkText2.enabled = false;}
						positionLine --;
						aux = 0;
						counter = 0;
						noEvaluate = false;
						display = string.Empty;
						display2 = string.Empty;
						limit = auxLimit;
						EnabledOrDisabled();
						Scrolling();
					}
				}
				before = false;
			}
		}
	}
	
	/// <summary>
	/// Types one character per call. The loop handles position aux, starts Next and clears wait, so
	/// the next pass returns. Once aux reaches the line end the loop does not run, limit drops by
	/// counter to its base, and typing is marked finished.
	/// </summary>
	public void Scrolling()
	{
		textIsScrolling = true;
		int compareLine = positionLine;
		// The first call keeps the inspector limit as the base for later lines.
		if(!once)
		{
			auxLimit = limit;
			once = true;
		}
		if(fast)
		{
			for(i = aux; i < lines[positionLine].Length; i++)
			{
				if(wait && textIsScrolling && positionLine == compareLine)
				{
					// miniImage is indexed by line. An empty array or a null entry hides the
					// portrait.
					if(miniImage.Length > 0)
					{
						if(miniImage[positionLine] != null)
						{
							mini.enabled=true;
							mini.texture = miniImage[positionLine];
						}
						else
						{
							mini.enabled = false;
						}
					}
					else
					{
						mini.enabled=false;
					}
					// Characters up to limit go to the first row. At index limit, evaluate runs
					// once per line (guarded by noEvaluate) and pushes limit to the word end, so
					// the word is not split.
					if(i <= limit)
					{
						if(i == limit)
						{
							if(!noEvaluate)
							{
								evaluate(i);
							}
						}	
						display = display + lines[positionLine][i];
						talkText.text = display;
						if(talkText2.enabled)
						{
							talkText2.enabled = false;
						}
					}
					else if(i > limit)
					{
						if(!talkText2.enabled){talkText2.enabled = true;}
						display2 = display2 + lines[positionLine][i];
						talkText2.text = display2;
					}
					
					StartCoroutine("Next");
					wait = false;
				}
				else
				{
					return;
				}
			}
		}
		limit = limit-counter;
		textIsScrolling = false;
	}
	
	IEnumerator Next()
	{
		// Waits 1/speedText seconds, so a speedText of 10 types ten characters a second.
		yield return new WaitForSeconds(1f/speedText);
		aux++;
		wait = true;
		Scrolling();	
	}
	
	public void End()
	{
		positionLine = 0;
		talkText.text = string.Empty;
		talkText2.text = string.Empty;
		aux = 0;
		counter = 0;
		noEvaluate = false;
		GameObject.FindWithTag("Player").GetComponent<PlayerInputs>().enabled = true;
		GameObject.Find("Main Camera").GetComponent<GUIBehaviour>().inDialogue = false;
		talk = false;
		GameObject character = CharacterToTalk.GetCharacter();
		if(character)
		{
			character.SendMessage("EndConversation", SendMessageOptions.DontRequireReceiver);
		}
		
		if(isJake)
		{
			GameObject.Find("sillajake").GetComponent<ini>().activateAnimation = true;
			obs.transform.position = new Vector3(obs.transform.position.x,obs.transform.position.y+10,obs.transform.position.z);
			GameObject cam = GameObject.FindWithTag("MainCamera");
			cam.transform.position = new Vector3(cam.transform.position.x,cam.transform.position.y,2.6f);
		}
		DestroyImmediate(this.gameObject);
	}

	private void evaluate(int i)
	{
		string words = string.Empty;
		string hole = string.Empty;
		byte[] asciiBytes;
		int r = 1;
		// Counts characters from i up to a space; counter ends as that distance and is added to
		// limit. If the character at i is a space, it returns with counter 0. amount caps the
		// scan, so a word that runs to the end of the line makes limit equal the line length and
		// leaves the second row empty.
		int amount = lines[positionLine].Length - i;
		Debug.Log("..." + lines[positionLine][i]);
		hole = hole + lines[positionLine][i];
		asciiBytes = System.Text.Encoding.UTF8.GetBytes(hole);
		// Only the first UTF-8 byte is compared with 32, the space code.
		r = asciiBytes[0];
		if(r == 32){return;}
		while(r != 32)
		{	
			eva = true;
			words = string.Empty;
			if(counter < amount)
			{
				counter ++;
			}
			if(amount > counter)
			{
				words = words + lines[positionLine][i+counter];
			}
			if(counter < amount)
			{			
				asciiBytes = System.Text.Encoding.UTF8.GetBytes(words);
				r = asciiBytes[0];
			}
			else
			{
				r = 32;
			}
		}
		noEvaluate=true;
		limit = limit+counter;	
	}

	private void EnabledOrDisabled()
	{
		if(positionLine == 0)
		{
			befo.GetComponent<SkipAndNext>().DisableT();
			nex.GetComponent<SkipAndNext>().EnabledT();
		}
		else if(positionLine < lines.Length-1 && positionLine != 0)
		{
			befo.GetComponent<SkipAndNext>().EnabledT();
			nex.GetComponent<SkipAndNext>().EnabledT();
		}
		else
		{
			befo.GetComponent<SkipAndNext>().EnabledT();
			nex.GetComponent<SkipAndNext>().DisableT();
		}
	}
}
