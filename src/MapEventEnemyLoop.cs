/*
 * Repeating spawn event: its first wave also advances the chain, yet it stays enabled and keeps
 * spawning until stopLoopEvents disables it.
 */
using UnityEngine;
using System;

public class MapEventEnemyLoop : MapEventEnemy
{
    public int maxEnemyCount = 10;
    public float loopTime = 2;
    public float loopTimeRnd = 1;

    private bool isLooping;
    public float loopTimeCurr;
    private EnemyName targetEnemyName;

    public override void Update()
    {
        if (waitBefore > 0)
        {
            waitBefore -= Time.deltaTime;
            return;
        }

        if (!isLooping)
        {
            makeEnemy();

            isLooping = true;
            loopTimeCurr = loopTime;

            control.gotoNextEvent();

            // A throwaway instance is spawned only to read its enemyName; it is then destroyed and
            // taken off Global's enemy list.
            Transform t = Global.self.CreateEnemy(enemyPrefab, Vector3.one);
            EnemyScript enemyScript = t.GetComponent<EnemyScript>();
            if (enemyScript == null)
            {
                Debug.LogError(String.Format("{0} have not EnemyScript", enemyPrefab.name));
            }
            else
                targetEnemyName = enemyScript.enemyName;
            Destroy(t.gameObject);
            Global.self.removeEnemyFromList(t);
        }

        // An enemy named None gives nothing to count, so only the first wave spawns.
        if (targetEnemyName == EnemyName.none)
            return;

        if (loopTimeCurr > 0)
        {
            // Spawning speeds up with the level count: at level 5 the factor is 0.09 × 3 + 1 =
            // 1.27, so a 2 s wait lasts about 1.57 s.
            float changeScale = 0.09f * Mathf.Max(0, (Global.self.curLevelCount - 2)) + 1;
            loopTimeCurr -= Time.deltaTime * changeScale;
            return;
        }

        // The next wait is random between loopTime - loopTimeRnd and loopTime + loopTimeRnd, which
        // is 1 to 3 s with the defaults.
        loopTimeCurr = UnityEngine.Random.Range(loopTime - loopTimeRnd, loopTime + loopTimeRnd);

        int currEnemyCount = 0;
        for (int i = 0; i < Global.self.enemies.Count; ++i)
        {
            Transform t = Global.self.enemies[i];
            EnemyScript enemyScript = t.GetComponent<EnemyScript>();
            if (enemyScript.enemyName == targetEnemyName)
                currEnemyCount += 1;
        }
        // The cap is checked before each wave, so a wave of count enemies can push the total above
        // maxEnemyCount.
        if (currEnemyCount >= maxEnemyCount)
            return;


        makeEnemy();
    }
}
