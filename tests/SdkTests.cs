/*
 * Tests that drive the game through TestGame and check what it writes to the console for SDK and
 * analytics calls, and how the shop handles purchase results. Each test captures console output
 * around one action with TestGame.Logs and searches it for the expected call text. The shop tests
 * rely on a fresh save holding 10 hearts. They check that hearts are added only for a paid
 * purchase with a well-formed pack id, and that the success dialog hides the main canvas until it
 * is closed.
 */
using UnityEngine;
using Xunit;

public class SdkTests
{
    [Fact]
    public void LoginSetsAccountItemUseAndNewLevelAreRecorded()
    {
        // Start is wrapped in Logs, so the login and account calls made during startup appear in
        // the captured text.
        string log = TestGame.Logs(() => TestGame.Start());
        Assert.Contains("YiJieUnity.setRoleData 1001 Player 0 Player_Zone_ID Player_Zone", log);
        Assert.Contains("TalkingDataGA.OnStart YOUR_TALKINGDATA_APP_ID guest", log);
        Assert.Contains("TDGAAccount.SetAccount 1001", log);

        PlayerScript player = TestGame.Level(0);
        Assert.Contains("TDGAItem.OnUse bullet 1", TestGame.Logs(() => TestGame.Run("click PnlFight OnClickBullet")));
        Global.self.awardMultipleRatio = 0;
        player.transform.position = new Vector3(0, -5, 0);   // onto the exit
        // Two frames let reaching the exit open PnlConfirmDialogNext, which the next step clicks.
        TestGame.Frames(2);
        log = TestGame.Logs(() => TestGame.Run("click PnlConfirmDialogNext OnClickNext"));
        // Finishing level 0 reports roleLevel 1 in the levelup data and begins mission 1.
        Assert.Contains("YiJieUnity.setData levelup {\"roleId\":\"1001\",\"roleName\":\"Player\",\"roleLevel\":\"1\"", log);
        Assert.Contains("TDGAMission.OnBegin 1", log);
    }

    [Fact]
    public void ShopAddsPackOnlyWhenPaidAndClaimDialogCloses()
    {
        TestGame.Start();
        TestGame.Run("click PnlMain OnClickShop");
        TestGame.Frames(1);
        // Without the paid flag the purchase only logs a charge request, so hearts stay at the
        // fresh-save 10 and no success dialog opens.
        Assert.Contains("OnChargeRequest", TestGame.Logs(() => TestGame.Run("click PnlShop OnClickBuyForHeart_x10")));
        Assert.Equal(10, PlayerDatas.self.GetCount(AwardType.heart));
        Assert.True(UIManager.self.GetUILogic(UILogicGlobalEnum.PnlPaySucceedDialogLogic) == null);

        // paid is static, and the finally block resets it so later tests, which run one at a time
        // in the same process, start with unpaid purchases.
        com.lzz.yijiesdk.YiJieUnity.paid = true;
        try { Assert.Contains("OnChargeSuccess", TestGame.Logs(() => TestGame.Run("click PnlShop OnClickBuyForHeart_x10"))); }
        finally { com.lzz.yijiesdk.YiJieUnity.paid = false; }
        Assert.Equal(20, PlayerDatas.self.GetCount(AwardType.heart));
        TestGame.Frames(1);
        // While the success dialog is open the main canvas is hidden. BtnOK closes the dialog and
        // shows the canvas again.
        Assert.False(UIManager.self.GetMainCanvasObj().activeSelf);
        TestGame.Run("click PnlPaySucceedDialogLogic BtnOK");
        TestGame.Frames(1);
        Assert.True(UIManager.self.GetUILogic(UILogicGlobalEnum.PnlPaySucceedDialogLogic) == null);
        Assert.True(UIManager.self.GetMainCanvasObj().activeSelf);
    }

    [Fact]
    public void HandlePurchaseResultAddsWellFormedPacksOnly()
    {
        TestGame.Start();
        TestGame.Run("click PnlMain OnClickShop");
        PnlShop shop = (PnlShop)UIManager.self.GetUILogic(UILogicGlobalEnum.PnlShop);
        // Neither call adds hearts or opens the dialog: "heart10" is not in the "heart_10" form,
        // and the second call reports failure. Only the well-formed, successful call below adds
        // 10, taking hearts from 10 to 20.
        shop.HandlePurchaseResult("heart10", true);
        shop.HandlePurchaseResult("heart_10", false);
        Assert.Equal(10, PlayerDatas.self.GetCount(AwardType.heart));
        Assert.True(UIManager.self.GetUILogic(UILogicGlobalEnum.PnlPaySucceedDialogLogic) == null);
        shop.HandlePurchaseResult("heart_10", true);
        Assert.Equal(20, PlayerDatas.self.GetCount(AwardType.heart));
        Assert.True(UIManager.self.GetUILogic(UILogicGlobalEnum.PnlPaySucceedDialogLogic) != null);
    }
}
