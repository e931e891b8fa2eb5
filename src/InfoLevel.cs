/*
 * Defines the level table: one hundred levels keyed 0 to 99, each with a map prefab path, a reward
 * cap and the ids of the weapons and bullets it opens. Building each LevelData reads
 * InfoWeapon.allWeapons and InfoBullet.allBullets. C# runs a class's static initializer before its
 * static fields are first used, so those tables are filled by the time allLevels is built. Each
 * level's weapon and bullet lists are filled once, at construction, and are not rebuilt if those
 * tables change later.
 */
using System.Collections.Generic;

/// <summary>
/// Per-level record with public fields set in the constructor; the two lists start empty and are
/// filled from the chapter number.
/// </summary>
public class LevelData
{
    /// <summary>
    /// Prefab path of the level's map, stored as given; the constructor does not check that
    /// anything exists at it.
    /// </summary>
    public string path;
    public int awardNum;                                // 奖励数量上限
    public List<int> weaponList = new List<int>();      // 本关开放的武器id
    public List<int> bulletList = new List<int>();      // 本关开放的子弹id

    // chapter: 地图章节, 也是本关开放的武器和子弹种类数
    public LevelData(string path, int chapter, int awardNum)
    {
        this.path = path;
        this.awardNum = awardNum;
        // Takes each id from 1 up to chapter and keeps only the ids present in a table, so a list
        // can hold fewer than chapter entries. With chapter 9 the weapon list becomes 1 through 7,
        // because InfoWeapon.allWeapons has no keys 8 or 9. A chapter of 0 or below leaves both
        // lists empty, and ids are added in ascending order. Example: key 25 passes chapter 4, so
        // its weapon list is 1, 2, 3, 4.
        for (int i = 1; i <= chapter; i++)
        {
            // Weapon and bullet ids are tested against separate tables, so the two lists may
            // differ in length for the same chapter.
            if (InfoWeapon.allWeapons.ContainsKey(i))
                weaponList.Add(i);
            if (InfoBullet.allBullets.ContainsKey(i))
                bulletList.Add(i);
        }
    }
}

/// <summary>
/// Static holder for the level table; it has no instance state.
/// </summary>
public class InfoLevel
{
    /// <summary>
    /// Keys run 0 to 99 without gaps, and the chapter argument always matches the first number in
    /// the map name. Chapter 2 covers keys 0–9, 3 covers 10–19, 4 covers 20–39, 5 covers 40–59, 6
    /// covers 60–79, 7 covers 80–89, 8 covers 90–94 and 9 covers 95–99. The reward cap rises with
    /// the chapter: 3 up to chapter 5, 4 for keys 60–69, 5 for keys 70–79, 6 in chapter 7, 8 in
    /// chapter 8 and 10 in chapter 9.
    /// </summary>
    public static Dictionary<int, LevelData> allLevels = new Dictionary<int, LevelData>
    {
        { 0, new LevelData("Prefabs/Map/Map_2_1", 2, 3) },

        { 1, new LevelData("Prefabs/Map/Map_2_2", 2, 3) },

        { 2, new LevelData("Prefabs/Map/Map_2_3", 2, 3) },

        { 3, new LevelData("Prefabs/Map/Map_2_4", 2, 3) },

        { 4, new LevelData("Prefabs/Map/Map_2_5", 2, 3) },

        { 5, new LevelData("Prefabs/Map/Map_2_6", 2, 3) },

        { 6, new LevelData("Prefabs/Map/Map_2_7", 2, 3) },

        { 7, new LevelData("Prefabs/Map/Map_2_8", 2, 3) },

        { 8, new LevelData("Prefabs/Map/Map_2_9", 2, 3) },

        { 9, new LevelData("Prefabs/Map/Map_2_10", 2, 3) },

        { 10, new LevelData("Prefabs/Map/Map_3_1", 3, 3) },

        { 11, new LevelData("Prefabs/Map/Map_3_2", 3, 3) },

        { 12, new LevelData("Prefabs/Map/Map_3_3", 3, 3) },

        { 13, new LevelData("Prefabs/Map/Map_3_4", 3, 3) },

        { 14, new LevelData("Prefabs/Map/Map_3_5", 3, 3) },

        { 15, new LevelData("Prefabs/Map/Map_3_6", 3, 3) },

        { 16, new LevelData("Prefabs/Map/Map_3_7", 3, 3) },

        { 17, new LevelData("Prefabs/Map/Map_3_8", 3, 3) },

        { 18, new LevelData("Prefabs/Map/Map_3_9", 3, 3) },

        { 19, new LevelData("Prefabs/Map/Map_3_10", 3, 3) },

        { 20, new LevelData("Prefabs/Map/Map_4_1", 4, 3) },

        { 21, new LevelData("Prefabs/Map/Map_4_2", 4, 3) },

        { 22, new LevelData("Prefabs/Map/Map_4_3", 4, 3) },

        { 23, new LevelData("Prefabs/Map/Map_4_4", 4, 3) },

        { 24, new LevelData("Prefabs/Map/Map_4_5", 4, 3) },

        { 25, new LevelData("Prefabs/Map/Map_4_6", 4, 3) },

        { 26, new LevelData("Prefabs/Map/Map_4_7", 4, 3) },

        { 27, new LevelData("Prefabs/Map/Map_4_8", 4, 3) },

        { 28, new LevelData("Prefabs/Map/Map_4_9", 4, 3) },

        { 29, new LevelData("Prefabs/Map/Map_4_10", 4, 3) },

        { 30, new LevelData("Prefabs/Map/Map_4_11", 4, 3) },

        { 31, new LevelData("Prefabs/Map/Map_4_12", 4, 3) },

        { 32, new LevelData("Prefabs/Map/Map_4_13", 4, 3) },

        { 33, new LevelData("Prefabs/Map/Map_4_14", 4, 3) },

        { 34, new LevelData("Prefabs/Map/Map_4_15", 4, 3) },

        { 35, new LevelData("Prefabs/Map/Map_4_16", 4, 3) },

        { 36, new LevelData("Prefabs/Map/Map_4_17", 4, 3) },

        { 37, new LevelData("Prefabs/Map/Map_4_18", 4, 3) },

        { 38, new LevelData("Prefabs/Map/Map_4_19", 4, 3) },

        { 39, new LevelData("Prefabs/Map/Map_4_20", 4, 3) },

        { 40, new LevelData("Prefabs/Map/Map_5_1", 5, 3) },

        { 41, new LevelData("Prefabs/Map/Map_5_2", 5, 3) },

        { 42, new LevelData("Prefabs/Map/Map_5_3", 5, 3) },

        { 43, new LevelData("Prefabs/Map/Map_5_4", 5, 3) },

        { 44, new LevelData("Prefabs/Map/Map_5_5", 5, 3) },

        { 45, new LevelData("Prefabs/Map/Map_5_6", 5, 3) },

        { 46, new LevelData("Prefabs/Map/Map_5_7", 5, 3) },

        { 47, new LevelData("Prefabs/Map/Map_5_8", 5, 3) },

        { 48, new LevelData("Prefabs/Map/Map_5_9", 5, 3) },

        { 49, new LevelData("Prefabs/Map/Map_5_10", 5, 3) },

        { 50, new LevelData("Prefabs/Map/Map_5_11", 5, 3) },

        { 51, new LevelData("Prefabs/Map/Map_5_12", 5, 3) },

        { 52, new LevelData("Prefabs/Map/Map_5_13", 5, 3) },

        { 53, new LevelData("Prefabs/Map/Map_5_14", 5, 3) },

        { 54, new LevelData("Prefabs/Map/Map_5_15", 5, 3) },

        { 55, new LevelData("Prefabs/Map/Map_5_16", 5, 3) },

        { 56, new LevelData("Prefabs/Map/Map_5_17", 5, 3) },

        { 57, new LevelData("Prefabs/Map/Map_5_18", 5, 3) },

        { 58, new LevelData("Prefabs/Map/Map_5_19", 5, 3) },

        { 59, new LevelData("Prefabs/Map/Map_5_20", 5, 3) },

        { 60, new LevelData("Prefabs/Map/Map_6_1", 6, 4) },

        { 61, new LevelData("Prefabs/Map/Map_6_2", 6, 4) },

        { 62, new LevelData("Prefabs/Map/Map_6_3", 6, 4) },

        { 63, new LevelData("Prefabs/Map/Map_6_4", 6, 4) },

        { 64, new LevelData("Prefabs/Map/Map_6_5", 6, 4) },

        { 65, new LevelData("Prefabs/Map/Map_6_6", 6, 4) },

        { 66, new LevelData("Prefabs/Map/Map_6_7", 6, 4) },

        { 67, new LevelData("Prefabs/Map/Map_6_8", 6, 4) },

        { 68, new LevelData("Prefabs/Map/Map_6_9", 6, 4) },

        { 69, new LevelData("Prefabs/Map/Map_6_10", 6, 4) },

        { 70, new LevelData("Prefabs/Map/Map_6_11", 6, 5) },

        { 71, new LevelData("Prefabs/Map/Map_6_12", 6, 5) },

        { 72, new LevelData("Prefabs/Map/Map_6_13", 6, 5) },

        { 73, new LevelData("Prefabs/Map/Map_6_14", 6, 5) },

        { 74, new LevelData("Prefabs/Map/Map_6_15", 6, 5) },

        { 75, new LevelData("Prefabs/Map/Map_6_16", 6, 5) },

        { 76, new LevelData("Prefabs/Map/Map_6_17", 6, 5) },

        { 77, new LevelData("Prefabs/Map/Map_6_18", 6, 5) },

        { 78, new LevelData("Prefabs/Map/Map_6_19", 6, 5) },

        { 79, new LevelData("Prefabs/Map/Map_6_20", 6, 5) },

        { 80, new LevelData("Prefabs/Map/Map_7_1", 7, 6) },

        { 81, new LevelData("Prefabs/Map/Map_7_2", 7, 6) },

        { 82, new LevelData("Prefabs/Map/Map_7_3", 7, 6) },

        { 83, new LevelData("Prefabs/Map/Map_7_4", 7, 6) },

        { 84, new LevelData("Prefabs/Map/Map_7_5", 7, 6) },

        { 85, new LevelData("Prefabs/Map/Map_7_6", 7, 6) },

        { 86, new LevelData("Prefabs/Map/Map_7_7", 7, 6) },

        { 87, new LevelData("Prefabs/Map/Map_7_8", 7, 6) },

        { 88, new LevelData("Prefabs/Map/Map_7_9", 7, 6) },

        { 89, new LevelData("Prefabs/Map/Map_7_10", 7, 6) },

        { 90, new LevelData("Prefabs/Map/Map_8_1", 8, 8) },

        { 91, new LevelData("Prefabs/Map/Map_8_2", 8, 8) },

        { 92, new LevelData("Prefabs/Map/Map_8_3", 8, 8) },

        { 93, new LevelData("Prefabs/Map/Map_8_4", 8, 8) },

        { 94, new LevelData("Prefabs/Map/Map_8_5", 8, 8) },

        { 95, new LevelData("Prefabs/Map/Map_9_1", 9, 10) },

        { 96, new LevelData("Prefabs/Map/Map_9_2", 9, 10) },

        { 97, new LevelData("Prefabs/Map/Map_9_3", 9, 10) },

        { 98, new LevelData("Prefabs/Map/Map_9_4", 9, 10) },

        { 99, new LevelData("Prefabs/Map/Map_9_5", 9, 10) },

    };
}
