// Stand-in for the TalkingData Game Analytics Unity SDK (not rebuilt): each call logs its event with its arguments.
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId) { Debug.Log($"TalkingDataGA.OnStart {appId} {channelId}"); }
}

public static class TDGAAccount
{
    public static void SetAccount(string accountId) { Debug.Log($"TDGAAccount.SetAccount {accountId}"); }
}

public static class TDGAVirtualCurrency
{
    /// <summary>
    /// Nothing is stored here, so no request is paired with a later OnChargeSuccess, whereas the
    /// SDK pairs the two calls by order id.
    /// </summary>
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Debug.Log($"TDGAVirtualCurrency.OnChargeRequest {orderId} {iapId} {currencyAmount} {currencyType} {virtualCurrencyAmount} {paymentType}");
    }

    public static void OnChargeSuccess(string orderId) { Debug.Log($"TDGAVirtualCurrency.OnChargeSuccess {orderId}"); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { Debug.Log($"TDGAItem.OnPurchase {item} {itemNumber} {priceInVirtualCurrency}"); }
    public static void OnUse(string item, int itemNumber) { Debug.Log($"TDGAItem.OnUse {item} {itemNumber}"); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { Debug.Log($"TDGAMission.OnBegin {missionId}"); }
    public static void OnCompleted(string missionId) { Debug.Log($"TDGAMission.OnCompleted {missionId}"); }
    public static void OnFailed(string missionId, string cause) { Debug.Log($"TDGAMission.OnFailed {missionId} {cause}"); }
}
