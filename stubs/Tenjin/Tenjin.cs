// Stand-in for the Tenjin Unity SDK (install attribution): connect, custom events, purchases.
using System.Collections.Generic;
using UnityEngine;

public static class Tenjin
{
    static readonly Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Hook() { Host.Reset += () => _instances.Clear(); }

    public static BaseTenjin getInstance(string apiKey)
    {
        apiKey ??= "";
        if (!_instances.TryGetValue(apiKey, out var t)) _instances[apiKey] = t = new BaseTenjin();
        return t;
    }
}

public class BaseTenjin
{
    public void Connect() { Host.Print("[Tenjin] Connect"); }
    public void SendEvent(string eventName) { Host.Print("[Tenjin] SendEvent " + eventName); }
    public void SendEvent(string eventName, string eventValue) { Host.Print("[Tenjin] SendEvent " + eventName + " " + eventValue); }

    /// <summary>
    /// Prints only the product, quantity, price and currency; transactionId, receipt and signature
    /// are ignored, while the real SDK sends them on for validation.
    /// </summary>
    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)
    {
        Host.Print("[Tenjin] Transaction " + productId + " " + quantity + " x " + unitPrice.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currencyCode);
    }
}
