// Stands in for the maker's in-app billing plug-in: logs the request and never completes a purchase.
using UnityEngine;

public static class ZenvirixInAppBinding
{
    public static void sendMessage(string message)
    {
        Debug.Log("ZenvirixInAppBinding: sendMessage " + message);
    }
}
