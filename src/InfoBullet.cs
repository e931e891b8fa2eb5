/*
 * Maps bullet ids 1 to 9 to a prefab path and a short label. Scene.Build walks the values to make
 * one bullet prefab per entry. Each prefab's component type is "Player" plus the last path
 * segment, so a new path needs a matching class.
 */
using System.Collections.Generic;

public class InfoBullet
{
    public static Dictionary<int, WeaponBulletData> allBullets = new Dictionary<int, WeaponBulletData>
    {
        { 1, new WeaponBulletData("Prefabs/PlayerBullet/BoundBullet","B") },
        { 2, new WeaponBulletData("Prefabs/PlayerBullet/CheatBullet","C") },
        { 3, new WeaponBulletData("Prefabs/PlayerBullet/DefendBullet","D") },
        { 4, new WeaponBulletData("Prefabs/PlayerBullet/EaterBullet","E") },
        { 5, new WeaponBulletData("Prefabs/PlayerBullet/MultiBullet","M") },
        { 6, new WeaponBulletData("Prefabs/PlayerBullet/RocketBullet","R") },
        { 7, new WeaponBulletData("Prefabs/PlayerBullet/SmartBullet","Sm") },
        { 8, new WeaponBulletData("Prefabs/PlayerBullet/SniperBullet","Sn") },
        { 9, new WeaponBulletData("Prefabs/PlayerBullet/TracingBullet","T") },
    };
}
