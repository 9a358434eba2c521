/*
 * Sets up in-app purchases through Unibill: Start checks for the inventory resource, subscribes
 * logging handlers to Unibiller's events and initialises it. BuyObject starts a purchase whose
 * outcome reaches onPurchased, onCancelled or onFailed.
 */
using UnityEngine;


/// <summary>
/// Nice looking store with buttons -- requires image to look nice.
/// </summary>
public class UnibillNiceStore : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Without the inventory resource the object is deactivated and Start returns before
		// subscribing, so Initialise is never called.
		if (Resources.Load ("unibillInventory.json") == null)
		{
			Debug.LogError ("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive (false);
			return;
		}
		// Handlers are attached before Initialise so events raised during it are not missed.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onDownloadProgressedEvent += (PurchasableItem item, int progress) => Debug.Log (item.name + " " + progress);
		Unibiller.onDownloadFailedEvent += (PurchasableItem arg1, string arg2) => Debug.LogError(arg2);
		
		Unibiller.Initialise ();
	}
	
	private void onBillerReady (UnibillState state)
	{
		Debug.Log ("onBillerReady:" + state);
	}
	
	private void onTransactionsRestored (bool success)
	{
		Debug.Log ("Transactions restored.");
	}
	
	private void onPurchased (PurchaseEvent e)
	{
		Debug.Log ("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log ("Receipt: " + e.Receipt);
		// The count comes from Unibiller, not from this class.
		Debug.Log (string.Format ("{0} has now been purchased {1} times.",e.PurchasedItem.name, Unibiller.GetPurchaseCount (e.PurchasedItem)));
	}
	
	private void onCancelled (PurchasableItem item)
	{
		Debug.Log ("Purchase cancelled: " + item.Id);
	}
	
	private void onFailed (PurchasableItem item)
	{
		Debug.Log ("Purchase failed: " + item.Id );
	}


	public void BuyObject(string id)
	{
		Debug.Log("Vamos a comprar "+id);
		Unibiller.initiatePurchase(id, string.Empty);
	}
}
