// Stand-in for the SIS billing plug-in: a plain stand-in that answers unpaid. A purchase always
// fails, purchaseSucceededEvent is never raised by it, and nothing is ever purchased.
using System;

namespace SIS
{
    public static class IAPManager
    {
        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;

        public static void PurchaseProduct(string productId)
        {
            Console.WriteLine("billing: purchase " + productId + " refused");
            purchaseFailedEvent?.Invoke("billing unavailable");
        }
    }

    public static class DBManager
    {
        public static bool isPurchased(string productId) => false;
    }
}
