/*
 * Maps a background color to the menu and to each chapter from 2 through 9, keyed by the chapter
 * number as a string rather than an int.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelFashion
{
    public Color backgroundColor;
    public LevelFashion(Color bgColor)
    {
        backgroundColor = bgColor;
    }
}

public class InfoLevelFashion
{ 
    /// <summary>
    /// Channels are written on a 0–255 scale and the whole Color is divided by 255, so "3" becomes
    /// (1, 0.933, 0.776, 1).
    /// </summary>
    public static Dictionary<string, LevelFashion> allLevelFashion = new Dictionary<string, LevelFashion>
    {
        { "Menu", new LevelFashion(new Color(218,218,218,218)/255)},
        { "2", new LevelFashion(new Color(218,218,218,218)/255)},
        { "3", new LevelFashion(new Color(255,238,198,255)/255)},
        { "4", new LevelFashion(new Color(198,255,205,255)/255)},
        { "5", new LevelFashion(new Color(255,213,198,255)/255)},
        { "6", new LevelFashion(new Color(226,198,255,255)/255)},
        { "7", new LevelFashion(new Color(255,198,198,255)/255)},
        { "8", new LevelFashion(new Color(255,198,216,255)/255)},
        { "9", new LevelFashion(new Color(198,255,243,255)/255)},
    };
}
