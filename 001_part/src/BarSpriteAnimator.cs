/*
 * Swaps a GUITexture between the frames in the img array to draw a bar, choosing its behaviour by
 * the GameObject's name. A "LifeBar" follows a PlayerPhysics target's actualPL every frame. A
 * "carriotBar" shows whatever index addCarriotValue has advanced it to. Other scripts can also set
 * a frame directly with OtherBar, reset it to frame 0, or show and hide the texture.
 */
using UnityEngine;

public class BarSpriteAnimator : MonoBehaviour {
	public Texture2D[] img;

	public int index;
	public int addFactor;



	PlayerPhysics pp;
	GameObject go;
	public int carriotCount=0;
	public int enemys;
	int numberImgs;
	private int other;
	private bool isPlayer;
	
	
	// Use this for initialization
	void Start () {
	
		if(this.name=="LifeBar"){
		}
		numberImgs = img.Length;
	
	}

	public void SetObjective(GameObject objective)
	{
		if(this.name == "LifeBar")
		{
			go = objective;
			pp = go.GetComponent<PlayerPhysics>();

		}
	}

	// Update is called once per frame
	void Update () {

		// The player lookup runs only once. isPlayer is set even when Find returns nothing, and
		// SetObjective ignores the object unless this one is named LifeBar.
		if(!go && !isPlayer)
		{
			GameObject g = GameObject.Find("Player (Clone)");
			SetObjective(g);
			isPlayer = true;
		}
		if(this.name=="LifeBar"){
			lifeUpdate();
		}
		else if(this.name=="carriotBar")
		{
			carriotUpdate();
		}
	}

	void carriotUpdate(){

	
	
		if(index<20){
		guiTexture.texture = img[index];
		}

	}

	void lifeUpdate(){
	
		if(go){
						// An actualPL of 3 shows img[2]; a value of 0 or below falls back to
						// img[0].
						index = pp.actualPL-1;
						if(index>=0)
								guiTexture.texture = img[index];
						else
								guiTexture.texture = img[0];


				}
	}

	public void addCarriotValue()
	{
		// These use integer division. With 20 images, enemys 40 gives add 2 and validate 0. Enemys
		// 5 gives add 0 and validate 4, so five calls move the index to 4, 8, 12, 16 and then jump
		// to 19.
		int add = Mathf.RoundToInt(( enemys/numberImgs ));
		int validate = Mathf.RoundToInt((numberImgs/enemys));
	
		int escape = enemys - index;
		int escape2 = enemys - other;

		if(index<19){	


			if(enemys > numberImgs)
			{
				other++;

				if(escape2 != 1)
				{
					
					if(escape >= 1 && index == 18)		
						index = index;
					else
					{
				
						if(escape > add && index != 18)
						{
					
									
									carriotCount++;
							
									if( carriotCount == add)
									{
										index +=1;
										carriotCount = 0;
									}
				
						
						}
						else
						{
							int factor = numberImgs - index - 1;
							index += factor;
							carriotCount = 0;
						}
					}
				}
				else
				{
					int factor = numberImgs - index - 1;
					index +=factor;
					carriotCount = 0;
					other = 0;
				}
			}
			else
			{
				carriotCount++;

				if(enemys - carriotCount == 0)
				{
					int factor = numberImgs - index - 1;
					index+=factor;
					carriotCount=0;
				}
				else
				{
		
				index+=validate;
				}
			}

		}


	}

	public void OtherBar(int newIndex)
	{
		// Indices above 99 are clamped to 99.
		if(newIndex > 99)
			newIndex =99;
		guiTexture.texture = img[newIndex];
	}

	public void ResetBar()
	{
		guiTexture.texture = img[0];
	}


	public void activeBar()
	{
		guiTexture.enabled =true;
	}

	public void InactiveBar()
	{

		guiTexture.enabled =false;
	}
}
