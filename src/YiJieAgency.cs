/*
 * Drives the SDK lifecycle through YiJieAndroidBridge and turns its string result messages into C#
 * delegate calls. Start renames the GameObject, installs the delegates, then asks for onCreate. A
 * successful create leads to login, a successful login reports role data and starts
 * TalkingDataAgency, and a failed login calls login again. Passing a level reports the new level
 * through Global's callback. Quitting logs out and then exits.
 */
using UnityEngine;

public class YiJieAgency : MonoBehaviour {
    #region member variables

    /// <summary>
    /// Set as this GameObject's name in Start, replacing whatever name it had in the scene.
    /// </summary>
    private const string kTrPayAgencyGoName = "YiJieAgencyGo";
    /// <summary>
    /// Role name and zone values are constants, sent unchanged both at login and on level-up.
    /// </summary>
    private const string ROLE_NAME = "Player";
    private const string ZONE_ID = "Player_Zone_ID";
    private const string ZONE_NAME = "Player_Zone";
    public delegate void OnCreateResultCallBack(bool isSucceed, string info);
    public delegate void OnLoginResultCallBack(bool isSucceed);
    public delegate void OnPayOderNoCallBack(string orderNumber);
    public delegate void OnPayResultCallBack(bool isSucceed, string info);

    public OnCreateResultCallBack onCreateResultCallback;
    public OnLoginResultCallBack onLoginResultCallBack;
    public OnPayResultCallBack onPayResultCallback;
	public OnPayOderNoCallBack onPayOderNoCallBack;
    #endregion

    /// <summary>
    /// Assigned in Awake, so it is set before Start; InitSDKCallBack stores every delegate through
    /// it.
    /// </summary>
    public static YiJieAgency self;

    #region unity functions

    void ModifyGameObjectName() {
        gameObject.name = kTrPayAgencyGoName;
    }

    void Awake() {

        self = this;
    }
    void onCreate()
    {
        YiJieAndroidBridge.onCreate();
    }
    #region on may be invoke

    /// <summary>
    /// Expects "result|info": "success|ok" gives isSucceed true and info "ok", and any other first
    /// part means failure. A wrong part count is only logged: "fail|a|b" still reports "a", and a
    /// message with no '|' throws at split[1].
    /// </summary>
    public void OnCreateResult(string msg)
    {
        string[] split = msg.Split ('|');
        if (split.Length != 2) {
            Debug.LogError (string.Format("OnCreateResult 收到参数不对 : {0}", msg));
        }
        string result = split [0];
        string info = split [1];
        bool isSucceed = (result == "success");
        if (onCreateResultCallback != null) {
            onCreateResultCallback (isSucceed, info);
        }
    }

    /// <summary>
    /// Only the exact string "success" counts; anything else, null included, reports failure.
    /// </summary>
    public void OnLoginResult(string msg) {
        bool isSucceed = (msg == "success");
        if (onLoginResultCallBack != null) {
            onLoginResultCallBack (isSucceed);
        }
    }
    public void login()
    {
        YiJieAndroidBridge.login();
    }

    public void logout() {
        YiJieAndroidBridge.logout();
    }

    public void exit() {
        YiJieAndroidBridge.exit();
    }

    /// <summary>
    /// Parsed the same way as OnCreateResult, with the same handling of malformed messages.
    /// </summary>
    public void OnPayResult(string msg) {
        string[] split = msg.Split('|');
        if (split.Length != 2) {
            Debug.LogError(string.Format("OnPayResult 收到参数不对 : {0}", msg));
        }
        string result = split[0];
        string info = split[1];
        bool isSucceed = (result == "success");
        if (onPayResultCallback != null) {
            onPayResultCallback(isSucceed, info);
        }
    }

    public void OnPayOderNo(string orderNumber) {
        if (null != onPayOderNoCallBack) {
            onPayOderNoCallBack(orderNumber);
        }
    }

    public void pay(int unitPrice, string unitName, int count, string callBackInfo, string callBackUrl) {
        YiJieAndroidBridge.pay(unitPrice, unitName, count, callBackInfo, callBackUrl);
    }

    public void setRoleData(string roleId, string roleName, string roleLevel, string zoneId, string zoneName) {
        YiJieAndroidBridge.setRoleData(roleId, roleName, roleLevel, zoneId, zoneName);
    }

    public void setData(string key, string jsonStr) {
        YiJieAndroidBridge.setData(key, jsonStr);
    }

    /// <summary>
    /// Asks the bridge on every call, so each use in this class fetches the id again.
    /// </summary>
    public long getUserId() {
        return YiJieAndroidBridge.getUserId();
    }

    public string getChannelId() {
        return YiJieAndroidBridge.getChannelId();
    }

    /// <summary>
    /// levelCount 5 gives roleLevel "5", with the user id as roleId, sent as JSON under the key
    /// "levelup".
    /// </summary>
    public void setDataForLevelUp(int levelCount) {
        SFJSONObject jsonObj = new SFJSONObject();
        jsonObj.put("roleId", getUserId().ToString());
        jsonObj.put("roleName", ROLE_NAME);
        jsonObj.put("roleLevel", levelCount.ToString());
        jsonObj.put("zoneId", ZONE_ID);
        jsonObj.put("zoneName", ZONE_NAME);
        setData("levelup", jsonObj.toString());
    }

    #endregion

    /// <summary>
    /// The rename runs before SDKInit, so the fixed name is in place before any SDK call.
    /// </summary>
    void Start() {
        ModifyGameObjectName();
        SDKInit();
    }

    void SDKInit() {
        // Delegates are installed first, so onCreateResultCallback is already set when onCreate is
        // requested.
        InitSDKCallBack();
        onCreate();
    }

    void InitSDKCallBack() {
        // Login follows only a successful create; a failed create is not retried.
        self.onCreateResultCallback = delegate(bool isSucceed, string value) {
            if (isSucceed) {
                self.login();
            }
        };

        self.onLoginResultCallBack = delegate(bool isSucceed) {
            Debug.Log("-----------onLoginResultCallBack : " + isSucceed);
            if (isSucceed) {
                //login succeed!
                int levelCount = PlayerPrefs.GetInt("LevelCount");
                self.setRoleData(getUserId().ToString(), ROLE_NAME, levelCount.ToString(), ZONE_ID, ZONE_NAME);
                //talkingdata
                TalkingDataAgency.self.OnStart(getChannelId());
                TalkingDataAgency.self.setAccount(getUserId().ToString());
            }
            else {//login failed
                  //relogin
                self.login();
            }
        };

        // Each passed level sends the new level to the SDK and passes it as a string to
        // TalkingDataAgency.OnBegin.
        Global.self.onPassLevelCallBack = delegate(int levelCount) {
            self.setDataForLevelUp(levelCount);
            TalkingDataAgency.self.OnBegin(levelCount.ToString());
        };
    }

    void OnApplicationQuit() {
        SDKQuit();
    }

    /// <summary>
    /// logout is requested before exit.
    /// </summary>
    void SDKQuit() {
        // quit game
        logout();
        exit();
    }

    #endregion
}
