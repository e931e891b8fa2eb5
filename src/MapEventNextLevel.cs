/*
 * Delay event that, when it ends, changes the level count and loads the next map.
 */
using UnityEngine;

public class MapEventNextLevel: MapEvent
{
    public override void endEvent()
    {
        Global.self.setLevelCount(-1);
        Global.self.gotoNextMapByLevelCount();
        base.endEvent();
    }
}
