// Stand-ins for the outside packages the game uses: the standard assets' camera follow, the RCC
// car camera, the ads plug-in (ConsoliGSSUtills) and the billing plug-in (GSSInAppPurchases).
// The store cannot be reached here: a purchase always fails.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour { }
}

public class RCC_Camera : MonoBehaviour
{
    public Transform _playerCar;
}

public static class ConsoliGSSUtills
{
    public static void showAd(int placement) => Debug.Log("Ad " + placement);
    public static void showBanner() => Debug.Log("Banner shown");
    public static void hideBanner() => Debug.Log("Banner hidden");
    public static void removeAds()
    {
        PlayerPrefs.SetInt("AdsRemoved", 1);
        PlayerPrefs.Save();
    }
    public static bool areAdsRemoved() => PlayerPrefs.GetInt("AdsRemoved") == 1;
}

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string sku);
    void PurchaseFailed(string sku);
}

public class GSSInAppPurchases : MonoBehaviour
{
    public static GSSInAppPurchases instance;
    public Sku[] SKUS;

    public class Sku { public string ID; }

    void Awake()
    {
        instance = this;
    }

    /// <summary>The store cannot be reached, so every purchase is answered as failed.</summary>
    public static void PurchaseItem(string sku, IGSSInAppPurchases listener)
    {
        Debug.Log("Purchase of " + sku + " failed: the store cannot be reached");
        listener.PurchaseFailed(sku);
    }
}
