/*
 * Runs one store category's carousel. pos indexes parallel texture arrays, Ini shows the item at
 * pos with its three upgrade slots, and OrderR and OrderL wrap pos around and redraw. Scene
 * objects are found by name, so "CAMERA STORE", "item", "itemName", "comprar" and "upgrade1" to
 * "upgrade3" must exist. Once must run before Ini, because Ini reads a, b and c.
 */
using UnityEngine;

public class ManagerIDObjects : MonoBehaviour {
	public int idObject;
	public Texture2D[] images, textos;
	public Texture2D[] _0upImg, _0upDes;
	public int[] _0upMoney;
	public Texture2D[] _1upImg, _1upDes;
	public int[] _1upMoney;
	public Texture2D[] _2upImg, _2upDes;
	public int[] _2upMoney;
	private GameObject item, itemName, a, b, c, compra;
	public Texture2D normalUpg, overUpg, vendido;
	
	[HideInInspector] public int pos;
	private bool once;
	private storeicon si;
	
	void Start () {
		si = GameObject.Find("CAMERA STORE").GetComponent<storeicon>();
		item = GameObject.Find("item");
		itemName = GameObject.Find("itemName");
		compra = GameObject.Find("comprar");
		pos = 0;	
	}

	void Update () {
		
	}
	
	/// <summary>
	/// Fills a, b and c with the three upgrade objects and gives each one the normal, over and sold
	/// textures.
	/// </summary>
	public void Once(){
		for(int i=1; i<=3; i++){
			string it = i.ToString();
			
			if(i == 1) a = GameObject.Find("upgrade" + it);
			else if(i == 2) b = GameObject.Find("upgrade" + it);
			else if(i == 3) c = GameObject.Find("upgrade" + it);
			
			GameObject upgrade = GameObject.Find("upgrade" + it);
			
			upgrade.GetComponent<GUITexture>().texture = normalUpg;
			upgrade.GetComponent<Upgrade>().normal = normalUpg;
			upgrade.GetComponent<Upgrade>().over = overUpg;
			upgrade.GetComponent<Upgrade>().vendido = vendido;
		}
	}
	
	public void Ini(){
		// Repeats the Start lookups so Ini works even if it is called before Start; pos is reset
		// only on that first call.
		if(!once){
			si = GameObject.Find("CAMERA STORE").GetComponent<storeicon>();
			item = GameObject.Find("item");
			itemName = GameObject.Find("itemName");
			compra = GameObject.Find("comprar");
			pos = 0;	
			once = true;
		}
		
		item.GetComponent<GUITexture>().texture = images[pos];
		itemName.GetComponent<GUITexture>().texture = textos[pos];
		
		bool isChild = false;
		// Each child of a slot shows the upgrade image for pos, unless storeicon reports that
		// upgrade as bought, in which case it shows vendido.
		foreach (Transform child in a.transform) {
			isChild = si.ExitsUpgrade(idObject, pos, 1);
			if(!isChild) child.GetComponent<GUITexture>().texture = _0upImg[pos];
			else child.GetComponent<GUITexture>().texture = vendido;
		}
		
		foreach (Transform child in b.transform) {
			isChild = si.ExitsUpgrade(idObject, pos, 2);
			if(!isChild) child.GetComponent<GUITexture>().texture = _1upImg[pos];
			else child.GetComponent<GUITexture>().texture = vendido;
		}
		
		foreach (Transform child in c.transform) {
			// The third slot passes 4, not 3, to ExitsUpgrade.
			isChild = si.ExitsUpgrade(idObject, pos, 4);
			if(!isChild) child.GetComponent<GUITexture>().texture = _2upImg[pos];
			else child.GetComponent<GUITexture>().texture = vendido;
		}
		
		a.GetComponent<Upgrade>().Activate(gameObject, pos);
		b.GetComponent<Upgrade>().Activate(gameObject, pos);
		c.GetComponent<Upgrade>().Activate(gameObject, pos);
	}
	
	public void OrderR(){
		si.CancelSelection();
		compra.SendMessage("SetDisable", SendMessageOptions.DontRequireReceiver);
		// With 3 images, pos steps 0, 1, 2 and then back to 0. Empty arrays leave pos and the
		// display unchanged.
		int id = images.Length;
		if(id > 0){
		
			if(((id -1) > pos)){
				pos++;
			}else{
				pos = 0;
			}
		
			
			Ini();
		}
	}
	
	public void OrderL(){
		si.CancelSelection();
		compra.SendMessage("SetDisable", SendMessageOptions.DontRequireReceiver);
		int id = images.Length;
		if(id > 0){
			// From pos 0 with 3 images, this jumps to 2.
			if(pos != 0 && pos > 0){ 
				pos--;
			}
			else if(pos==0){
				pos = (id-1);
			}
			
			Ini();
		}
	}
}
