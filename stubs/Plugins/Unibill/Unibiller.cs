// Plain stand-in of the Unibill billing service (not the service itself), written from what UnibillNiceStore calls.
// Initialise reads the purchasable inventory that ships as Resources/unibillInventory.json.txt (the resource
// "unibillInventory.json": {"purchasableItems": [{"id": ..., "name": ...}, ...]}) and reports ready. Nothing can
// be paid here: every initiatePurchase answers unpaid through onPurchaseFailed, and GetPurchaseCount stays 0.
// Only a test's own call, ApproveNextPurchaseForTest(), makes the next purchase of a known item complete.
// Engine.Reset forgets the inventory, the handlers of the events it raises and the counts.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class PurchasableItem { public string Id; public string name; }
public class PurchaseEvent { public PurchasableItem PurchasedItem; public string Receipt; }
public enum UnibillState { SUCCESS, CRITICAL_ERROR }

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem, int> onDownloadProgressedEvent;
	public static event Action<PurchasableItem, string> onDownloadFailedEvent;

	static PurchasableItem[] items;
	static readonly Dictionary<string, int> counts = new Dictionary<string, int>();
	static bool approveNext;

	static Unibiller() { Engine.Resetting += Forget; }

	static void Forget()
	{
		onBillerReady = null; onPurchaseFailed = null; onPurchaseCompleteEvent = null;
		items = null; counts.Clear(); approveNext = false;
	}

	/// <summary>The inventory read by Initialise (empty before it).</summary>
	public static PurchasableItem[] AllPurchasableItems => items ?? new PurchasableItem[0];

	public static void Initialise()
	{
		items = null;
		var asset = Resources.Load("unibillInventory.json") as TextAsset;
		if (asset != null)
		{
			try
			{
				var list = new List<PurchasableItem>();
				using (JsonDocument doc = JsonDocument.Parse(asset.text))
					foreach (JsonElement e in doc.RootElement.GetProperty("purchasableItems").EnumerateArray())
						list.Add(new PurchasableItem { Id = e.GetProperty("id").GetString(), name = e.GetProperty("name").GetString() });
				items = list.ToArray();
			}
			catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
			{
				Debug.LogError("Unibill: the inventory cannot be read: " + e.Message);
			}
		}
		else Debug.LogError("Unibill: no inventory in Resources (unibillInventory.json)");
		onBillerReady?.Invoke(items != null ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR);
	}

	/// <summary>How many times the item was bought: only purchases a test approved count.</summary>
	public static int GetPurchaseCount(PurchasableItem item) =>
		item != null && item.Id != null && counts.TryGetValue(item.Id, out int n) ? n : 0;

	/// <summary>Answers at once: unpaid (onPurchaseFailed), unless a test approved this purchase.</summary>
	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		PurchasableItem item = items != null ? Array.Find(items, i => i.Id == purchasableId) : null;
		if (item == null)
		{
			Debug.LogError("Unibill: unknown purchasable item '" + purchasableId + "'");
			onPurchaseFailed?.Invoke(new PurchasableItem { Id = purchasableId, name = purchasableId });
			return;
		}
		if (approveNext)
		{
			approveNext = false;
			counts[item.Id] = GetPurchaseCount(item) + 1;
			onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = item, Receipt = "test receipt " + item.Id });
			return;
		}
		Debug.Log("Unibill: no billing here, purchase of '" + item.Id + "' unpaid");
		onPurchaseFailed?.Invoke(item);
	}

	/// <summary>For tests only: the next purchase of a known item completes (once).</summary>
	public static void ApproveNextPurchaseForTest() { approveNext = true; }
}
