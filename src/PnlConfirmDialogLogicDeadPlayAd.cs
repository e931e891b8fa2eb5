/*
 * Second death dialog. Its revive calls the shared RevivePlayer without spending a heart, and its
 * cancel calls GiveUp. Each button closes this dialog first.
 */
using UnityEngine;

// 没有心时的死亡界面
public class PnlConfirmDialogLogicDeadPlayAd : UILogicBase
{
    // 看广告复活, 不消耗心 (没有广告服务)
    public void OnClickPlayAd()
    {
        UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlConfirmDialogLogicDeadPlayAd);
        PnlConfirmDialogLogicDead.RevivePlayer();

        Audio.playClick();
    }

    // 放弃: 回到菜单
    public void OnClickCancel()
    {
        UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlConfirmDialogLogicDeadPlayAd);
        PnlConfirmDialogLogicDead.GiveUp();

        Audio.playClick();
    }
}
