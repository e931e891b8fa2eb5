/*
 * Static wrapper that forwards each call to one Java object created on first use. Every public
 * method calls Init first, so the AndroidJavaObject is built once and reused. Each then invokes
 * the Java method of the same name, passing its arguments in order; getUserId and getChannelId
 * return the Java long or string result.
 */
using UnityEngine;

public class YiJieAndroidBridge : MonoBehaviour {
    /// <summary>
    /// Shared by every method; stays null until the first call builds it.
    /// </summary>
    private static AndroidJavaObject _yiJieAndroidObj = null;

    private static void Init() {
        if (_yiJieAndroidObj == null) {
            _yiJieAndroidObj = new AndroidJavaObject("com.lzz.yijiesdk.YiJieUnity");
        }
    }
   
    public static void onCreate(){
        Init ();

		_yiJieAndroidObj.Call("onCreate");
    }
    public static void login() {
        Init();

		_yiJieAndroidObj.Call("login");
    }

    public static void logout() {
        Init();

		_yiJieAndroidObj.Call("logout");
    }

    public static void exit() {
        Init();

		_yiJieAndroidObj.Call("exit");
    }

    public static void pay(int unitPrice, string unitName, int count, string callBackInfo, string callBackUrl) {
        Init();  

		_yiJieAndroidObj.Call("pay", unitPrice, unitName, count, callBackInfo, callBackUrl);
    }

    public static void setRoleData(string roleId, string roleName, string roleLevel, string zoneId, string zoneName) {
        Init();

		_yiJieAndroidObj.Call("setRoleData", roleId, roleName, roleLevel, zoneId, zoneName);
    }

    public static void setData(string key, string jsonStr) {
        Init();

		_yiJieAndroidObj.Call("setData", key, jsonStr);
    }

    public static long getUserId(){
        Init();

		return _yiJieAndroidObj.Call<long>("getUserId");
    }

    public static string getChannelId(){
        Init();

		return _yiJieAndroidObj.Call<string>("getChannelId");
    }

}
