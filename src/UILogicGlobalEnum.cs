/*
 * Identifiers for the UI panels, numbered from zero in declaration order with PnlMain as 0.
 */
using UnityEngine;

public enum UILogicGlobalEnum
{
    //Common
    PnlMain = 0,                        //首页
    PnlLevel,                           //关卡信息
    PnlDialog,                          //关卡对话
    PnlFight,                           //战斗界面
    PnlLog,                             //更新日志
    PnlConfirmDialogDead,               //玩家死亡逻辑后
    PnlConfirmDialogNext,               //关卡通过后
    PnlShop,                            //商店
    PnlConfirmDialogLogicDeadGoShop,    //玩家死亡后弹出去商店界面
    PnlPaySucceedDialogLogic,           //支付成功领取逻辑
    /// <summary>
    /// PnlExplainLogic is 10, counting on from PnlMain; inserting a member above shifts every later
    /// value.
    /// </summary>
    PnlExplainLogic,
    PnlGuideLogic,
    PnlConfirmDialogLogicDeadPlayAd,
    PnlConfirmDialogNextAwardAd

}
