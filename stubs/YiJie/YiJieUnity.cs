// Stand-in for the YiJie sign-in and billing SDK's Java class com.lzz.yijiesdk.YiJieUnity (not rebuilt):
// it answers by messages to the YiJieAgencyGo object; sign-in always succeeds, billing answers unpaid.
using UnityEngine;

namespace com.lzz.yijiesdk
{
    public class YiJieUnity
    {
        // Only tests set this: true makes billing answer paid.
        public static bool paid;

        private static int orderCount;

        private static void Send(string method, string msg) { GameObject.Find("YiJieAgencyGo").SendMessage(method, msg); }

        public void onCreate() { Send("OnCreateResult", "success|stand-in SDK created"); }

        public void login() { Send("OnLoginResult", "success"); }

        public void pay(int unitPrice, string unitName, int count, string callBackInfo, string callBackUrl)
        {
            string orderNo = "order" + (++orderCount);
            Send("OnPayOderNo", orderNo);
            Send("OnPayResult", paid ? "success|" + orderNo : "fail|" + orderNo + " unpaid");
        }

        public long getUserId() { return 1001; }

        public string getChannelId() { return "guest"; }

        public void setRoleData(string roleId, string roleName, string roleLevel, string zoneId, string zoneName)
        {
            Debug.Log($"YiJieUnity.setRoleData {roleId} {roleName} {roleLevel} {zoneId} {zoneName}");
        }

        public void setData(string key, string jsonStr) { Debug.Log($"YiJieUnity.setData {key} {jsonStr}"); }

        public void logout() { Debug.Log("YiJieUnity.logout"); }

        public void exit() { Debug.Log("YiJieUnity.exit"); }
    }
}
