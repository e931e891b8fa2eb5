/*
 * Runs the level panel. OnClickLevel swaps to the fight panel and loads the map only for an open
 * index, and OnClickBack returns to the main panel; both destroy this panel before creating the
 * next one.
 */
using UnityEngine;

public class PnlLevelLogic : UILogicBase
{
    // 选择关卡, 只能进入已开放的关卡
    public void OnClickLevel(int index)
    {
        Global global = Global.self;
        // The index must lie between 0 and passedLevelCount, inclusive, and below levelCountMax;
        // with 2 levels passed and a maximum of 5, indexes 0 to 2 are open.
        if (index < 0 || index > global.passedLevelCount || index >= global.levelCountMax)
        {
            Debug.Log(string.Format("关卡 {0} 未开放", index));
            return;
        }

        UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlLevel);
        UIManager.self.CreateUILogic(UILogicGlobalEnum.PnlFight);

        global.lockCamera = true;
        global.setLevelCount(index);
        global.gotoNextMapByIndex(index);

        Audio.playClick();
    }

    // 返回首页
    public void OnClickBack()
    {
        UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlLevel);
        UIManager.self.CreateUILogic(UILogicGlobalEnum.PnlMain);

        Audio.playClick();
    }
}
