/*
 * Base step in the map's event chain: once enabled, it waits waitBefore seconds, then disables
 * itself and asks MapControl to enable the next event.
 */
using UnityEngine;


[RequireComponent(typeof(MapControl))]
public class MapEvent : MonoBehaviour
{
    [HideInInspector]
    public MapControl control;

    public float waitBefore = 1;

    void Start()
    {
        control = GetComponent<MapControl>();
    }

    public virtual void Update()
    {
        if (waitBefore > 0)
        {
            waitBefore -= Time.deltaTime;
            return;
        }

        endEvent();
    }

    public virtual void endEvent()
    {
        enabled = false;
        control.gotoNextEvent();
    }
}
