// Stand-in for Unity IAP (not the real package).
namespace UnityEngine.Purchasing
{
    internal static class PurchasingStandIn { }
}
