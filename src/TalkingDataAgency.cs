/*
 * Forwards game events to the TalkingData Game Analytics SDK through one instance exposed as the
 * static self. OnStart begins tracking with AppId and a channel id. The account, charge, item and
 * mission methods each pass their arguments unchanged to the matching TDGA class.
 */
using UnityEngine ;


public class TalkingDataAgency : MonoBehaviour{
	public static TalkingDataAgency self;
	public string AppId = "YOUR_TALKINGDATA_APP_ID";
	// Use this for initialization
	void Awake () {
		// Set in Awake, so other scripts can use self only after this component has awoken; a
		// later instance replaces it.
		self = this;
	}
	
	public void  OnStart(string channelId){
		TalkingDataGA.OnStart(this.AppId , channelId);
	}

	public void  setAccount(string userId){
		TDGAAccount.SetAccount(userId);
	}

	public void onChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
//		orderId：订单号
//		iapId：购买项目
//		currencyAmount：交易金额
//		currencyType：交易货币类型
//		virtualCurrencyAmount：玩家是使用多少虚拟币
//		paymentType：支付方式
		TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
	}

	/// <summary>
	/// Only the order id is sent; the amounts are those given to onChargeRequest for the same
	/// orderId.
	/// </summary>
	public void OnChargeSuccess(string orderId)
	{
//		orderId：订单号
		TDGAVirtualCurrency.OnChargeSuccess(orderId);
	}

	//商品购置
	public void OnPurchase( string item, int itemNumber, double priceInVirtualCurrenc){
//		 item:物品名称
//		 itemNumber：物品数量
//		 priceInVirtualCurrenc：物品的虚拟币单价
		TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrenc);
	}

	//商品使用
	public void OnUse(string item, int itemNumber ){
//		item:物品名称
//		itemNumber：物品数量
		TDGAItem.OnUse(item, itemNumber);
	}

	//任务开始
	//first参数**missionId**：任务的ID而字符串类型
	public void OnBegin(string missionId){
		TDGAMission.OnBegin(missionId);
	}

	//任务完成
	//first参数**missionId**：任务的ID而字符串类型
	public void onCompleted(string missionId){
		TDGAMission.OnCompleted(missionId);
	}

	//任务失败
	//first参数**missionId**：任务的ID而字符串类型。
	//Second参数 **failedCause**：任务失败的原因。
	public void onFailed(string missionId, string failedCause){
		// The cause is free text sent along with the mission id.
		TDGAMission.OnFailed(missionId, failedCause);
	}


}
