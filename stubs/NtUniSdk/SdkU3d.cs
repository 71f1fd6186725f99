// Stand-in for the native half of the NtUniSdk sign-in/pay SDK (SdkU3d, SDK_FEATURES): a plain stand-in
// that keeps its properties and answers as the device SDK would, by sending the JSON callback message
// to SdkU3dCallbackMessage.OnSdkMsgCallback one frame later. Sign-in signs in the user named by the
// environment variable SDK_USER (default "testuser") with a fresh session, the account centre logs
// out; it offers no feature (no exit view, so the game shows its own quit popup) and no store, so
// nothing is ever paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

namespace NtUniSdk.Unity3d
{
    /// <summary>
    /// Optional SDK features a channel can offer.
    /// </summary>
    public enum SDK_FEATURES
    {
        FEATURE_EXIT_VIEW,
    }

    /// <summary>
    /// The SDK's static entry points: properties, user info, sign-in and the result callbacks.
    /// </summary>
    public static class SdkU3d
    {
        public delegate void OnLoginDoneDelegate(int code, string msg, string uin, string session);

        public static Action<int, string> onFinishInit;
        public static OnLoginDoneDelegate onLoginDone;
        public static Action<int, string> onLogoutDone;
        public static Action<int, JsonData> onOrderCheck;
        public static Action<int, bool> onIsDarenUpdated;
        public static Action<int, string> onEixtView;
        public static Action onReceivedNotification;

        private const string Channel = "zenvalor";
        private const string Platform = "android";
        private const string CallbackTypeName = "NtUniSdk.Unity3d.SdkU3dCallbackMessage";

        private static readonly Dictionary<string, string> _props = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> _userInfo = new Dictionary<string, string>();

        public static void Init()
        {
            _props["APP_CHANNEL"] = Channel;
            _props["DEVICE_ID"] = getUdid();
            SendCallback("OnFinishInit", 0, string.Empty);
        }

        /// <summary>
        /// Signs in the user of the SDK_USER setting with a new session and reports OnLoginDone.
        /// </summary>
        public static void ntLogin()
        {
            string user = Environment.GetEnvironmentVariable("SDK_USER");
            if (string.IsNullOrEmpty(user))
            {
                user = "testuser";
            }
            _props["UIN"] = user;
            _props["USR_NAME"] = user;
            _props["SESSION"] = Guid.NewGuid().ToString("N");
            SendCallback("OnLoginDone", 0, string.Empty);
        }

        /// <summary>
        /// The account centre is the SDK's own view; the stand-in's offers one thing, logging out:
        /// the session ends and onLogoutDone is reported.
        /// </summary>
        public static void ntOpenManager()
        {
            _props.Remove("SESSION");
            SendCallback("onLogoutDone", 0, string.Empty);
        }

        public static void ntOpenExitView()
        {
        }

        public static void exit()
        {
        }

        public static bool hasFeature(SDK_FEATURES feature)
        {
            return false;
        }

        public static string getPropStr(string key)
        {
            string value;
            return _props.TryGetValue(key, out value) ? value : null;
        }

        public static void setPropStr(string key, string value)
        {
            _props[key] = value;
        }

        public static void setUserInfo(string key, string value)
        {
            _userInfo[key] = value;
        }

        /// <summary>
        /// Sends the user info set so far to the channel; the stand-in keeps it.
        /// </summary>
        public static void ntUpLoadUserInfo()
        {
        }

        public static string getChannel()
        {
            return Channel;
        }

        public static string getAppChannel()
        {
            return Channel;
        }

        public static string getPayChannel()
        {
            return Channel;
        }

        public static string getPlatform()
        {
            return Platform;
        }

        public static string getUdid()
        {
            return "udid-" + Environment.MachineName;
        }

        public static string getSDKVersion(string channel)
        {
            return "1.0";
        }

        /// <summary>
        /// Delivers {"callbackType", "code", "data"} to the callback object on the next frame, as the
        /// device SDK's message to the Unity object does; with no callback object the message is lost.
        /// </summary>
        private static void SendCallback(string callbackType, int code, string data)
        {
            JsonData message = new JsonData();
            message["callbackType"] = callbackType;
            message["code"] = code;
            message["data"] = data;
            string json = message.ToJson();

            Type callbackClass = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                callbackClass = assembly.GetType(CallbackTypeName);
                if (callbackClass != null)
                {
                    break;
                }
            }
            if (callbackClass == null)
            {
                return;
            }
            UnityEngine.MonoBehaviour receiver = UnityEngine.Object.FindObjectOfType(callbackClass) as UnityEngine.MonoBehaviour;
            if (receiver == null)
            {
                return;
            }
            receiver.StartCoroutine(Deliver(receiver, json));
        }

        private static IEnumerator Deliver(UnityEngine.MonoBehaviour receiver, string json)
        {
            yield return null;
            receiver.GetType().GetMethod("OnSdkMsgCallback").Invoke(receiver, new object[] { json });
        }
    }
}
