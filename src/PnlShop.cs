/*
 * Runs the shop panel's purchase flow through the YiJieAgency and TalkingDataAgency singletons. A
 * buy button calls OnClickBuyCommon, which stores the chosen type, count and price in fields and
 * starts a payment. The agency then calls YiJiePayOderNoCallBack with an order number, which is
 * reported as a charge request. Next it calls YiJiePayResultCallback, which grants the items,
 * opens the success dialog and reports the charge. The stored fields are the only link between
 * these calls, so _isBuying lets just one purchase run at a time, while HandlePurchaseResult
 * grants items from a product id without using those fields.
 */
using UnityEngine;

public class PnlShop : UILogicBase
{
	public OnClickCallBack onClickBackBtn;

    /// <summary>
    /// Set by OnClickBuyCommon and cleared only in YiJiePayResultCallback, whether or not the
    /// payment succeeded; while it is true, further buy clicks only log.
    /// </summary>
    private bool _isBuying;

    private int _curAwardNum;
    private AwardType _curBuyAwardType = AwardType.none;
    private int _curUnitPrice;

    private string _curOrderNumber = string.Empty;

	void Start () 
    {
        // Plain assignment replaces any handler already registered on the singleton, so the shop
        // whose Start ran last receives the callbacks.
        YiJieAgency.self.onPayResultCallback = YiJiePayResultCallback;
        YiJieAgency.self.onPayOderNoCallBack = YiJiePayOderNoCallBack;
	}

    public void YiJiePayOderNoCallBack(string orderNumber)
    {
        Debug.Log("----------------YiJiePayOderNoCallBack : " + orderNumber);
        _curOrderNumber = orderNumber;

        if ((_curAwardNum > 0) &&
            (int)_curBuyAwardType >= 0 &&
            _curBuyAwardType < AwardType.count &&
            _curUnitPrice > 0)
        {
            string item = string.Format("{0}x{1}", _curBuyAwardType, _curAwardNum);
            // Integer division, so a unit price of 300 gives 3 and 150 gives 1.
            int amount = _curUnitPrice / 100;
            string currencyType = "CNY";
            float virtualCurrencyAmount = 0;
            string channelId = YiJieAgency.self.getChannelId();
            TalkingDataAgency.self.onChargeRequest(orderNumber, item, amount, currencyType, virtualCurrencyAmount, channelId);
        }
        else
        {
            Debug.LogError(string.Format("获得订单号出错, {0}x{1}, 价钱 : {2}", _curBuyAwardType, _curAwardNum, _curUnitPrice));
        }
    }

    public void YiJiePayResultCallback(bool isSucceed, string info)
    {
        Debug.Log("----------------YiJIePayResultCallback.info : " + info);
        if (isSucceed == true)
        {
            
            // Same validity check as the order-number callback but without the price; if it fails,
            // an error is logged and nothing is granted, though _isBuying is still cleared below.
            if ((_curAwardNum > 0) &&
                (int)_curBuyAwardType >= 0 &&
                _curBuyAwardType < AwardType.count)
            {
                PlayerDatas.self.AddItem(_curBuyAwardType, _curAwardNum);
                PnlPaySucceedDialogLogic pnl = UIManager.self.CreateUILogicInTop(UILogicGlobalEnum.PnlPaySucceedDialogLogic) as PnlPaySucceedDialogLogic;
                pnl.ShowAward(_curBuyAwardType, _curAwardNum);

                TalkingDataAgency.self.OnChargeSuccess(_curOrderNumber);
            }
            else
            {
                Debug.LogError(string.Format("购买商品出错, {0}x{1}", _curBuyAwardType, _curAwardNum));
            }
        }

        _isBuying = false;
    }

    public void HandlePurchaseResult(string productId, bool result)
    {
        if (result)
        {
            // Expects "type_count": "heart_10" becomes AwardType.heart and 10. An unknown type
            // name or a non-numeric count makes Enum.Parse or int.Parse throw, while a wrong
            // number of parts only logs.
            string[] sArr = productId.Split('_');

            if (sArr.Length == 2)
            {
                string cstr = sArr[0];
                AwardType type = (AwardType)System.Enum.Parse(typeof(AwardType), cstr);
                int num = int.Parse(sArr[1]);

                PlayerDatas.self.AddItem(type, num);
                PnlPaySucceedDialogLogic pnl = UIManager.self.CreateUILogicInTop(UILogicGlobalEnum.PnlPaySucceedDialogLogic) as PnlPaySucceedDialogLogic;
                pnl.ShowAward(type, num);
            }
            else
            {
                Debug.Log(string.Format("productId : {0} 格式不对", productId));
            }
        }
    }

	public void OnClickBackBtn()
	{
		UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlShop);
		if (onClickBackBtn != null) 
		{
			onClickBackBtn();
		}

        Audio.playClick();
	}

    public void OnClickBuyForHeart_x10()
    {
        OnClickBuyCommon(AwardType.heart, 10);
    }

    public void OnClickBuyForWeapon_x10()
    {
        OnClickBuyCommon(AwardType.weapon, 10);
    }

    public void OnClickBuyForBullet_x10()
    {
        OnClickBuyCommon(AwardType.bullet, 10);
    }

    public void OnClickBuyForHeart_x50()
    {
        OnClickBuyCommon(AwardType.heart, 50);
    }

    public void OnClickBuyForWeapon_x50()
    {
        OnClickBuyCommon(AwardType.weapon, 50);
    }

    public void OnClickBuyForBullet_x50()
    {
        OnClickBuyCommon(AwardType.bullet, 50);
    }

    public void OnClickBuyForHeart_x100()
    {
        OnClickBuyCommon(AwardType.heart, 100);
    }

    public void OnClickBuyForWeapon_x100()
    {
        OnClickBuyCommon(AwardType.weapon, 100);
    }

    public void OnClickBuyForBullet_x100()
    {
        OnClickBuyCommon(AwardType.bullet, 100);
    }

    public void OnClickBuyCommon(AwardType type,int num)
    {
        if (_isBuying == false)
        {
            int price = 0;
            // payPoint has the form "heart|10", while item joins the award's describe text with
            // the count, as in that text followed by x10.
            string payPoint = string.Format("{0}|{1}", type.ToString(), num);
            string item = string.Format("{0}x{1}", InfoAward.info[type].describe, num);
            string notifyURL = "http://pay-test.example:5555/cp/user/paylog/sync";

            if (num == 10)
            {
                price = 300;
            }
            if (num == 50)
            {
                price = 600;
            }
            if (num == 100)
            {
                price = 800;
            }

            price = 100;
            
            int count = 1;

            _isBuying = true;

            // These are kept because the agency callbacks carry only an order number or a result,
            // not what was bought.
            _curBuyAwardType = type;
            _curAwardNum = num;
            _curUnitPrice = price;

            YiJieAgency.self.pay(price, item, count, payPoint, notifyURL);

            Audio.playClick();
        }
        else
        {
            Debug.Log("------ Buying ---- ");
        }
    }


}
