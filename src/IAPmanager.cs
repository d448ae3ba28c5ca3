using UnityEngine;

/// <summary>
/// In-app purchases: the gem shop's products.
/// </summary>
public class IAPmanager : MonoBehaviour
{
    public static IAPmanager Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void InitializeIAPmanager() { }

    public void RestorePurchases() { }

    public void BuyNoAd() { }

    public void BuyStarterPack() { }

    public void Buy75Gems() { }

    public void Buy150Gems() { }

    public void Buy800Gems() { }

    public void Buy3500Gems() { }
}
