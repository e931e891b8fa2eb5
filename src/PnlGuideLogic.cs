/*
 * Holds seven tip objects set from outside; HideAllTips deactivates every one of them, and nothing
 * here shows them again.
 */
using UnityEngine;

public class PnlGuideLogic : UILogicBase
{
    public GameObject NegoMoveTipsGo;
    public GameObject NegoAttackTipsGo;
    public GameObject NegoBulletTipsGo;
    public GameObject NegoItemAttackGo;
    public GameObject NegoWeaponTipsGo;
    public GameObject NegoStarTipsGo;
    public GameObject NegoGoTipsGo;

    // 隐藏所有指引提示
    public void HideAllTips()
    {
        // A field left unassigned throws at its line, which leaves the tips after it as they were.
        NegoMoveTipsGo.SetActive(false);
        NegoAttackTipsGo.SetActive(false);
        NegoBulletTipsGo.SetActive(false);
        NegoItemAttackGo.SetActive(false);
        NegoWeaponTipsGo.SetActive(false);
        NegoStarTipsGo.SetActive(false);
        NegoGoTipsGo.SetActive(false);
    }
}
