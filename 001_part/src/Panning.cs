/*
 * Plays a cutscene of images one after another on a shared GUITexture; each image either stays
 * still or slides across the screen at its own speed. Begin puts up a backdrop, pauses the level
 * and shows the first image. Type and Tam set the size and start position for each panningType,
 * and Update calls Move every frame while start is set. Wait, Before and End are the forward, back
 * and skip actions. Finishing or skipping hides the buttons, restores player input or the final
 * skip button, and removes this component.
 */
using UnityEngine;
using System.Collections;

public class Panning : MonoBehaviour 
{
	public float timeToPassImage = 1f;
	public bool isCredits;
	public GUITexture panningBackground;
	public Texture2D[] images;
	public int[] panningType;
	public float[] panningSpeed;

	private float sizePercentX;
	private float sizePercentY;
	private int pos;
	private bool start;
	private float iniPos;
	private float finPos;
	private GameObject player;
	private int count;
	private GameObject nex, befo;
	private GUITexture clone;

	void Start() 
	{
		// Outside the credits, the stored "cut" counter lets the cutscene play only while it is 0.
		// The credits never read it, so count stays 0 and they run every time.
		if(!isCredits)
		{
			panningBackground = GameObject.Find("panningBackground").guiTexture;
			count = PlayerPrefs.GetInt("cut");
		}
		else
		{
			panningBackground = GameObject.Find("panningBackground2").guiTexture;
		}
		if(count == 0)
		{
			player = GameObject.FindWithTag("Player");
			if(images.Length > 0)
			{
				if(player != null && !isCredits)
				{
					player.GetComponent<PlayerInputs>().enabled = false;
				}
				nex = GameObject.Find("nextPanning");
				befo = GameObject.Find("beforePanning");
				Begin();
			}
			else
			{
				GameObject nex = GameObject.Find("nextPanning");
				GameObject skip = GameObject.Find("skipPanning");
				GameObject befo = GameObject.Find("beforePanning");
				nex.gameObject.SetActive(false);
				befo.gameObject.SetActive(false);
				skip.gameObject.SetActive(false);
				if(isCredits)
				{
					GameObject.Find("skipFinal").GetComponent<GUITexture>().enabled = true;
				}
			}
			// The stored counter goes up after any first run, including one with no images.
			count++;
			PlayerPrefs.SetInt("cut",count);
		}
		else
		{
			GameObject nex = GameObject.Find("nextPanning");
			GameObject befo = GameObject.Find("beforePanning");
			GameObject skip = GameObject.Find("skipPanning");
			nex.gameObject.SetActive(false);
			befo.gameObject.SetActive(false);
			skip.gameObject.SetActive(false);
			Destroy(gameObject.GetComponent<Panning>());
		}
	}
	void Update()
	{
		// The player may appear after Start, so its input is disabled as soon as it is found, as
		// long as images remain.
		if(player == null && images.Length > 0)
		{
			if(!isCredits)
			{
				player = GameObject.FindWithTag("Player");
				if(player != null)
				{
					player.GetComponent<PlayerInputs>().enabled = false;
				}
			}
		}
		if(start)
		{
			Move();
		}
	}

	IEnumerator Next()
	{
		// Only the first image waits timeToPassImage before it moves; Wait and Before start motion
		// at once.
		yield return new WaitForSeconds(timeToPassImage);
		start = true;
	}
	
	public void Begin()
	{
		if(panningType.Length > 0)
		{
			clone = Instantiate(panningBackground, gameObject.transform.position, Quaternion.identity) as GUITexture;
			clone.texture = Instantiate(Resources.Load("GuiLevel/negro"), new Vector3(0.5f,0.5f,11), Quaternion.identity) as Texture2D;
			clone.transform.position = new Vector3(0.5f,0.5f,10);
			// The backdrop is 120% of the screen: 800x600 gives a 960x720 inset centred on the
			// transform.
			float width = (Screen.width)*120/100;
			float height = (Screen.height)*120/100;
			clone.pixelInset = new Rect(-width/2, -height/2, width, height);
			levelGUI.pauselevel = true;
			pos = 0;
			EnabledOrDisabled();
			Type();
			StartCoroutine("Next");
		}
	}
	
	/// <summary>
	/// Moves to the next image. After the last one it tears everything down as End does, and the
	/// emptied arrays also stop Update from searching for the player.
	/// </summary>
	public void Wait()
	{
		if(pos < images.Length-1)
		{
			pos ++;
			EnabledOrDisabled();
			Type();
			start = true;
		}
		else
		{
			levelGUI.pauselevel = false;
			
			panningBackground.gameObject.SetActive(false);
			panningBackground.texture = null;
			panningBackground.gameObject.SetActive(false);
			panningBackground.texture = null;
			GameObject nex = GameObject.Find("nextPanning");
			GameObject skip = GameObject.Find("skipPanning");
			GameObject befo = GameObject.Find("beforePanning");
			befo.gameObject.SetActive(false);
			nex.gameObject.SetActive(false);
			skip.gameObject.SetActive(false);
			pos = 0;
			images = new Texture2D[0];
			panningType = new int[0];
			panningSpeed = new float[0];
			if(!isCredits)
			{
				player.GetComponent<PlayerInputs>().enabled = true;
			}
			else
			{
				GameObject.Find("skipFinal").GetComponent<GUITexture>().enabled = true;
			}
			Destroy(clone.gameObject);
			start = false;
			Destroy(gameObject.GetComponent<Panning>());
		}
	}
	
	public void Before()
	{
		if(pos!= 0)
		{
			pos --;
			EnabledOrDisabled();
			Type();
			start = true;
		}
	}
	
	public void End()
	{
		levelGUI.pauselevel = false;
		panningBackground.gameObject.SetActive(false);
		panningBackground.texture = null;
		GameObject nex = GameObject.Find("nextPanning");
		GameObject skip = GameObject.Find("skipPanning");
		GameObject befo = GameObject.Find("beforePanning");
		befo.gameObject.SetActive(false);
		nex.gameObject.SetActive(false);
		skip.gameObject.SetActive(false);
		pos = 0;
		images = new Texture2D[0];
		panningType = new int[0];
		panningSpeed = new float[0];
		if(!isCredits)
		{
			player.GetComponent<PlayerInputs>().enabled = true;
		}
		else
		{
			GameObject.Find("skipFinal").GetComponent<GUITexture>().enabled = true;
		}
		start = false;
		Destroy(clone.gameObject);
		Destroy(gameObject.GetComponent<Panning>());
	}
	
	private void Size()
	{
		float width = (Screen.width)*sizePercentX/100;
		float height = (Screen.height)*sizePercentY/100;
		// The inset is centred: 800 pixels at 300% gives a width of 2400 starting 1200 to the
		// left.
		panningBackground.pixelInset = new Rect(-width/2, -height/2, width, height);
	}
	
	private void Type()
	{
		// Positions are screen-relative, with 0.5 as the centre. Type 0 stays centred, types 1 and
		// 2 travel in x between 1.45 and -0.45, and types 3 and 4 travel in y between 1.5 and -0.5
		// or -0.25.
		panningBackground.transform.localPosition = new Vector3(0.5f,0.5f,12);
		
		if (panningType[pos] == 0)
		{
			panningBackground.texture = images[pos];
			Tam();
			Size();
			panningBackground.transform.localPosition = new Vector3(0.5f,0.5025f,12);
		}
		else if(panningType[pos] == 1)
		{
			panningBackground.texture = images[pos];
			Tam();
			Size();
			iniPos = 1.45f;
			// 1.45 - 1.9 = -0.45; Move slides the image left until x reaches that value.
			finPos = iniPos - 1.9f;
			panningBackground.transform.localPosition = new Vector3(iniPos,0.5025f,12);
		}
		else if(panningType[pos] == 2)
		{
			panningBackground.texture = images[pos];
			Tam();
			Size();
			iniPos = 1.45f;
			finPos = -0.45f;
			// Starts at the left end and slides right until x reaches iniPos.
			panningBackground.transform.localPosition = new Vector3(finPos,0.5025f,12);
		}
		else if(panningType[pos] == 3)
		{
			panningBackground.texture = images[pos];
			Tam();
			Size();
			iniPos = -0.5f;
			// -0.5 + 2 = 1.5, the top end of the upward travel.
			finPos = iniPos + 2;
			panningBackground.transform.localPosition = new Vector3(0.5f,iniPos,12);
		}
		else if(panningType[pos] == 4)
		{
			panningBackground.texture = images[pos];
			Tam();
			Size();
			iniPos = -0.25f;
			finPos = 1.5f;
			// Starts high and slides down until y reaches -0.25.
			panningBackground.transform.localPosition = new Vector3(0.5f,finPos,12);
		}
	}
	
	private void Tam()
	{
		// Horizontal pans use three screen widths and vertical ones use 345% of the height. Any
		// other type keeps the previous sizes.
		if (panningType[pos] == 0)
		{
			sizePercentX = 100;
			sizePercentY = 120;
		}
		else if(panningType[pos] == 1 || panningType[pos] == 2)
		{
			sizePercentX = 300;
			sizePercentY = 120;
		}
		else if(panningType[pos] == 3 || panningType[pos] == 4)
		{
			sizePercentX = 100;
			sizePercentY = 345;
		}
	}
	
	private void Move()
	{
		// Each branch clears start once the image reaches its end bound. Type 0 does nothing here.
		if(panningType[pos] == 1)
		{
			panningBackground.transform.Translate(-panningSpeed[pos]*Time.deltaTime,0,0);
			if(panningBackground.transform.localPosition.x <= finPos)
			{
				start = false;
			}
		}
		else if(panningType[pos] == 2)
		{
			panningBackground.transform.Translate(panningSpeed[pos]*Time.deltaTime,0,0);
			if(panningBackground.transform.localPosition.x >= iniPos)
			{
				start = false;
			}
		}
		else if(panningType[pos] == 3)
		{
			panningBackground.transform.Translate(0,panningSpeed[pos]*Time.deltaTime,0);
			float y = panningBackground.transform.localPosition.y;
			if(y >= finPos)
			{
				start = false;
			}
		}
		else if(panningType[pos] == 4)
		{
			panningBackground.transform.Translate(0,-panningSpeed[pos]*Time.deltaTime,0);
			float y = panningBackground.transform.localPosition.y;
			if(y <= iniPos)
			{
				start = false;
			}
		}
	}
	
	private void EnabledOrDisabled()
	{
		// Back is disabled on the first image and forward is disabled on the last. With a single
		// image, the first branch wins.
		if(pos == 0)
		{
			befo.GetComponent<ButtonsPanning>().DisableP();
			nex.GetComponent<ButtonsPanning>().EnabledP();
		}
		else if(pos < images.Length-1 && pos != 0)
		{
			befo.GetComponent<ButtonsPanning>().EnabledP();
			nex.GetComponent<ButtonsPanning>().EnabledP();
		}
		else
		{
			befo.GetComponent<ButtonsPanning>().EnabledP();
			nex.GetComponent<ButtonsPanning>().DisableP();
		}
	}
}
