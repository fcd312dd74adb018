// Stand-in for EasySDK, the payment and sharing SDK. A billing stand-in: it answers unpaid and grants nothing.
// Only a test's own call sets paid; then the pay code goes to the receiver object as a message, the way
// such an SDK answers a Unity game. The player never sets it.
using UnityEngine;

public class EasySDK
{
    public static bool paid;

    public static void CallPurchases(string payCode)
    {
        if (!paid)
        {
            Debug.Log("EasySDK: " + payCode + " not paid");
            return;
        }
        GameObject.Find("PurchaseReceiver").SendMessage("OnPurchaseSuccess", payCode);
    }

    public static void CallShare(string text)
    {
        Debug.Log("EasySDK share: " + text);
    }
}
