/*
 * Delay event that disables every other event, which ends looping spawns, and then advances.
 */
using UnityEngine;

public class MapEventStopLoop : MapEvent
{
    public override void endEvent()
    {
        control.stopLoopEvents(false);
        base.endEvent();
    }
}
