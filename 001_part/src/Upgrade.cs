/*
 * Runs one store upgrade slot. After Activate supplies the item group and position, a click looks
 * up this upgrade's description image and price in the group's ManagerIDObjects arrays, picked by
 * upgradeId. If ExitsUpgrade returns true, the slot resets and the buy object is disabled;
 * otherwise the upgrade is registered with the storeicon camera script. While the slot is
 * selected, OnGUI draws the price text. Deseleccionar and Vendido clear the selection, and Vendido
 * also gives every child the sold texture.
 */
using UnityEngine;

public class Upgrade : ImgStore {
	
	[HideInInspector]
	public  Texture2D normal, over,vendido;
	GameObject des;
	int id;
	GameObject activeGroup;
	GameObject comprar;
	int pos;
	int price;
	public int upgradeId;
	storeicon si;
	bool isActive;
	string a;
	void Start ()
	{
		des = GameObject.Find("description");
		si = GameObject.Find("CAMERA STORE").GetComponent<storeicon>();
		comprar = GameObject.Find("comprar");
	}
	
	void Update () {
	
	}

	void OnMouseDown()
	{
		// Activate must run before any click, because activeGroup and pos are read here.
		id = activeGroup.GetComponent<ManagerIDObjects>().idObject;
		si.CancelSelection();
		foreach(Transform child in transform)
		{	if((child.GetComponent<GUITexture>().texture)!=null)
			{
				// Only ids 1, 2 and 4 load a price. Any other id keeps the previous price and
				// text.
				if( upgradeId == 1){
					des.GetComponent<GUITexture>().texture = activeGroup.GetComponent<ManagerIDObjects>()._0upDes[pos];
					a =activeGroup.GetComponent<ManagerIDObjects>()._0upMoney[pos].ToString();
					price =activeGroup.GetComponent<ManagerIDObjects>()._0upMoney[pos];
				}
				else if(upgradeId == 2){
					des.GetComponent<GUITexture>().texture = activeGroup.GetComponent<ManagerIDObjects>()._1upDes[pos];
					a =activeGroup.GetComponent<ManagerIDObjects>()._1upMoney[pos].ToString();
					price =activeGroup.GetComponent<ManagerIDObjects>()._1upMoney[pos];
				}
				else if(upgradeId == 4){
					des.GetComponent<GUITexture>().texture = activeGroup.GetComponent<ManagerIDObjects>()._2upDes[pos];
					a =activeGroup.GetComponent<ManagerIDObjects>()._2upMoney[pos].ToString();
					price =activeGroup.GetComponent<ManagerIDObjects>()._2upMoney[pos];
				}
				bool result = si.ExitsUpgrade(id,pos,upgradeId);

				if(result)
				{
					guiTexture.texture = normal;

					comprar.SendMessage("SetDisable",SendMessageOptions.DontRequireReceiver);

				}
				else
				{
					si.SetItemStore(id,pos,upgradeId,price);
					guiTexture.texture = over;
					guiTexture.tag = "upgradeClick";
					
					isActive = true;
				}
			}
			else
			{
				guiTexture.texture=normal;

				comprar.SendMessage("SetDisable",SendMessageOptions.DontRequireReceiver);
			}

		}

	}

	void OnGUI()
	{
		// The font scales with screen width, so 1000 pixels gives size 35, and the label starts at
		// 83% of the width.
		float fontSize=  Screen.width*0.035f;
		GUI.skin.label.fontSize = (int)fontSize;

		GUI.contentColor = Color.black;
		if(isActive)
		{
			GUI.Label(new Rect((Screen.width - Screen.width*0.17f)*1,Screen.height*0.61f,Screen.width*0.5f,Screen.height*0.5f),a);
		}
	}



	public void Activate(GameObject _group, int _pos)
	{
		activeGroup = _group;
		pos = _pos;

	}

	public void Deseleccionar()
	{
		
		comprar.SendMessage("SetDisable",SendMessageOptions.DontRequireReceiver);
		isActive = false;
		guiTexture.texture = normal;
		des.GetComponent<GUITexture>().texture = null;
	}

	public void Vendido()
	{
		
		comprar.SendMessage("SetDisable",SendMessageOptions.DontRequireReceiver);
		isActive = false;
		guiTexture.texture = normal;

		foreach(Transform child in transform)
		{	

						child.GetComponent<GUITexture>().texture = vendido;
		}

	}
			
}
