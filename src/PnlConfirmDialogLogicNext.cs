/*
 * Level-cleared dialog. On Start it sets the award multiple on Global, draws a random award and
 * shows its description and count as "{0}x{1}". On Next it closes itself, opens the fight panel,
 * locks the camera and moves to the next map by level count.
 */
using UnityEngine;
using UnityEngine.UI;

// 关卡通过后的界面, 普通和奖励翻倍(广告)两个预设共用
public class PnlConfirmDialogLogicNext : UILogicBase
{
    public int awardMultiple = 1;       // 奖励倍数, 翻倍预设为2

    public Text TextAward;

    void Start()
    {
        AwardType type = AwardType.none;
        int num = 0;

        Global.self.SetAwardMultiple(awardMultiple);
        Global.self.GetRandomAward(ref type, ref num);

        TextAward.text = string.Format("{0}x{1}", InfoAward.info[type].describe, num);
    }

    // 下一关
    public void OnClickNext()
    {
        UILogicGlobalEnum id = UILogicGlobalEnum.PnlConfirmDialogNextAwardAd;
        // The two prefab ids share this class. Comparing against the panel open under the normal
        // id tells which id to destroy; any other case is taken as the award id.
        if (UIManager.self.GetUILogic(UILogicGlobalEnum.PnlConfirmDialogNext) == this)
        {
            id = UILogicGlobalEnum.PnlConfirmDialogNext;
        }
        UIManager.self.DestoryUILogic(id);
        UIManager.self.CreateUILogic(UILogicGlobalEnum.PnlFight);

        Global.self.lockCamera = true;
        Global.self.setLevelCount(-1);
        Global.self.gotoNextMapByLevelCount();

        Audio.playClick();
    }
}
