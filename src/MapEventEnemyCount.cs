/*
 * Gate event: after its delay it holds the chain until at most enemyCount enemies remain; a value
 * of 0 waits for every enemy to die.
 */
using UnityEngine;

public class MapEventEnemyCount : MapEvent
{
    public int enemyCount;

    public override void Update()
    {
        if (waitBefore > 0)
        {
            waitBefore -= Time.deltaTime;
            return;
        }

        if(Global.self.enemies.Count <= enemyCount)
        {
            endEvent();
        }
    }
}
