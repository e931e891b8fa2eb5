/*
 * Loads a cell prefab asynchronously from Resources, then instantiates one copy per entry in
 * posList as a child at that local position. Nothing is loaded when the path is empty or posList
 * has no entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 动态生成 Box
public class MapAsyncLoadObjs : MonoBehaviour
{
    public Vector3[] posList;  // 场景中的物件坐标列表

    private Object objPrefab;   // 场景物件的预制体
    public string cellPrefabPath = "Prefabs/ToolAssets/MapCell";    // 物体路径

    void Start()
    {
        Init();
    }

    // 初始化场景物件预制体和物件位置数组
    private void Init()
    {
        if (cellPrefabPath == string.Empty || posList.Length <= 0  )
            return;

        StartCoroutine(InitMap());
    }


    // 异步加载场景物件预制体
    IEnumerator InitMap()
    {
        ResourceRequest rr = Resources.LoadAsync<Object>(cellPrefabPath);
        // Yielding the request suspends the coroutine until the asset has finished loading.
        yield return rr;

        objPrefab = rr.asset;   // 得到预制体赋值给 objPrefab

        // 遍历出生点列表生成场景物件
        for (int i = 0; i < posList.Length; i++)
        {
            Vector3 position = posList[i];
            GameObject obj = Instantiate(objPrefab) as GameObject;
            // SetParent keeps the world position, so the local position is set after parenting.
            obj.transform.SetParent(transform);
            obj.transform.localPosition = position;
        }
    }

}
