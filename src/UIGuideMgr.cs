/*
 * Runs the in-game tutorial as a state machine over GuideState. The lazily created singleton
 * builds the fight and guide panels and hides their controls and tips. Each Guide call hides the
 * previous tip, reveals one control and tip, spawns practice enemies for some steps, and records
 * the state. Update polls enemy and powerup counts to advance from Attack through Bullet,
 * BulletAttack, Weapon and WeaponAttack to Star, while Move and Go start only when other code
 * calls Guide. Clear destroys the guide panel and this object and resets the singleton.
 */
using UnityEngine;

public class UIGuideMgr : MonoBehaviour
{
    private static UIGuideMgr _self;

    private PnlFightLogic _pnlFightLogic;
    private PnlGuideLogic _pnlGuideLogic;

    private GuideState _state;

    /// <summary>
    /// First access creates a GameObject named __UIGuideMgr and runs Init, so both panels exist
    /// before any Guide call. After Clear sets _self to null, the next access builds a fresh
    /// instance.
    /// </summary>
    public static UIGuideMgr self
    {
        get
        {
            if (_self == null)
            {
                GameObject go = new GameObject("__UIGuideMgr");
                _self = go.AddComponent<UIGuideMgr>();
                _self.Init();
            }
            return _self;
        }
    }

    public void Init()
    {
        _pnlFightLogic = UIManager.self.CreateUILogic(UILogicGlobalEnum.PnlFight) as PnlFightLogic;
        _pnlFightLogic.HideAllKeyBtn();
        
        _pnlGuideLogic = UIManager.self.CreateUILogicInShow(UILogicGlobalEnum.PnlGuideLogic) as PnlGuideLogic;
        _pnlGuideLogic.HideAllTips();

    }

    /// <summary>
    /// A state that matches none of the branches runs no step but is still recorded in _state.
    /// </summary>
    public void Guide(GuideState state)
    {
        if (state == GuideState.Move)
        {
            GuideMove();
        }
        if (state == GuideState.Attack)
        {
            GuideAttack();
        }
        if (state == GuideState.Bullet)
        {
            GuideBullet();
        }
        if (state == GuideState.BulletAttack)
        {
            GuideBulletAttack();
        }
        if (state == GuideState.Weapon)
        {
            GuideWeapon();
        }
        if (state == GuideState.WeaponAttack)
        {
            GuideWeaponAttack();
        }
        if (state == GuideState.Star)
        {
            GuideStar();
        }
        if (state == GuideState.Go)
        {
            GuideGo();
        }
        

        _state = state;
    }



    /// <summary>
    /// Unlike the other steps, this one does not call HideAllTips; it relies on Init having hidden
    /// them.
    /// </summary>
    public void GuideMove()
    {
        _pnlFightLogic.MoveJoyStickGo.SetActive(true);
        _pnlGuideLogic.NegoMoveTipsGo.SetActive(true);
    }

	public void GuideAttack()
    {
        _pnlGuideLogic.HideAllTips();
        _pnlFightLogic.BtnAttackGo.SetActive(true);
        _pnlGuideLogic.NegoAttackTipsGo.SetActive(true);

        // Spawns three enemies from this prefab; Update advances to Bullet once
        // Global.self.enemies is empty.
        Object obj = Resources.Load("Prefabs/Enemy/Enemy-Bounce-L-1-Tips");
        for (int i = 0; i < 3; i++)
        {
            Global.self.CreateEnemyAtRange(obj);
        }
    }

    public void GuideBullet()
    {
        _pnlGuideLogic.HideAllTips();
        _pnlGuideLogic.NegoBulletTipsGo.SetActive(true);
        _pnlFightLogic.BtnBulletGo.SetActive(true);

        Object obj = Resources.Load("Prefabs/Enemy/Enemy-Bounce-L-2-Tips");
        for (int i = 0; i < 3; i++)
        {
            Global.self.CreateEnemyAtRange(obj);
        }
    }

    public void GuideBulletAttack()
    {
        _pnlGuideLogic.HideAllTips();
        _pnlGuideLogic.NegoItemAttackGo.SetActive(true);
    }

    public void GuideWeapon()
    {
        _pnlGuideLogic.HideAllTips();
        _pnlGuideLogic.NegoWeaponTipsGo.SetActive(true);
        _pnlFightLogic.BtnWeaponGo.SetActive(true);
        // ResetPowerup runs before the enemies spawn; Update advances to WeaponAttack only when
        // Global.self.powerups is non-empty.
        Global.self.ResetPowerup();
        Object obj = Resources.Load("Prefabs/Enemy/Enemy-Bounce-L-8-Tips");
        for (int i = 0; i < 3; i++)
        {
            Global.self.CreateEnemyAtRange(obj);
        }
    }

    public void GuideWeaponAttack()
    {
        _pnlGuideLogic.HideAllTips();
        _pnlGuideLogic.NegoItemAttackGo.SetActive(true);
    }

    void GuideGo()
    {
        _pnlGuideLogic.HideAllTips();
        _pnlGuideLogic.NegoGoTipsGo.SetActive(true);
        _pnlFightLogic.BtnSpeedGo.SetActive(true); 
    }

    void GuideStar()
    {
        _pnlGuideLogic.HideAllTips();
        _pnlGuideLogic.NegoStarTipsGo.SetActive(true);
    }

    void Update()
    {
        if (_pnlGuideLogic == null || _pnlFightLogic == null)
            return;

        // The checks are separate ifs rather than else-ifs, so one frame can advance several steps
        // when later conditions already hold. For example, it can go from Attack to Bullet to
        // BulletAttack if a powerup is already present.
        if (_state == GuideState.Attack)
        {
            int enemyNum = Global.self.enemies.Count;
            if (enemyNum == 0)
            {
                Guide(GuideState.Bullet);
            }
        }

        if (_state == GuideState.Bullet)
        {
            int itemNum = Global.self.powerups.Count;

            if (itemNum > 0)
            {
                Guide(GuideState.BulletAttack);
            }
        }

        if (_state == GuideState.BulletAttack)
        {
            int enemyNum = Global.self.enemies.Count;
            if (enemyNum == 0)
            {
                Guide(GuideState.Weapon);
            }
        }

        if (_state == GuideState.Weapon)
        {
            int itemNum = Global.self.powerups.Count;

            if (itemNum > 0)
            {
                Guide(GuideState.WeaponAttack);
            }
        }

        if (_state == GuideState.WeaponAttack)
        {
            int enemyNum = Global.self.enemies.Count;
            if (enemyNum == 0)
            {
                Guide(GuideState.Star);
            }
        }
    }

    public void Clear()
    {
        UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlGuideLogic);

        // Object.Destroy takes effect at the end of the frame; _self is cleared at once so the
        // next self access creates a new manager.
        Object.Destroy(gameObject);

        _self = null;
    }

    public void Destory()
    {
        Clear();
    }
}
