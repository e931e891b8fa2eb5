/// <summary>
/// 引导步骤
/// </summary>
public enum GuideState
{
    None, 
    /// <summary>
    /// 提示移动触屏
    /// </summary>
    Move, 
    /// <summary>
    /// 提示自动进攻
    /// </summary>
    Attack ,
    /// <summary>
    /// 提示吃子弹提示
    /// </summary>
    Bullet, 
    /// <summary>
    /// 吃子弹后提示进攻
    /// </summary>
    BulletAttack,
    /// <summary>
    /// 提示获得更好的武器提示
    /// </summary>
    Weapon, 
    /// <summary>
    /// 获得更好武器发送后提示进攻
    /// </summary>
    WeaponAttack, 
    /// <summary>
    /// 吃到小星星提示
    /// </summary>
    Star,
    /// <summary>
    /// 提示移动出口
    /// </summary>
    Go
}
