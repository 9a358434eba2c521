// PLACEHOLDER: Unibill surface.
// initiatePurchase, whose outcome comes back through the events.
using System;
public class PurchasableItem { public string Id; public string name; }          // read only (string concat / Debug.Log)
public class PurchaseEvent { public PurchasableItem PurchasedItem; public string Receipt; } // read only
public enum UnibillState { }                                                     // only printed ("onBillerReady:" + state); no value referenced
public static class Unibiller {
  public static event Action<UnibillState> onBillerReady;
  public static event Action<bool> onTransactionsRestored;
  public static event Action<PurchasableItem> onPurchaseCancelled;
  public static event Action<PurchasableItem> onPurchaseFailed;
  public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
  public static event Action<PurchasableItem, int> onDownloadProgressedEvent;     // subscribed with an explicitly typed lambda (PurchasableItem item, int progress)
  public static event Action<PurchasableItem, string> onDownloadFailedEvent;      // lambda (PurchasableItem arg1, string arg2)
  public static void Initialise() {}
  public static int GetPurchaseCount(PurchasableItem item) => 0;                  // only formatted into a string ({1}); any return type works
  public static void initiatePurchase(string purchasableId, string developerPayload) {} // called with (id, string.Empty)
}
