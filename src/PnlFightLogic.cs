/*
 * Runs the fight screen's controls. The joystick and attack handlers look up the player through
 * Global and drive it, and each does nothing while no player exists. The speed button raises the
 * player's acceleration while it is held and writes the saved value back on release. The bullet
 * and weapon buttons spend an item from PlayerDatas only when a powerup was actually created.
 * Start wires the pointer callbacks through UIEventListener and subscribes RefreshItemNum so the
 * two counters follow item changes, and OnDestroy drops that subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PnlFightLogic : UILogicBase
{
    public GameObject MoveJoyStickGo;
    public GameObject BtnAttackGo;
    public GameObject BtnBulletGo;
    public GameObject BtnWeaponGo;
    public GameObject BtnSpeedGo;

    public Text TextBulletNum;
    public Text TextWeaponNum;

    public float speed = 2000f;         // 加速时玩家的加速度

    /// <summary>
    /// Acceleration saved at press time and written back on release; it is meaningful only while
    /// _isSpeedUp is true.
    /// </summary>
    private float _oldAcceleration;
    /// <summary>
    /// Stops a release that had no recorded press (for example, when the player was missing at
    /// press time) from writing a stale value back.
    /// </summary>
    private bool _isSpeedUp;

    void Start()
    {
        UIEventListener.Get(MoveJoyStickGo).onPointerDown = OnMoveJoyStick;
        UIEventListener.Get(MoveJoyStickGo).onLongPress = OnMoveJoyStick;

        UIEventListener.Get(BtnAttackGo).onPointerDown = OnAttack;
        UIEventListener.Get(BtnAttackGo).onLongPress = OnAttack;

        UIEventListener.Get(BtnSpeedGo).onPointerDown = OnSpeedDown;
        UIEventListener.Get(BtnSpeedGo).onPointerUp = OnSpeedUp;

        PlayerDatas.self.AddDataListener(RefreshItemNum);
        // Called once here so the counters are correct before the first data change arrives.
        RefreshItemNum();
    }

    void OnDestroy()
    {
        // Without this, PlayerDatas would keep a callback into this destroyed panel.
        PlayerDatas.self.DelDataListener(RefreshItemNum);
    }

    private PlayerScript GetPlayer()
    {
        Transform player = Global.self.playerInstance;
        if (player == null)
            return null;
        return player.GetComponent<PlayerScript>();
    }

    // 摇杆: 玩家朝按下的方向移动
    void OnMoveJoyStick(GameObject go, PointerEventData eventData)
    {
        PlayerScript player = GetPlayer();
        if (player == null)
            return;

        // The offset is the pointer position minus the joystick's position, both taken as screen
        // pixels, and normalizing keeps only the direction: a pointer at (300,200) with the stick
        // at (200,100) gives (100,100), which is sent as about (0.71,0.71).
        Vector2 offset = Input.mousePosition - MoveJoyStickGo.transform.position;
        player.SetMoveJoyStick(offset.normalized);
    }

    // 攻击: 射向最近的敌人
    void OnAttack(GameObject go, PointerEventData eventData)
    {
        PlayerScript player = GetPlayer();
        GameObject enemy = Global.self.GetNearestEnemy();
        if (player == null || enemy == null)
            return;

        // Shooting takes a screen point, so the enemy's world position is projected through the
        // main camera.
        player.Shooting(Camera.main.WorldToScreenPoint(enemy.transform.position));
    }

    // 加速: 按下时记住原来的加速度, 松开时恢复
    void OnSpeedDown(GameObject go, PointerEventData eventData)
    {
        PlayerScript player = GetPlayer();
        if (player == null)
            return;

        _oldAcceleration = player.acceleration;
        _isSpeedUp = true;
        player.SetAcceleration(speed);
    }

    void OnSpeedUp(GameObject go, PointerEventData eventData)
    {
        PlayerScript player = GetPlayer();
        // If the player is gone by release, nothing is restored, but the flag is still cleared.
        if (player != null && _isSpeedUp)
            player.SetAcceleration(_oldAcceleration);
        _isSpeedUp = false;
    }

    // 使用子弹道具: 在玩家身边掉落随机子弹
    public void OnClickBullet()
    {
        // The && short-circuits: no powerup is created without an item, and the item is taken only
        // if creation returned non-null.
        if (PlayerDatas.self.isCanUseItem(AwardType.bullet) && Global.self.CreatePowerupWithRandomBullet() != null)
        {
            PlayerDatas.self.SubItem(AwardType.bullet);
        }

        // The click sound plays even when nothing was used.
        Audio.playClick();
    }

    // 使用武器道具: 在玩家身边掉落随机武器
    public void OnClickWeapon()
    {
        if (PlayerDatas.self.isCanUseItem(AwardType.weapon) && Global.self.CreatePowerupWithRandomWeapon() != null)
        {
            PlayerDatas.self.SubItem(AwardType.weapon);
        }

        Audio.playClick();
    }

    void RefreshItemNum()
    {
        TextBulletNum.text = PlayerDatas.self.GetCount(AwardType.bullet).ToString();
        TextWeaponNum.text = PlayerDatas.self.GetCount(AwardType.weapon).ToString();
    }

    // 隐藏所有按键 (指引中逐个显示)
    public void HideAllKeyBtn()
    {
        MoveJoyStickGo.SetActive(false);
        BtnAttackGo.SetActive(false);
        BtnBulletGo.SetActive(false);
        BtnWeaponGo.SetActive(false);
        BtnSpeedGo.SetActive(false);
    }
}
