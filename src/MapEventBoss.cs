/*
 * Event that spawns one boss after its delay and holds the chain until that boss is gone, then
 * advances.
 */
using UnityEngine;

public class MapEventBoss : MapEvent
{
    public Object enemyPrefab;
    public Transform[] spawnPoints;

    private bool created;
    private Transform enemy;

    public override void Update()
    {
        if (waitBefore > 0)
        {
            waitBefore -= Time.deltaTime;
            return;
        }

        if(!created)
        {
            makeBoss();
        }
        else
        {
            // A destroyed boss compares equal to null, which ends the event.
            if (enemy == null)
                endEvent();
        }
    }

    void makeBoss()
    {
        if(enemyPrefab != null)
        {
            // With no spawn points, Global picks the position; otherwise one point is chosen at
            // random.
            if (spawnPoints.Length == 0)
            {
                enemy = Global.self.CreateEnemyAtRange(enemyPrefab);
            }
            else
            {
                Vector2 spawn = spawnPoints[Random.Range(0, spawnPoints.Length)].position;
                enemy = Global.self.CreateEnemy(enemyPrefab, spawn);
            }
        }

        created = true;

        // created is already true, so a failed spawn ends the event instead of retrying every
        // frame.
        if (enemy == null)
        {
            Debug.LogError("Couldn't create boss, continue with events");
            endEvent();
        }
    }
}
