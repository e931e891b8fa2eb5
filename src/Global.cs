/*
 * Central scene-wide controller, reached through the static self accessor, which finds the object
 * tagged "Global" on first use and caches it. It loads and saves the passed-level count through
 * PlayerPrefs. Each frame it moves and shakes the camera rig. It spawns and tracks the player, the
 * heart, enemies and powerups. Map changes are a handshake: gotoNextMap sets oldMapHideAnim and
 * asks the current MapControl to hide; OnMapRemove then calls loadMap, which sets newMapShowAnim;
 * OnMapLoad clears it and hides the blocking screen. While either flag is set, further map changes
 * are refused.
 */
using UnityEngine;
using System.Collections.Generic;

//
// 全局脚本管理
// 


public class Global : MonoBehaviour {

    /// <summary>
    /// Signature for listeners that setLevelCount calls with the new level number whenever it
    /// raises passedLevelCount.
    /// </summary>
    public delegate void PassLevelCallBack(int level);

    /// <summary>
    /// Backing field for self; it stays null until an object tagged "Global" exists when self is
    /// read.
    /// </summary>
    private static Global _self;

    [Header("Menu界面相关 : ")]
    [Space(10)]
    public Transform menuMap;
    /// <summary>
    /// Activated at the start of every map switch and deactivated only in OnMapLoad, so it covers
    /// the whole fade-out and fade-in.
    /// </summary>
    public GameObject gotoMapBlockScreen;
    [Header("设置第一关地图相关 : ")]
    [Space(10)]
    public bool loadLevelFirst;
    public Transform firstLoad;

    [Header("地图相关 : ")]
    [Space(10)]
    private Transform currMap;
    [HideInInspector]
    public MapControl mapScript;
    [HideInInspector]
    public Transform nextMap;
    /// <summary>
    /// Both flags stay set from their start until OnMapRemove or OnMapLoad clears them, and
    /// gotoNextMap refuses to run while either is set.
    /// </summary>
    private bool oldMapHideAnim = false;
    private bool newMapShowAnim = false;

    [Header("Plane相关 : ")]
    [Space(10)]
    public MeshRenderer mapPlane;
    public Transform planes;

    [Header("玩家相关 : ")]
    [Space(10)]
    public Transform player;
    public Transform powerup;
    public Transform powerupRandomWeapon;
    public Transform powerupRandomBullet;
    public Transform heart;
    [HideInInspector]
    public Transform _heart;
    [HideInInspector]
    public Transform playerInstance;

    [HideInInspector]
    public List<Transform> enemies = new List<Transform>();
    [HideInInspector]
    public List<Transform> powerups = new List<Transform>();

    public Transform explosion;

    [Header("相机移动相关 : ")]
    [Space(10)]
    public Transform cameras;
    /// <summary>
    /// MoveCameras does nothing unless this is true.
    /// </summary>
    public bool lockCamera;

    /// <summary>
    /// Per-frame camera step is cameraSpeed × deltaTime × remaining distance, capped at
    /// cameraSpeedMax.
    /// </summary>
    public float cameraSpeed;
    public float cameraSpeedMax;

    [Header("相机震动相关 : ")]
    [Space(10)]
    //震动频率
    public float shakeInterval = 0.2f;
    //震动强度
    public float shakePower = 0.1f;
    //震动次数
    public int shakeFolloffTime = 1;

    /// <summary>
    /// Seconds left until the next shake step.
    /// </summary>
    float shakeIntCurr;
    /// <summary>
    /// Shake steps still to play; it also scales each offset, so successive shakes shrink.
    /// </summary>
    int shakeFolloff = 0;

    [Header("游戏配置相关 : ")]
    [Space(10)]
    public float enemyGeneratePowerupRatio = 0.1f;
    public string encryptDataKey = "ENCRYPT_DATA_KEY_PLACEHOLDER";
    public float awardMultipleRatio = 0.5f;

    // 重新读入存档时使用
    public int passedLevelCount = 0;
    /// <summary>
    /// Key under which passedLevelCount is stored in PlayerPrefs.
    /// </summary>
    const string kLevelCountKey = "LevelCount";
    // 当前关卡编号
    [HideInInspector]
    public int curLevelCount = -1;
    [HideInInspector]
    public int levelCountMax
    {
        get
        {
            return InfoLevel.allLevels.Count;
        }
    }

    public PassLevelCallBack onPassLevelCallBack;

    /// <summary>
    /// Position GotoMenuMap snaps the camera rig and planes to before showing the menu.
    /// </summary>
    Vector3 defaultPos = new Vector3(0f, 0f, -10f);

    /// <summary>
    /// Multiplier applied to the next award in GetRandomAward, which resets it to 1 afterwards.
    /// </summary>
    int awardMultipleNum = 1;

    /// <summary>
    /// Returns the cached instance, or looks it up by tag when the cache is null; returns null if
    /// no tagged object exists.
    /// </summary>
    public static Global self
    {
        get
        {
            if (_self == null)
            {
                GameObject go = GameObject.FindGameObjectWithTag("Global");
                if (go == null)
                {
                    _self = null;
                }
                else
                {
                    _self = go.GetComponent<Global>();
                }

            }
            return _self;
        }
    }

    /// <summary>
    /// Progress is loaded in Awake so it is ready before any Start method reads it.
    /// </summary>
    void Awake()
    {
        LoadUserConfigData();

        Application.targetFrameRate = 60;
    }

    void AssetUserConfigParameter()
    {
    }

    // 读取关卡进度
    void LoadUserConfigData()
    {
        // GetInt returns 0 when the key is absent, so a first run starts with no levels passed;
        // the value is written straight back.
        passedLevelCount = PlayerPrefs.GetInt(kLevelCountKey);

        SaveUserConfigData();
    }

    // 保存进度
    void SaveUserConfigData()
    {
        PlayerPrefs.SetInt(kLevelCountKey, passedLevelCount);
        // Saving progress also saves the player's item data.
        PlayerDatas.self.Save();
    }

    void Start()
    {
        if (loadLevelFirst)
        {
            loadMap(firstLoad);
            UIManager.self.CreateUILogic(UILogicGlobalEnum.PnlFight);
        }
        else
        {
            loadMap(menuMap);
            UIManager.self.OnOpenStartMenu();

            // Clears any player, heart, enemies and enemy bullets left in the scene before the
            // menu is used.
            ResetEnemiesAndPlayer();
        }
    }

    void Update()
    {
        MoveCameras();
        shakeCamera();
    }

    // 设置当前关卡
    public void setLevelCount(int amount = -1)
    {
        if (amount == -1)
        {
            curLevelCount++;
        } else
        {
            curLevelCount = amount;
        }

        if (curLevelCount > passedLevelCount)
        {
            passedLevelCount = curLevelCount;
            SaveUserConfigData();

            if (onPassLevelCallBack != null)
            {
                onPassLevelCallBack(curLevelCount);
            }
        }
    }

    public Explosion makeExplosion()
    {
        // Returns the new explosion's Explosion component; the caller positions it.
        Transform explosionObj = Instantiate(explosion);

        return explosionObj.GetComponent<Explosion>();
    }

    // 重置敌人 和 玩家
    public void resetAll()
    {
    }

    public void OnExitClick()
    {
        Audio.playClick();
        Application.Quit();
    }


    /// <summary>
    /// Starts a switch to the given map prefab and returns true, or returns false without side
    /// effects while a fade is running. isMenuMap only controls the fog effect.
    /// </summary>
    public bool gotoNextMap(Transform map, bool isMenuMap = false)
    {
        // 地图淡入淡出过程中，地图不能再切换
        if (oldMapHideAnim || newMapShowAnim)
        {
            return false;
        }

        gotoMapBlockScreen.SetActive(true);
        oldMapHideAnim = true;
        nextMap = map;

        if (currMap != null)
            currMap.GetComponent<MapControl>().hideMap();
        // Clears the player, heart, enemies, enemy bullets and powerups before the new map
        // arrives.
        ResetAll();

        OpenFogOfWarEffect(isMenuMap);
        return true;
    }

    /// <summary>
    /// Uses curLevelCount as the key into InfoLevel.allLevels. Example: with 5 levels, 4 loads
    /// allLevels[4], while 5 swaps the fight panel for the level panel and returns to the menu map.
    /// </summary>
    public bool gotoNextMapByLevelCount()
    {
        if (curLevelCount >= levelCountMax)
        {
            UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlFight);
            UIManager.self.CreateUILogic(UILogicGlobalEnum.PnlLevel);
            return GotoMenuMap();
        } else
        {
            LevelData levelData = InfoLevel.allLevels[curLevelCount];
            if (levelData == null)
            {
                Debug.LogError($"InfoLevel 缺少 {curLevelCount}, 检查InfoLevel");
            }

            string path = levelData.path;
            // Loads the level's map prefab by its Resources-relative path.
            Transform tempMap = Resources.Load<Transform>(path);
            return gotoNextMap(tempMap);
        }
    }

    /// <summary>
    /// Second half of a switch: instantiates the prefab, keeps its name, and resets scale. Then it
    /// starts MapControl.showMap and sets newMapShowAnim until OnMapLoad.
    /// </summary>
    void loadMap(Transform map)
    {
        DestroyImmediate(currMap);

        nextMap = map;  // 动态加载的资源需要再give一遍

        currMap = Instantiate(map.transform);
        // 修改map的名字为prefab路径
        currMap.name = map.transform.name;
        currMap.localScale = Vector3.one;
        //解决不激活就获取不了地图中心点的问题 
        currMap.gameObject.SetActive(false);
        // Cached for the camera and spawn methods, which all read map settings through it.
        mapScript = currMap.GetComponent<MapControl>();
        mapScript.showMap();
        newMapShowAnim = true;
    }

    /// <summary>
    /// Unlike gotoNextMapByLevelCount, this leaves curLevelCount unchanged and ignores whether
    /// gotoNextMap accepted the switch.
    /// </summary>
    public void gotoNextMapByIndex(int index)
    {
        if (index >= levelCountMax)
        {
            Debug.LogError($"gotoNextMapByIndex 失败，index : {index}, levelCountMax : {levelCountMax}");
        }

        if (!InfoLevel.allLevels.ContainsKey(index))
        {
            Debug.LogError($"InfoLevel 配置文件有问题，找不到 {index}");
            return;
        }

        LevelData levelData = InfoLevel.allLevels[index];
        if (levelData == null)
        {
            Debug.LogError($"InfoLevel 缺少 {index}, 检查InfoLevel");
        }
        string path = levelData.path;

        Transform tempMap = Resources.Load<Transform>(path);
        gotoNextMap(tempMap);
    }

    /// <summary>
    /// Computes a target for the camera rig, clamps it to the map limits, then eases toward it.
    /// Without a player it centres on the Respawn-tagged object, or on the origin, by setting the
    /// position directly.
    /// </summary>
    void MoveCameras()
    {
        if (!lockCamera) return;
        if (!mapScript) return;	// 子场景未载入

        Vector3 newPos;
        if (playerInstance == null)
        {
            GameObject respawn = GameObject.FindGameObjectWithTag("Respawn");
            if (respawn != null)
            {
                Vector3 respawnPos = respawn.transform.position;
                newPos = new Vector3(respawnPos.x, respawnPos.y, Camera.main.transform.position.z);
            } else
            {
                newPos = new Vector3(0, 0, Camera.main.transform.position.z);
            }
            
            cameras.position = newPos;
        }
        else
        {
            Vector3 playerPos = playerInstance.position;

            //场景战斗范围允许移动的话，保持玩家在场景中心
            if (mapScript.cameraCenter.Length > 0)
            {
                // Squared distances give the same nearest centre as real distances without square
                // roots.
                float minDisUp = Vector3.SqrMagnitude(mapScript.cameraCenter[0].position - playerInstance.position);
                int minIndex = 0;
                for (int i = 1; i < mapScript.cameraCenter.Length; i++)
                {
                    float tempDis = Vector3.SqrMagnitude(mapScript.cameraCenter[i].position - playerInstance.position);

                    if (tempDis < minDisUp)
                    {
                        minDisUp = tempDis;
                        minIndex = i;
                    }

                }

                // Moves the target halfway from the player toward the nearest centre. Example:
                // player x 10 and centre x 4 give 10 − 6 × 0.5 = 7.
                playerPos.x -= (playerPos.x - mapScript.cameraCenter[minIndex].position.x) * 0.5f;
                playerPos.y -= (playerPos.y - mapScript.cameraCenter[minIndex].position.y) * 0.5f;
            }

            newPos = new Vector3(playerPos.x, playerPos.y, cameras.transform.position.z); // 保持z为定值
        }

        // 场景边缘限制
        if (mapScript.cameraXLimit != Vector2.zero)
        {
            newPos.x = Mathf.Clamp(newPos.x, mapScript.cameraXLimit.x, mapScript.cameraXLimit.y);
        }
        if (mapScript.cameraYLimit != Vector2.zero)
        {
            newPos.y = Mathf.Clamp(newPos.y, mapScript.cameraYLimit.x, mapScript.cameraYLimit.y);
        }

        // 相机位置过渡
        float dist = Vector3.Distance(cameras.transform.position, newPos);
        float speed = cameraSpeed * Time.deltaTime * dist;
        speed = Mathf.Clamp(speed, 0f, cameraSpeedMax);
        Vector3 pos = Vector3.MoveTowards(cameras.transform.position, newPos, speed);
        cameras.transform.position = pos;

        // 保持planes在镜头的最前方
        Vector2 newPlanesPos2 = Camera.main.ViewportToWorldPoint(Vector3.one / 2);

        planes.transform.position = new Vector3(newPlanesPos2.x, newPlanesPos2.y, planes.transform.position.z);
    }

    /// <summary>
    /// Every shakeInterval seconds, adds a random offset within radius shakePower × remaining
    /// steps. Example: 3 steps at power 0.1 give offsets up to 0.3, 0.2, then 0.1. MoveCameras
    /// pulls the rig back toward its target between steps.
    /// </summary>
    void shakeCamera()
    {
        if (shakeFolloff <= 0) return;
        // cameras的震动表现是平滑的
        shakeIntCurr -= Time.deltaTime;
        if (shakeIntCurr <= 0)
        {
            shakeIntCurr = shakeInterval;

            Vector2 shakeOffset = Random.insideUnitCircle * shakePower * shakeFolloff;
            cameras.transform.position += new Vector3(shakeOffset.x, shakeOffset.y, 0);

            shakeFolloff--;

            shakeFolloff = Mathf.Max(shakeFolloff, 0);
        }
    }

    // 设置相机震动次数
    public void setCameraShake(int amount = -1)
    {
        if (amount == -1)
        {
            shakeFolloff = shakeFolloffTime;
        }
        else
        {
            shakeFolloff = amount;
        }
    }

    //
    // 玩家治疗组
    //
    public Transform CreateHeart()
    {
        Vector3 spawnPos = new Vector3();
        if (GetPositionInSpawnRange(ref spawnPos))
        {
            Transform heartGO = Instantiate(heart);
            heartGO.position = spawnPos;
            _heart = heartGO;
            return heartGO;
        }

        return null;
    }

    /// <summary>
    /// Returns a point on a ring around the player whose radius is twice the player's
    /// CircleCollider2D radius times its x scale. The direction is normalized, so the point lies on
    /// the ring; radius 0.5 at scale 1 gives a point 1 unit away. Returns false with no player.
    /// </summary>
    public bool GetPositionInPlayerRange(ref Vector3 resPos)
    {
        resPos = Vector3.zero;

        if (playerInstance != null)
        {
            var collider = playerInstance.GetComponent<CircleCollider2D>();

            Vector2 rand = Random.insideUnitCircle.normalized * collider.radius * playerInstance.localScale.x * 2;
            rand += new Vector2(playerInstance.position.x, playerInstance.position.y);
            resPos = rand;
            return true;
        }

        return false;
    }

    //
    // 敌人
    //

    // 从EnemySpawnRange选择区域出生Enemy
    public bool GetPositionInSpawnRange(ref Vector3 resPos, int spawnIndex = -1)
    {
        resPos = Vector3.zero;

        if (mapScript == null || mapScript.enemySpawnRange == null || mapScript.enemySpawnRange.Length == 0)
        {
            return false;
        }
        int maxTries = 3;
        Transform spawnPoint = null;
        while (maxTries > 0 && spawnPoint == null)
        {
            Transform randPointTemp = null;
            if (spawnIndex == -1)
            {
                randPointTemp = mapScript.enemySpawnRange[Random.Range(0, mapScript.enemySpawnRange.Length)].transform;
            }
            else if (spawnIndex >= 0 && spawnIndex < mapScript.enemySpawnRange.Length)
            {
                randPointTemp = mapScript.enemySpawnRange[spawnIndex].transform;
            } else
            {
                Debug.LogError($"传入Index 超过范围, {spawnIndex} : {mapScript.enemySpawnRange.Length}" );
                return false;
            }


            var collider = randPointTemp.GetComponent<CircleCollider2D>();
            if (collider == null)
            {
                Debug.LogError($"{randPointTemp.name} 找不到 CircleCollider2D");
            }
            else
            {
                spawnPoint = randPointTemp;
                break;
            }

            maxTries--;
        }


        if (spawnPoint != null)
        {

            var collider = spawnPoint.GetComponent<CircleCollider2D>();

            // Uniform point inside the collider circle scaled by the range's x scale. Example:
            // radius 1 at scale 2 lands within 2 units of the range's position.
            Vector2 rand = Random.insideUnitCircle * collider.radius * spawnPoint.localScale.x;
            rand += new Vector2(spawnPoint.position.x, spawnPoint.position.y);
            resPos = rand;
            return true;
        }

        return false;
    }


    //
    // Power up
    //
    public Transform CreatePowerup()
    {
        Vector3 spawnPos = new Vector3();
        if (GetPositionInSpawnRange(ref spawnPos))
        {
            Transform powerupGO = Instantiate(powerup);
            powerupGO.position = spawnPos;
            powerups.Add(powerupGO);
            return powerupGO;
        }

        return null;
    }

    /// <summary>
    /// Places a powerup at the given position with no range check and tracks it.
    /// </summary>
    public Transform CreatePowerupInPos(Vector3 pos)
    {
        Transform powerupGO = Instantiate(powerup);
        powerupGO.position = pos;
        powerups.Add(powerupGO);
        return powerupGO;
    }

    /// <summary>
    /// Both random powerups spawn on the ring around the player and return null when there is no
    /// player.
    /// </summary>
    public Transform CreatePowerupWithRandomWeapon()
    {
        Vector3 spawnPos = new Vector3();

        if (GetPositionInPlayerRange(ref spawnPos))
        {
            Transform powerupGO = Instantiate(powerupRandomWeapon);
            powerupGO.position = spawnPos;
            powerups.Add(powerupGO);
            return powerupGO;
        }

        return null;
    }

    public Transform CreatePowerupWithRandomBullet()
    {
        Vector3 spawnPos = new Vector3();

        if (GetPositionInPlayerRange(ref spawnPos))
        {
            Transform powerupGO = Instantiate(powerupRandomBullet);
            powerupGO.position = spawnPos;
            powerups.Add(powerupGO);
            return powerupGO;
        }

        return null;
    }


    //
    // Enemy 出生改变为随即区域出生
    //
    public Transform CreateEnemyAtRange(Object enemyPrefab)
    {
        Vector3 spawnPos = new Vector3();

        if (GetPositionInSpawnRange(ref spawnPos))
        {
            return CreateEnemy(enemyPrefab, spawnPos);
        }

        return null;

    }

    // 在场景中创造出多个数量的enemy
    public void CreateMultiEnmeyUniform(Object enemyPrefab, int count)
    {
        int rangeLength = mapScript.enemySpawnRange.Length;

        int posIndex = 0;
        for (int i = count; i > 0; i--)
        {
            Vector3 spawnPos = new Vector3();
            if (GetPositionInSpawnRange(ref spawnPos, posIndex))
            {
                CreateEnemy(enemyPrefab, spawnPos);
            }

            posIndex += 4;
            posIndex += Random.Range(0, 4);

            posIndex = posIndex % rangeLength;
        }

    }


    //
    //公共方法
    // 
    public Transform CreateEnemy(Object enemyPrefab, Vector2 position)
    {
        if (enemyPrefab == null)
        {
            Debug.LogError("Can't make enemy, prefab is null");
            return null;
        }

        GameObject enemyObj = Instantiate(enemyPrefab) as GameObject;
        Transform enemy = enemyObj.transform;

        enemy.position = position;
        enemy.gameObject.SetActive(true);

        enemies.Add(enemy);
        return enemy;
    }

    /// <summary>
    /// Removes the enemy from tracking only; it does not destroy it.
    /// </summary>
    public void removeEnemyFromList(Transform enemy)
    {
        enemies.Remove(enemy);
    }

    //
    // 玩家组
    //
    public void CreatePlayer(Vector2 position)
    {
        if (playerInstance != null) return;	//已经存在

        Transform newPlayer = Instantiate(player);
        newPlayer.position = position;
        playerInstance = newPlayer;
    }


    // Reset 一层级的摧毁，生成
    public void ResetAll()
    {
        ResetEnemiesAndPlayer();
        ResetPowerup();
    }


    /// <summary>
    /// Lets each surviving powerup run its own Remove, skips destroyed ones, then empties the list.
    /// </summary>
    public void ResetPowerup()
    {
        foreach (var powerup in powerups)
        {
            if (powerup == null)
                continue;
            powerup.GetComponent<PowerUpScript>().Remove();
        }
        powerups.Clear();
    }

    /// <summary>
    /// Both methods only toggle the map's isUpdatePowerup flag and do nothing before a map is
    /// loaded.
    /// </summary>
    public void PauseCreatePowerup()
    {
        if (mapScript != null)
            mapScript.isUpdatePowerup = false;
    }

    public void StartCreatePowerup()
    {
        if (mapScript != null)
            mapScript.isUpdatePowerup = true; ;
    }

    /// <summary>
    /// Besides tracked enemies, this destroys every EnemyScript and EnemyBullet object found in the
    /// scene, including ones not in the list.
    /// </summary>
    public void ResetEnemiesAndPlayer()
    {
        ResetPlayerAndHeart();

        foreach (var enemy in enemies)
        {
            if (enemy == null)
                continue;
            Destroy(enemy.gameObject);
        }
        enemies.Clear();

        // 敌人子弹
        EnemyScript[] templist = GameObject.FindObjectsOfType<EnemyScript>();

        for (int i = 0; i < templist.Length; i++)
        {
            Destroy(templist[i].gameObject);
        }

        EnemyBullet[] tempbulletlist = GameObject.FindObjectsOfType<EnemyBullet>();

        for (int i = 0; i < tempbulletlist.Length; i++)
        {
            Destroy(tempbulletlist[i].gameObject);
        }
    }

    /// <summary>
    /// The references are cleared right after Remove is requested, so CreatePlayer and CreateHeart
    /// stop seeing the old objects at once.
    /// </summary>
    public void ResetPlayerAndHeart()
    {

        // Player
        if (playerInstance != null)
        {
            playerInstance.GetComponent<PlayerScript>().Remove();
            playerInstance = null;
        }

        // Heart
        if (_heart != null)
        {
            _heart.GetComponent<HeartScript>().Remove();
            _heart = null;
        }
    }


    // 地图被销毁时
    public void OnMapRemove()
    {
        currMap = null;	// 删去销毁地图的引用
        oldMapHideAnim = false;	// 地图销毁完，上一地图已被淡出

        loadMap(nextMap);
    }

    // 地图被载入时
    public void OnMapLoad()
    {
        newMapShowAnim = false;	// 地图载入完，新地图已经淡入

        gotoMapBlockScreen.SetActive(false);

        if (IsInGuiding())
        {
            UIGuideMgr.self.Guide(GuideState.Move);
        }
    }

    /// <summary>
    /// Snaps the camera rig and planes to defaultPos and passes true so the menu map gets no fog.
    /// </summary>
    public bool GotoMenuMap()
    {
        cameras.position = defaultPos;
        planes.transform.position = defaultPos;
        return gotoNextMap(menuMap, true);
    }


    //
    // AI 相关
    //
    public GameObject GetRandomEnemy()
    {
        if (enemies != null && enemies.Count > 0)
        {
            for (int i = 0; i < enemies.Count; ++i)
            {
                Transform enemy = enemies[i];
                if (enemy != null)
                {                
                    EnemyScript enemyScript = enemy.GetComponent<EnemyScript>();
                    if (enemyScript != null && !enemyScript.IsDead())
                    {
                        return enemy.gameObject;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Linear scan for the live enemy closest to the player; returns null as soon as a live enemy
    /// is found while no player exists.
    /// </summary>
    public GameObject GetNearestEnemy()
    {
        GameObject enemyObj = null;

        if (enemies != null && enemies.Count > 0)
        {
            float distance = float.MaxValue;
            for (int i = 0; i < enemies.Count; ++i)
            {
                Transform enemy = enemies[i];
                if (enemy != null)
                {
                    EnemyScript enemyScript = enemy.GetComponent<EnemyScript>();
                    if (enemyScript != null && !enemyScript.IsDead())
                    {
                        Vector2 p1 = enemy.transform.position;
                        Vector2 p2 = Vector2.zero;
                        if (playerInstance != null)
                        {
                            p2 = playerInstance.position;
                        } else
                        {
                            return enemyObj;
                        }
                        float d = Vector2.Distance(p1, p2);
                        if (d < distance)
                        {
                            distance = d;
                            enemyObj = enemy.gameObject;
                        }
                    }
                }
            }
        }

        return enemyObj;
    }


    /// <summary>
    /// Saves progress and player data on quit.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveUserConfigData();
    }

    /// <summary>
    /// Removes any fog effect from the main camera, then adds a new one only for non-menu maps.
    /// </summary>
    public void OpenFogOfWarEffect(bool isMenu)
    {
        GameObject go = Camera.main.gameObject;
        FogOfWarEffect fog = go.GetComponent<FogOfWarEffect>();
        if (fog != null)
        {
            Destroy(fog);
        }

        if (!isMenu)
        {
            go.AddComponent<FogOfWarEffect>();
        }
    }

    /// <summary>
    /// Picks a uniform award type below AwardType.count and an amount from 1 to the level's
    /// awardNum, times the multiplier. Example: awardNum 3 and multiplier 2 give 2, 4 or 6. The
    /// award is added to player data and the multiplier is reset.
    /// </summary>
    public void GetRandomAward(ref AwardType awardType, ref int awardNum)
    {
        int kind = Random.Range(0, (int)AwardType.count);
        awardType = (AwardType)kind;

        LevelData levelData = InfoLevel.allLevels[curLevelCount];
        if (levelData == null)
        {
            Debug.LogError($"InfoLevel 缺少 {curLevelCount}, 检查InfoLevel");
        }

        int cnt = levelData.awardNum;
        awardNum = Random.Range(1, cnt + 1);  //随便定
        awardNum = awardNum * awardMultipleNum;

        PlayerDatas.self.AddItem(awardType, awardNum);
        PlayerDatas.self.Print();

        // 重置翻倍次数
        ResetAwardMultiple();
    }

    /// <summary>
    /// Level 0 is the guided level.
    /// </summary>
    public bool IsInGuiding()
    {
        return curLevelCount == 0;
    }

    /// <summary>
    /// The scale applies only to the next GetRandomAward call.
    /// </summary>
    public void SetAwardMultiple(int scale = 1)
    {
        awardMultipleNum = scale;
    }

    public void ResetAwardMultiple()
    {
        awardMultipleNum = 1;
    }
}
