/*
 * Event that spawns count enemies once after its delay and advances the chain in the same frame.
 */
using UnityEngine;

public class MapEventEnemy : MapEvent
{
    public Object enemyPrefab;
    public Transform[] spawnPoints;

    public int count = 1;

    public override void Update()
    {
        if (waitBefore > 0)
        {
            waitBefore -= Time.deltaTime;
            return;
        }

        // endEvent runs even when makeEnemy returns early on a null prefab, so the chain does not
        // stall here.
        makeEnemy();
        endEvent();
    }

    public void makeEnemy()
    {
        if(enemyPrefab == null)
        {
            Debug.LogError("ememyPrefab is null");
            return;
        }

        if(spawnPoints.Length == 0)
        {
            Global.self.CreateMultiEnmeyUniform(enemyPrefab, count);
        }
        else
        {
            // Each enemy picks its point independently, so several enemies may share one point.
            for (int i = 0; i < count; i++)
            {
                Vector2 spawn = spawnPoints[Random.Range(0, spawnPoints.Length)].position;
                Global.self.CreateEnemy(enemyPrefab, spawn);
            }
        }
    }
}
