/*
 * Runs the main menu. Start replaces this panel with the level panel, Shop opens the shop on top
 * without closing this one, and Exit hands off to Global.
 */
using UnityEngine;

public class PnlMainLogic : UILogicBase
{
    // 开始: 打开关卡界面
    public void OnClickStart()
    {
        UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlMain);
        UIManager.self.CreateUILogic(UILogicGlobalEnum.PnlLevel);

        Audio.playClick();
    }

    // 商店
    public void OnClickShop()
    {
        UIManager.self.CreateUILogicInTop(UILogicGlobalEnum.PnlShop);

        Audio.playClick();
    }

    // 退出游戏
    public void OnClickExit()
    {
        Global.self.OnExitClick();
    }
}
