/*
 * Drives one map scene: it scales marked sprites in when the map is shown and out when it is
 * hidden, runs the MapEvent components on the same object one at a time, and spawns timed
 * power-ups through Global. Start gathers tagged children as enemy spawn ranges, camera centers
 * and player spawns, then disables every event and enables the first. Each event calls
 * gotoNextEvent when it is done. showMap must run before updateShowMap, because it records the
 * scales the show animation returns to; a finished show loads the map and places the player.
 * hideMap stops all events, and a finished hide destroys the map.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapControl : MonoBehaviour
{
    //地图进场和退场相关
    [Header("地图进场和退场相关 : ")]
    [Space(10)]

    public Transform[] hideMapSprites;
    /// <summary>
    /// Target scale for hidden sprites: showMap starts them at this size, and the hide animation
    /// grows them to it.
    /// </summary>
    public float hideSpriteScale = 50;
    public float hideSpriteSpeed = 5;
    public float showSpriteSpeed = 5;
    /// <summary>
    /// Set by hideMap and cleared by updateHideMap once every sprite reaches hideSpriteScale.
    /// </summary>
    bool mapHide;
    Vector3[] hideMapInitialScale;
    bool mapShow;

    //限制相机位置的参数
    [Header("限制相机位置 : ")]
    [Space(10)]

    public Vector2 cameraXLimit;
    public Vector2 cameraYLimit;

    //出现升级道具的相关参数
    [Header("出现升级道具相关 : ")]
    [Space(10)]

    public float powerUpTimer = 10;
    /// <summary>
    /// Counts down only while no power-up exists, so the next one appears powerUpTimer seconds
    /// after the last one is gone.
    /// </summary>
    float powerUpTimerCur = 10;
    public float killAfter = 10;
    Transform powerUp;
    float killAfterCurr;
    public bool isUpdatePowerup = true;

    [HideInInspector]
    public Transform[] playerSpawn;
    [HideInInspector]
    public Transform[] cameraCenter;
    [HideInInspector]
    public GameObject[] enemySpawnRange;

    MapEvent[] eventList;
    int currentEvent;

    void Start ()
    {
        // A zero limit means no limit, so both ends become infinite.
        if (cameraXLimit == Vector2.zero)
        {
            cameraXLimit.x = float.NegativeInfinity;
            cameraXLimit.y = float.PositiveInfinity;
        }

        if (cameraYLimit == Vector2.zero)
        {
            cameraYLimit.x = float.NegativeInfinity;
            cameraYLimit.y = float.PositiveInfinity;
        }

        enemySpawnRange = Utils.FindGameObjectsWithTagUnderTargetGo(this.gameObject, "EnemySpawn");

        GameObject[] cameraCenterGoList = Utils.FindGameObjectsWithTagUnderTargetGo(this.gameObject, "CameraCenter");
        cameraCenter = new Transform[cameraCenterGoList.Length];
        for (int i = 0; i < cameraCenterGoList.Length; ++i)
        {
            cameraCenter[i] = cameraCenterGoList[i].transform;
        }

        GameObject[] playerSpawnGoList = Utils.FindGameObjectsWithTagUnderTargetGo(this.gameObject, "Respawn");
        playerSpawn = new Transform[playerSpawnGoList.Length];
        for (int i = 0; i < playerSpawnGoList.Length; ++i)
        {
            playerSpawn[i] = playerSpawnGoList[i].transform;
        }

        //取得关卡里全部的事件，id在inspector里面能直接看到
        eventList = this.GetComponents< MapEvent>();

        if(eventList.Length > 0)
        {
            // Every event is disabled so that only the one gotoNextEvent enables will run;
            // currentEvent starts at -1 so the first call enables index 0.
            foreach (MapEvent mapEvent in eventList)
                mapEvent.enabled = false;
            currentEvent = -1;

            gotoNextEvent();
        }  
        
        
        powerUpTimerCur = powerUpTimer;


        // The level key is the second '_'-separated part of the object name, e.g. "A_B_C" gives
        // "B"; a name without '_' leaves the camera colour unchanged.
        string goName = this.gameObject.name;
        string[] strList = goName.Split('_');
        if (strList != null && strList.Length  >= 2)
        {
            string curLevelName = strList[1];
            if (InfoLevelFashion.allLevelFashion.ContainsKey(curLevelName))
            {
                LevelFashion curLevelFashion = InfoLevelFashion.allLevelFashion[curLevelName];
                Color color = curLevelFashion.backgroundColor;
                Camera.main.backgroundColor = color;
            }
        }
    }
	
	void Update ()
    {
        if (powerUpTimerCur > 0 && powerUp == null && isUpdatePowerup)
        {
            powerUpTimerCur -= Time.deltaTime;

            // Example with both times at 10: a power-up appears after 10 s, is removed 10 s later
            // if still present, and the next one appears 10 s after that.
            if(powerUpTimerCur <= 0)
            {
                powerUpTimerCur = powerUpTimer;
                powerUp = Global.self.CreatePowerup();

                killAfterCurr = killAfter;
            }
        }

        // A power-up destroyed elsewhere compares equal to null here, which ends its removal
        // countdown.
        if(powerUp != null)
        {
            killAfterCurr -= Time.deltaTime;
            if(killAfterCurr <= 0)
            {
                powerUp.GetComponent<PowerUpScript>().Remove();
                powerUp = null;
            }
        }
        updateHideMap();
        updateShowMap();
    }


    /// <summary>
    /// Called by each finished event; past the last event it only increments the index, so the
    /// chain stays stopped.
    /// </summary>
    public void gotoNextEvent()
    {
        currentEvent++;
        if (currentEvent >= eventList.Length)
            return;

        eventList[currentEvent].enabled = true;
    }

    /// <summary>
    /// With all false, every event except the current one is disabled, which stops looping events
    /// that stayed enabled after advancing the chain.
    /// </summary>
    public void stopLoopEvents(bool all = false)
    {
        foreach (MapEvent mapEvent in eventList)
            if (all || mapEvent != eventList[currentEvent])
                mapEvent.enabled = false;
    }

    void updateShowMap()
    {
        if (!mapShow)
            return;

        //地图显示
        bool showed = true;
        for (int i = 0; i < hideMapSprites.Length; i++)
        {
            Transform t = hideMapSprites[i];

            // Lerp alone only approaches the target, so MoveTowards adds at least one unit per
            // second to make it arrive. E.g. x from 50 toward 1 at speed 5 and 0.02 s: Lerp gives
            // 45.1, then MoveTowards gives 45.08.
            t.localScale = Vector3.Lerp(t.localScale, hideMapInitialScale[i], Time.deltaTime * showSpriteSpeed);
            t.localScale = Vector3.MoveTowards(t.localScale, hideMapInitialScale[i], Time.deltaTime);

            //z方向暂时还没做动画
            if (t.localScale.x > hideMapInitialScale[i].x)
                showed = false;
        }

        // The show ends once every sprite's x has come down to its saved scale.
        mapShow = !showed;
        
        if(!mapShow)
        {
            //地图显示完毕，场景已经切换
            Global.self.OnMapLoad();
            CreatePlayerInRandomSpawn();
        }
    }

    //随机在当前场景生成player
    public void CreatePlayerInRandomSpawn()
    {
        if(playerSpawn.Length > 0)
        {
            // Random.Range with ints excludes the upper bound, so any index it returns is valid.
            Vector3 bornPos =  playerSpawn[Random.Range(0, playerSpawn.Length)].position;
            Global.self.CreatePlayer(bornPos);
        }
    }

    void updateHideMap()
    {
        if (!mapHide)
            return;

        //地图隐藏
        bool hideMap = true;
        foreach (var t in hideMapSprites)
        {
            // Grows linearly at hideSpriteSpeed units per second; going from 1 to 50 at a speed of
            // 5 takes 9.8 s.
            t.localScale = Vector3.MoveTowards(t.localScale, (Vector3.one * hideSpriteScale), Time.deltaTime * hideSpriteSpeed);
            if (t.localScale.x < hideSpriteScale)
                hideMap = false;
        }

        mapHide = !hideMap;

        if (!mapHide)
        {
            //地图隐藏完成,删除当前地图
            Global.self.OnMapRemove();
            // DestroyImmediate removes the object within this call rather than at the end of the
            // frame.
            DestroyImmediate(gameObject); //不要用Destroy
        }
    }

    public void hideMap()
    {
        mapHide = true;

        stopLoopEvents(true);
    }

    public void showMap()
    {
        mapShow = true;
        // Saves each sprite's current scale as the target the show animation returns to, then
        // enlarges the sprite to hideSpriteScale.
        hideMapInitialScale = new Vector3[hideMapSprites.Length];
        int i = 0;
        foreach (var t in hideMapSprites)
        {
            hideMapInitialScale[i++] = t.localScale;
            t.localScale = Vector3.one * hideSpriteScale;
        }

        gameObject.SetActive(true);
    }
}
