/*
 * Drives the store page: for the selected tab (weapons, carrots, coins or slots) it puts textures
 * from that tab's arrays on two rows of items, starting at entry index. Each row is a general item
 * and three upgrade cases. SetFrame chooses the tab and UpIndex and DownIndex page through it,
 * each ending in Repaint. Repaint raises the tab frame, asks storeicon which upgrades exist to
 * restore the cases' glass, and disables both buy buttons until EnableButtonBuy enables them
 * against given prices. The coin balance is reread from PlayerPrefs every frame, and a 2048x1536
 * screen gets a fixed layout at Start.
 */
using UnityEngine;
public class StoreManager : MonoBehaviour {
	//General objects
	public Texture2D[] weaponsGen;	
	/// <summary>
	/// Upgrade arrays run parallel to their general array: entry i is the upgrade shown beside
	/// general item i, so each needs at least as many entries.
	/// </summary>
	public Texture2D[] wUpgrade1;
	public Texture2D[] wUpgrade2;
	public Texture2D[] wUpgrade3;
	
	public Texture2D[] carrotsGen;
	public Texture2D[] cUpgrade1;
	public Texture2D[] cUpgrade2;
	public Texture2D[] cUpgrade3;
	
	public Texture2D[] slotsGen;
	public Texture2D[] sUpgrade1;
	public Texture2D[] sUpgrade2;
	public Texture2D[] sUpgrade3;

	public Texture2D[] coinsGen;
	public Texture2D[] coUpgrade1;
	public Texture2D[] coUpgrade2;
	public Texture2D[] coUpgrade3;

	/// <summary>
	/// Row one shows entry index, row two entry index+1.
	/// </summary>
	public GameObject generalItem1;
	public GameObject generalItem2;

	public GameObject upgrade1Item1;
	public GameObject upgrade1Item2;
	public GameObject upgrade1Item3;
	
	public GameObject upgrade2Item1;
	public GameObject upgrade2Item2;
	public GameObject upgrade2Item3;

	/// <summary>
	/// Tab frames; UpdateFlanges raises element a for tab number a.
	/// </summary>
	public GameObject[] marcos;

	//Costumer Position
	public GameObject[] glass;

	//Gui elements
	public TextMesh userC;
	public TextMesh userB;
	public TextMesh costC;
	public TextMesh costB;
	
	public GameObject upArrow;
	public GameObject downArrow;
	public TextMesh userCoins;

	public GUITexture buyCoins;
	public GUITexture buyBills;

	/// <summary>
	/// Repaint knows only "weapons", "carrots", "coins" and "slots"; any other name leaves textures
	/// and fr as they were.
	/// </summary>
	[HideInInspector]
	public string frame="weapons";
	/// <summary>
	/// First entry shown; SetFrame resets it to 0 and UpIndex keeps it at most Length-2 of the
	/// current general array.
	/// </summary>
	[HideInInspector]
	public int index;

	/// <summary>
	/// General array last given to SetTextures; UpIndex takes its paging limit from it.
	/// </summary>
	private Texture2D[] currentItem;
	
	private Texture2D[] currentUpgrade1;
	private Texture2D[] currentUpgrade2;
	private Texture2D[] currentUpgrade3;

	private storeicon si;
	private int myCoins;
	private int myBills;
	/// <summary>
	/// Tab number 0 to 3 set by Repaint, passed to storeicon and checked by EnableButtonBuy.
	/// </summary>
	private int fr;
	/// <summary>
	/// Set in the first Update so Repaint runs there only once.
	/// </summary>
	private bool startRepaint;


	// Use this for initialization
	void Start () {
		// PlayerPrefs.GetInt gives 0 when the key is absent.
		myCoins=PlayerPrefs.GetInt("coins");
		userCoins.text="$ "+myCoins.ToString();
		SetTextures(weaponsGen,wUpgrade1,wUpgrade2,wUpgrade3);
		si=GameObject.Find("CAMERA STORE").GetComponent<storeicon>();
		StarPos();
	}
	
	// Update is called once per frame
	void Update () {
		// Read again every frame so a balance changed elsewhere shows at once.
		myCoins=PlayerPrefs.GetInt("coins");
		userCoins.text="$ "+myCoins.ToString();
		if(!startRepaint)
		{
			// Deferred to the first Update, which Unity runs after Start of the objects loaded
			// with the scene, so si is already set here.
			Repaint();
			startRepaint=true;
		}
	}

	public void Repaint()
	{
		if(frame=="weapons")
		{
			SetTextures(weaponsGen,wUpgrade1,wUpgrade2, wUpgrade3);
			UpdateFlanges(0);
			fr=0;
		}
		else if(frame=="carrots")
		{
			SetTextures(carrotsGen,cUpgrade1,cUpgrade2, cUpgrade3);
			UpdateFlanges(1);
			fr=1;
		}
		else if(frame=="coins")
		{
			SetTextures(coinsGen,coUpgrade1,coUpgrade2, coUpgrade3);
			UpdateFlanges(2);

			fr=2;
		}
		else if(frame=="slots")
		{
			SetTextures(slotsGen,sUpgrade1,sUpgrade2, sUpgrade3);
			UpdateFlanges(3);
			fr=3;
		}
		// Each row asks storeicon about its three cases with third arguments 1, 2 and 4, row one
		// at index and row two at index+1. Row two is asked even when the tab has one item.
		bool up1= si.ExitsUpgrade(fr,index,1);
		bool up2=si.ExitsUpgrade(fr,index,2);
		bool up3=si.ExitsUpgrade(fr,index,4);	

		bool up4= si.ExitsUpgrade(fr,index+1,1);
		bool up5=si.ExitsUpgrade(fr,index+1,2);
		bool up6=si.ExitsUpgrade(fr,index+1,4);	

		SendGlassInfo(up1,up2,up3,up4,up5,up6);
		// After every repaint the buy buttons stay disabled until EnableButtonBuy is called.
		SetDisableButton();
		

	}

	/// <summary>
	/// The flags go in row order: up1 to up3 to row one's cases, up4 to up6 to row two's.
	/// </summary>
	private void SendGlassInfo(bool up1, bool up2, bool up3, bool up4, bool up5, bool up6 )
	{
		upgrade1Item1.GetComponent<StoreButton>().RestoreGlass(up1);
		upgrade1Item2.GetComponent<StoreButton>().RestoreGlass(up2);
		upgrade1Item3.GetComponent<StoreButton>().RestoreGlass(up3);
		
		upgrade2Item1.GetComponent<StoreButton>().RestoreGlass(up4);
		upgrade2Item2.GetComponent<StoreButton>().RestoreGlass(up5);
		upgrade2Item3.GetComponent<StoreButton>().RestoreGlass(up6);
	}

	/// <summary>
	/// Does nothing when index is past the end of general, though currentItem is still switched.
	/// With 5 entries and index 3, row one gets entry 3 and row two entry 4.
	/// </summary>
	private void SetTextures(Texture2D[] general, Texture2D[] upgrade1, Texture2D[] upgrade2, Texture2D[] upgrade3)
	{
		currentItem=general;
		if(index<=general.Length-1)
		{
			generalItem1.renderer.material.mainTexture=general[index];
			
			upgrade1Item1.renderer.material.mainTexture=upgrade1[index];
			upgrade1Item2.renderer.material.mainTexture=upgrade2[index];
			upgrade1Item3.renderer.material.mainTexture=upgrade3[index];
			
			Debug.Log("Gen "+general[index].name+" U1 "+upgrade1[index]+" U2 "+upgrade2[index]+" U3 "+upgrade3[index]);
			if(general.Length>1)
			{			
				// index+1 stays in range because UpIndex stops at Length-2 and SetFrame restarts
				// at 0.
				generalItem2.renderer.material.mainTexture=general[index+1];
				
				upgrade2Item1.renderer.material.mainTexture=upgrade1[index+1];
				upgrade2Item2.renderer.material.mainTexture=upgrade2[index+1];
				upgrade2Item3.renderer.material.mainTexture=upgrade3[index+1];
			}
			// A one-item tab has no row two: its cases would keep the previous tab's items and sell them.
			foreach(GameObject row2 in new GameObject[]{generalItem2,upgrade2Item1,upgrade2Item2,upgrade2Item3})
				row2.SetActive(general.Length>1);
		}
	}

	//Up index
	public void UpIndex()
	{
		// The limit comes from the frame shown. With 5 entries, index runs
		// 0..3 and the last page shows entries 3 and 4.
		if(index<currentItem.Length-2)
		{
			Debug.Log("Up "+index);
			index++;
			Repaint();
		}
	}
	//Down index
	public void DownIndex()
	{
		// Stops at 0, the first page.
		if(index>0)
		{
			Debug.Log("Down "+index);
			index--;
			Repaint();
		}
	}

	/// <summary>
	/// Index goes back to 0 because the old value may be past the end of the new tab's arrays.
	/// </summary>
	public void SetFrame(string frameName)
	{
		frame=frameName;
		index=0;
		Repaint();
	}

	//Update flanges
	private void UpdateFlanges(int a)
	{
		if(a==2)
		{
			GameObject.Find("MonedasBuy").guiTexture.enabled=false;
			buyBills.enabled=false;
		}
		else
		{
			GameObject.Find("MonedasBuy").guiTexture.enabled=true;
			buyBills.enabled=true;
		}

		for(int i=0;i<marcos.Length; i++)
		{
			// Only z changes: the selected tab gets 0.4 and the rest 0.3 or 0.29.
			Vector3 v3=new Vector3(marcos[i].transform.position.x,marcos[i].transform.position.y,marcos[i].transform.position.z);
			if(i==a)
			{
				v3.z=.4f;
			}
			else
			{
				if(marcos[i].name=="PestañaRojo")
				{
					v3.z=.29f;
				}
				else
				{
					v3.z=.3f;
				}
			}
			marcos[i].transform.position=v3;
		}
	}



	/// <summary>
	/// Each button is enabled when its balance covers its price. With 50 coins and priceC 80 the
	/// coin button gets SetDisable, then SetEnable anyway if fr is 2.
	/// </summary>
	public void EnableButtonBuy(float priceC,float priceB)
	{
		if(myCoins>=priceC)
		{	
			buyCoins.SendMessage("SetEnable");
		}
		else
		{
			buyCoins.SendMessage("SetDisable");
		}
		if(myBills>=priceB)
		{
			buyBills.SendMessage("SetEnable");
		}
		else
		{
			buyBills.SendMessage("SetDisable");
		}
		Debug.Log("Activar botones "+fr);
		if(fr==2)
		{
			buyCoins.SendMessage("SetEnable");
		}
	}

	public void SetDisableButton()
	{
		buyCoins.SendMessage("SetDisable");
		buyBills.SendMessage("SetDisable");
	}



	#region Star Position
	/// <summary>
	/// Only a 2048x1536 screen gets this layout; other sizes keep the scene's positions and scales.
	/// </summary>
	public void StarPos()
	{
		Debug.Log("Res "+Screen.width+" X "+Screen.height);
		//2048X1536 
		if(Screen.width==2048 && Screen.height==1536)
		{
			//Costumer Positions
			glass[0].transform.localPosition=new Vector3(6.82f,0,0);
			glass[0].transform.localScale=new Vector3(.82f,1,1);
			glass[1].transform.localPosition=new Vector3(11.6f,0,0);
			glass[1].transform.localScale=new Vector3(.82f,1,1);
			glass[2].transform.localPosition=new Vector3(16.41f,0,0);
			glass[2].transform.localScale=new Vector3(.82f,1,1);

			glass[3].transform.localPosition=new Vector3(6.82f,.24f,0);
			glass[3].transform.localScale=new Vector3(.82f,1,1);
			glass[4].transform.localPosition=new Vector3(11.6f,.48f,0);
			glass[4].transform.localScale=new Vector3(.82f,1,1);
			glass[5].transform.localPosition=new Vector3(16.51f,.48f,0);
			glass[5].transform.localScale=new Vector3(.82f,1,1);

			//Items Positions
			generalItem1.transform.localPosition=new Vector3(-2.6f,1.49f,-0.5954457f);
			// Each call divides the current scale by 1.5, so a second call would shrink the items
			// again; Start calls it once.
			generalItem1.transform.localScale=new Vector3(generalItem1.transform.localScale.x/1.5f,generalItem1.transform.localScale.y/1.5f,generalItem1.transform.localScale.z/1.5f);
			generalItem2.transform.localPosition=new Vector3(-2.6f,.61f,-0.5954457f);
			generalItem2.transform.localScale=new Vector3(generalItem2.transform.localScale.x/1.5f,generalItem2.transform.localScale.y/1.5f,generalItem2.transform.localScale.z/1.5f);

			//Upgrade 1
			upgrade1Item1.transform.localPosition=new Vector3(-.72f,1.47f,-0.5954457f);
			upgrade1Item1.transform.localScale=new Vector3(upgrade1Item1.transform.localScale.x/1.5f,upgrade1Item1.transform.localScale.y/1.5f,upgrade1Item1.transform.localScale.z/1.5f);
			upgrade1Item2.transform.localPosition=new Vector3(.77f,1.47f,-0.5954457f);
			upgrade1Item2.transform.localScale=new Vector3(upgrade1Item2.transform.localScale.x/1.5f,upgrade1Item2.transform.localScale.y/1.5f,upgrade1Item2.transform.localScale.z/1.5f);
			upgrade1Item3.transform.localPosition=new Vector3(2.3f,1.47f,-0.5954457f);
			upgrade1Item3.transform.localScale=new Vector3(upgrade1Item3.transform.localScale.x/1.5f,upgrade1Item3.transform.localScale.y/1.5f,upgrade1Item3.transform.localScale.z/1.5f);

			//Upgrade 2
			upgrade2Item1.transform.localPosition=new Vector3(-.69f,.7f,-0.5954457f);
			upgrade2Item1.transform.localScale=new Vector3(upgrade2Item1.transform.localScale.x/1.5f,upgrade2Item1.transform.localScale.y/1.5f,upgrade2Item1.transform.localScale.z/1.5f);
			upgrade2Item2.transform.localPosition=new Vector3(.77f,.7f,-0.5954457f);
			upgrade2Item2.transform.localScale=new Vector3(upgrade2Item2.transform.localScale.x/1.5f,upgrade2Item2.transform.localScale.y/1.5f,upgrade2Item2.transform.localScale.z/1.5f);
			upgrade2Item3.transform.localPosition=new Vector3(2.3f,.7f,-0.5954457f);
			upgrade2Item3.transform.localScale=new Vector3(upgrade2Item3.transform.localScale.x/1.5f,upgrade2Item3.transform.localScale.y/1.5f,upgrade2Item3.transform.localScale.z/1.5f);
			
			//Moneda GUi
			userC.transform.localPosition=new Vector3(-6.92f,5.56f,0);
			userB.transform.localPosition=new Vector3(-6.92f,4.44f,0);
			
			//Cost Upgrades
			costC.transform.localPosition=new Vector3(-6.61f,-3.53f,0);
			costB.transform.localPosition=new Vector3(-5.13f,-3.53f,0);
			
			upArrow.transform.localPosition=new Vector3(-3.99f,2.9f,-1.201128f);
			downArrow.transform.localPosition=new Vector3(-3.99f,-2.42f,-1.201128f);
		}
	}
	#endregion

}
