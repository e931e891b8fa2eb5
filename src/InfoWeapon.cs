/*
 * Lists the player weapons by id, pairing each prefab path with a short text label; LevelData
 * builds its weapon list from these keys.
 */
using System.Collections.Generic;

public class WeaponBulletData
{
    public string path;
    public string context;
    public WeaponBulletData(string path,string context)
    {
        this.path = path;
        this.context = context;
    }
}


public class InfoWeapon
{
    /// <summary>
    /// Ids run from 1 to 7 with no gaps, so any chapter of 7 or more opens all seven weapons.
    /// </summary>
    public static Dictionary<int, WeaponBulletData> allWeapons = new Dictionary<int, WeaponBulletData>
    {
        { 1, new WeaponBulletData("Prefabs/PlayerWeapon/Weapon-H","H") },
        { 2, new WeaponBulletData("Prefabs/PlayerWeapon/Weapon-L","L") },
        { 3, new WeaponBulletData("Prefabs/PlayerWeapon/Weapon-S","S") },
        { 4, new WeaponBulletData("Prefabs/PlayerWeapon/Weapon-F","F") },
        { 5, new WeaponBulletData("Prefabs/PlayerWeapon/Weapon-M-1","M-1") },
        { 6, new WeaponBulletData("Prefabs/PlayerWeapon/Weapon-M-2","M-2") },
        { 7, new WeaponBulletData("Prefabs/PlayerWeapon/Weapon-M-3","M-3") },
    };
}
