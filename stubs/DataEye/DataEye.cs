// Stand-in for the DataEye analytics SDK: logs what it is given.
using UnityEngine;

/// <summary>
/// Each call here only writes a log line, unlike the DataEye SDK, which reports to its service.
/// </summary>
public class DCAgent
{
    static readonly DCAgent instance = new DCAgent();

    public static DCAgent getInstance() => instance;
    public static void setDebugMode(bool debug) => Debug.Log("DataEye: debug " + debug);
    public void initWithAppIdAndChannelId(string appId, string channelId) => Debug.Log("DataEye: init " + appId + " " + channelId);
}

public static class DCEvent
{
    public static void onEvent(string eventId) => Debug.Log("DataEye: event " + eventId);
}

public static class DCVirtualCurrency
{
    public static void paymentSuccess(string orderId, string iapId, double currencyAmount, string currencyType, string paymentType) =>
        Debug.Log("DataEye: payment " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + paymentType);
}
