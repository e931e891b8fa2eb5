/*
 * Death dialog with two choices: spend one heart to revive at the death position, or go back to
 * the menu map with the level panel open. Both buttons close the dialog before acting and play the
 * click sound last. The two static helpers are also used by the ad variant.
 */
using UnityEngine;

public class PnlConfirmDialogLogicDead : UILogicBase
{
    // 使用一颗心复活
    public void OnClickRevive()
    {
        PlayerDatas.self.SubItem(AwardType.heart);
        UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlConfirmDialogDead);
        RevivePlayer();

        Audio.playClick();
    }

    // 放弃: 回到菜单
    public void OnClickCancel()
    {
        UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlConfirmDialogDead);
        GiveUp();

        Audio.playClick();
    }

    // 在死亡位置复活玩家
    public static void RevivePlayer()
    {
        Global global = Global.self;
        global.CreatePlayer(PlayerScript.deadPosition);
        // The revived player is made briefly invulnerable. The fight panel reopens, the camera is
        // locked and power-up spawning restarts.
        global.playerInstance.GetComponent<PlayerScript>().DoInvulnerability();

        UIManager.self.CreateUILogic(UILogicGlobalEnum.PnlFight);
        global.lockCamera = true;
        global.StartCreatePowerup();
    }

    // 回到菜单地图, 打开关卡界面
    public static void GiveUp()
    {
        Global.self.GotoMenuMap();
        UIManager.self.CreateUILogic(UILogicGlobalEnum.PnlLevel);
    }
}
