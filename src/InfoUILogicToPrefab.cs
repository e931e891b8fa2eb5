/*
 * Gives the prefab path for each UI panel id. Scene.Build registers a generated panel at each
 * path. Scene's panelTypes table is looked up for every id here, so the two tables must list the
 * same ids.
 */
using System.Collections.Generic;

// UI逻辑id对应的预设路径
public class InfoUILogicToPrefab
{
    public static Dictionary<UILogicGlobalEnum, string> data = new Dictionary<UILogicGlobalEnum, string>
    {
        { UILogicGlobalEnum.PnlMain, "Prefabs/UI/PnlMain" },
        { UILogicGlobalEnum.PnlLevel, "Prefabs/UI/PnlLevel" },
        { UILogicGlobalEnum.PnlFight, "Prefabs/UI/PnlFight" },
        { UILogicGlobalEnum.PnlGuideLogic, "Prefabs/UI/PnlGuideLogic" },
        { UILogicGlobalEnum.PnlConfirmDialogDead, "Prefabs/UI/PnlConfirmDialogDead" },
        { UILogicGlobalEnum.PnlConfirmDialogLogicDeadPlayAd, "Prefabs/UI/PnlConfirmDialogLogicDeadPlayAd" },
        { UILogicGlobalEnum.PnlConfirmDialogNext, "Prefabs/UI/PnlConfirmDialogNext" },
        { UILogicGlobalEnum.PnlConfirmDialogNextAwardAd, "Prefabs/UI/PnlConfirmDialogNextAwardAd" },
        { UILogicGlobalEnum.PnlShop, "Prefabs/UI/PnlShop" },
        { UILogicGlobalEnum.PnlPaySucceedDialogLogic, "Prefabs/UI/PnlPaySucceedDialogLogic" },
    };
}
