/*
 * A store item button that maps the StoreManager's current tab and index to frame, item and
 * upgrade keys, then has DescriptionManager show that item's description and price. A click clears
 * the Shopping total, repaints the store and fills the coin and bill labels. It then asks
 * storeicon whether the upgrade is owned, and if not it enables buying and cracks the glass
 * sprite. Start caches the CAMERA STORE components that clicks rely on.
 */
using UnityEngine;

public class StoreButton : MonoBehaviour {

    private SaveStoreUpgrade ssu;
    private Shopping shop;
    private storeicon si;
    private int id;
    private int item;
    private Vector2 price;

	public GameObject glass;

    public GameObject manager;

	public int animNormal;
    public int animFrag;
	public int animBrok;

    public bool up;
    public int upgradeId;
    public DescriptionManager dm;
    public TextMesh texMonedas;
    public TextMesh texBilletes;

    void Start()
    {
        GameObject go = GameObject.Find("CAMERA STORE");
        ssu = go.GetComponent<SaveStoreUpgrade>();
		shop = go.GetComponent<Shopping>();
        si = go.GetComponent<storeicon>();
    }

	public void RestoreGlass(bool state)
	{
		if (state)
			glass.GetComponent<tk2dSprite>().SetSprite(animBrok);
		else
			glass.GetComponent<tk2dSprite>().SetSprite(animNormal);
		texBilletes.text = "$ 0";
		texMonedas.text = "$ 0";
	}

    void OnMouseDown()
    {
		shop.total = 0;
		manager.GetComponent<StoreManager>().Repaint();
        AnalizeFrame();
        AnalizeItem();
        dm.SetDescription(id, item, upgradeId);

        price = dm.GetPrice(id, item, upgradeId);
        // Frame 2 is coins, shown as a USD price and left out of shop.total, which stays zero;
        // other frames put the coin price, truncated to int, into the total.
        if(id == 2)
        {
            texMonedas.text = "$" + price.x.ToString() + "USD";
        }
        else
        {
            texMonedas.text = "$ " + price.x.ToString();
            shop.total = (int)price.x;
        }
        texBilletes.text = "$ " + price.y.ToString();

        bool did = si.ExitsUpgrade(id, item, upgradeId);
        if (!did)
        {
            manager.GetComponent<StoreManager>().EnableButtonBuy(price.x, price.y);
            glass.GetComponent<tk2dSprite>().SetSprite(animFrag);
        }
        else
        {
            manager.GetComponent<StoreManager>().SetDisableButton();
            Debug.Log("Ya tiene el objeto");
        }

        Debug.Log("Frame " + id + " Object " + item + " Upgrade " + upgradeId + " PriceCoins " + price.x + " PriceBills " + price.y + " Existe " + did);
    }

    /// <summary>
    /// Unlike a click, Buy does not check ownership or touch shop.total or the labels; it only
    /// updates the keys, glass sprite and description.
    /// </summary>
    public void Buy()
    {
        AnalizeFrame();
        AnalizeItem();
		glass.GetComponent<tk2dSprite>().SetSprite(animFrag);
        dm.SetDescription(id, item, upgradeId);

        price = dm.GetPrice(id, item, upgradeId);
        Debug.Log("Frame " + id + " Object " + item + " Upgrade " + upgradeId + " PriceCoins " + price.x + " PriceBills " + price.y);
    }

    public void AnalizeItem()
    {
        int index = manager.GetComponent<StoreManager>().index;
        if (up)
        {
            item = index;
        }
        else
        {
            // Example: with StoreManager index 4, the up button maps to item 4 and the other
            // button to item 5.
            item = index + 1;
        }

        Debug.Log("Item " + item);
    }

    /// <summary>
    /// An unrecognised frame string leaves id at its previous value, which is 0 on first use.
    /// </summary>
    public void AnalizeFrame()
    {
        string frame = manager.GetComponent<StoreManager>().frame;
        if (frame == "weapons")
        {
            id = 0;
        }
        else if (frame == "carrots")
        {
            id = 1;
        }
         else if (frame == "slots")
        {
            id = 3;
        }
        else if (frame == "coins")
        {
            id = 2;
        }
    }
}
