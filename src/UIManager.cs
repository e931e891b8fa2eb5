/*
 * Creates UI panels from prefabs and keeps one instance per identifier. InfoUILogicToPrefab.data
 * maps an id to a Resources path; the prefab is then loaded and instantiated under one of three
 * canvases below the object tagged UIRoot, and cached in _logicMap until DestoryUILogic removes
 * it. InitUiRoot finds the canvases. The self accessor runs it the first time it finds the object
 * tagged UIManager, so the Create methods depend on access through self or an earlier InitUiRoot
 * call.
 */
using UnityEngine;


using System.Collections.Generic; 


public class UIManager : MonoBehaviour {

    [Header("UIRoot相关 : ")]

    [Space(10)]

    public Object uiRootPrefab;
    
    /// <summary>UIRoot,管理所有UI元素</summary> 
    private GameObject _uiRootObj;

    /// <summary>MainCanvas</summary>

    private GameObject _uiMainCanvasObj;

    private GameObject _uiTopCanvasObj;

    private GameObject _uiShowCanvasObj;



    /// <summary>
    /// Stays null while no object tagged UIManager exists, so every access to self searches the
    /// scene again.
    /// </summary>
    private static UIManager _self;

    // <summary>构建的UI逻辑对象的缓存字典</summary> 
    private Dictionary<UILogicGlobalEnum, UILogicBase> _logicMap = new Dictionary<UILogicGlobalEnum, UILogicBase>();

    /// <summary>自身的单键</summary> 
    public static UIManager self {

        get {

            // InitUiRoot runs only on the access that first finds the component, so the canvases
            // are resolved before any Create call made through self.
            if (_self == null) {

                var tmp = GameObject.FindGameObjectWithTag("UIManager");

                if(tmp == null){

                    _self = null;

                }else {

                    _self = tmp.GetComponent<UIManager>();

                    _self.InitUiRoot();

                }

            }

            return _self;

        }

    }


    // 实例化一个预设
    public GameObject InstantiatePrefab(Object prefab, Transform parent = null) {

        // Instantiate returns Object, and the as cast yields null when the prefab is not a
        // GameObject.
        GameObject obj = Instantiate(prefab) as GameObject;

        if(parent != null) {

            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // new parent instead of its world placement.
            obj.transform.SetParent(parent,false);

        }


        return obj;

    }

    /// <summary>核心创建逻辑UI</summary> 
    private UILogicBase CreateUILogicCore(UILogicGlobalEnum id, Transform parent) {


        // A cached id returns the existing instance whatever layer it was made on, so asking for a
        // panel in Top after creating it in Main gives back the Main one.
        if(_logicMap.ContainsKey(id)) {

            return _logicMap[id];

        }



        if(!InfoUILogicToPrefab.data.ContainsKey(id)) {

            Debug.LogError(string.Format("在InfoUILogicToPrefab.data 中找不到 {0} 的数据", id));

        }

        // The path is relative to a Resources folder and has no extension, as Resources.Load
        // expects.
        string shortPath = InfoUILogicToPrefab.data[id];

        Object prefab = Resources.Load<Object>(shortPath);

        GameObject obj = InstantiatePrefab(prefab, parent);

        // The prefab root must carry a UILogicBase; that component, not the GameObject, is what
        // gets cached.
        UILogicBase ui = obj.GetComponent<UILogicBase>();

        _logicMap.Add(id, ui);

        return ui;

    }

    /// <summary>创建逻辑UI</summary> 
    public UILogicBase CreateUILogic(UILogicGlobalEnum id) {

        return CreateUILogicCore(id, _uiMainCanvasObj.transform);

    }

    /// <summary>在Top层创建逻辑UI</summary> 
    public UILogicBase CreateUILogicInTop(UILogicGlobalEnum id) {

        return CreateUILogicCore(id, _uiTopCanvasObj.transform);

    }

    /// <summary>在Show层创建逻辑UI</summary> 
    public UILogicBase CreateUILogicInShow(UILogicGlobalEnum id) {

        return CreateUILogicCore(id, _uiShowCanvasObj.transform);

    }

    /// <summary>销毁逻辑UI</summary> 
    public void DestoryUILogic(UILogicGlobalEnum id) {

        if(_logicMap.ContainsKey(id)) {


            // Destroy takes effect at the end of the frame, but the map entry goes at once, so a
            // Create for this id in the same frame builds a fresh instance.
            Destroy(_logicMap[id].gameObject);



            _logicMap.Remove(id);

        }else {

            Debug.LogError(string.Format("不包含id 为 {0} 的 UI Logic", id));


        }

    }


    /// <summary>获取指定ID的的UILogic,如果不存在则返回null</summary> 
    public UILogicBase GetUILogic(UILogicGlobalEnum id) {

        // A missing id is not logged here, unlike in DestoryUILogic.
        if(_logicMap.ContainsKey(id)) {
            
            return _logicMap[id];

        }

        

        return null;

    }

   

    /// <summary>初始化UIRoot相关的路径和组件</summary> 
    public void InitUiRoot() {

        _uiRootObj = GameObject.FindGameObjectWithTag("UIRoot");
        _uiMainCanvasObj = _uiRootObj.transform.Find("Main_Canvas").gameObject;
        _uiTopCanvasObj = _uiRootObj.transform.Find("Top_Canvas").gameObject;
        // Show_Canvas sits one level deeper, under a Show child of the root.
        _uiShowCanvasObj = _uiRootObj.transform.Find("Show/Show_Canvas").gameObject;

    }    

    public void OnOpenStartMenu() {

        // This goes through the singleton, not this instance, so the panel lands in whichever
        // UIManager self resolves.
        self.CreateUILogic(UILogicGlobalEnum.PnlMain);
       
   
    }

    public GameObject GetMainCanvasObj() {



        return _uiMainCanvasObj;



    }

}
