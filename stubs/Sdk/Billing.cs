// Stand-in for the in-app billing SDKs: the store answers unpaid; only a test's own call can make the next purchase succeed.
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string id);
    void PurchaseFailed(string id);
    void PurchaseCanceled(string id);
}

public class GSSInAppPurchases : MonoBehaviour
{
    public class Product
    {
        public string ID;
    }

    public Product[] SKUS = new Product[0];

    public static void PurchaseItem(string id, MonoBehaviour caller) => InAppStore.Purchase(id, caller);
}

public static class PELDERIXInAppPurchases
{
    public static void PurchaseItem(string id, MonoBehaviour caller) => InAppStore.Purchase(id, caller);
}

internal static class InAppStore
{
    static bool nextPaid;

    /// <summary>For the tests only: the next purchase is paid.</summary>
    internal static void PayNextPurchase() => nextPaid = true;

    internal static void Purchase(string id, MonoBehaviour caller)
    {
        bool paid = nextPaid;
        nextPaid = false;
        Debug.Log($"[store] purchase {id}: {(paid ? "paid" : "not paid")}");
        caller.SendMessage(paid ? "PurchaseSuccessful" : "PurchaseFailed", id);
    }
}
