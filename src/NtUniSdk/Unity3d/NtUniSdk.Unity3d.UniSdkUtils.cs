/*
 * Static device helpers. getUDID and getDisplayPixels read Unity's SystemInfo and Screen directly.
 * The other public methods call a static method of the same name on a Java utility class through
 * AndroidJavaClass, which relies on JNI and so needs the Android player. getMacAddress,
 * getMobileIMSI and isWifiConnect first fetch the current activity from UnityPlayer and pass it as
 * the only argument. Each private helper opens the Java class in a using block, so its handle is
 * disposed after a single call.
 */
namespace NtUniSdk.Unity3d
{
    using UnityEngine;
    
    
    public class UniSdkUtils
    {
        
        /// <summary>
        /// Fully qualified Java class that each helper resolves again on every call; changing it
        /// redirects all SDK lookups.
        /// </summary>
        private const string UTILS_JAVA_CLASS = "com.zenvalor.ntunisdk.base.UniSdkUtils";
        public UniSdkUtils()
        {
        }
        
        public static string getMobileModel()
        {
            return callSdkApiReturnString("getMobileModel", new object[0]);
        }
        
        public static string getMacAddress()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // An object[] passed to a params parameter becomes the argument list itself, so Java
            // receives exactly one argument, the activity.
            return callSdkApiReturnString("getMacAddress", new object[] {
                        activity});
        }
        
        public static string getMobileIMSI()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            return callSdkApiReturnString("getMobileIMSI", new object[] {
                        activity});
        }
        
        public static string getMobileVersion()
        {
            return callSdkApiReturnString("getMobileVersion", new object[0]);
        }
        
        public static string getUDID()
        {
            // Uses Unity's own device identifier, so no Java call is made.
            return UnityEngine.SystemInfo.deviceUniqueIdentifier;
        }
        
        public static int[] getDisplayPixels()
        {
            // Returns width and then height in pixels; a 1920 by 1080 screen gives {1920, 1080}.
            int[] pixels = new int[2];
            pixels[0] = UnityEngine.Screen.width;
            pixels[1] = UnityEngine.Screen.height;
            return pixels;
        }
        
        public static bool isWifiConnect()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            return callSdkApiReturnBool("isWifiConnect", new object[] {
                        activity});
        }
        
        /// <summary>
        /// A null args array is replaced by an empty one. Calls with no arguments already pass an
        /// empty params array, so only an explicit null reaches that branch.
        /// </summary>
        private static string callSdkApiReturnString(string apiName, params object[] args)
        {
            string result = string.Empty;
            using (AndroidJavaClass utilsClass = new AndroidJavaClass(UTILS_JAVA_CLASS))
            {
                if ((args != null))
                {
                    result = utilsClass.CallStatic<string>(apiName, args);
                }
                else
                {
                    result = utilsClass.CallStatic<string>(apiName, new object[0]);
                }
            }
            return result;
        }
        
        private static int callSdkApiReturnInt(string apiName, params object[] args)
        {
            int result = 0;
            using (AndroidJavaClass utilsClass = new AndroidJavaClass(UTILS_JAVA_CLASS))
            {
                if ((args != null))
                {
                    result = utilsClass.CallStatic<int>(apiName, args);
                }
                else
                {
                    result = utilsClass.CallStatic<int>(apiName, new object[0]);
                }
            }
            return result;
        }
        
        private static bool callSdkApiReturnBool(string apiName, params object[] args)
        {
            bool result = false;
            using (AndroidJavaClass utilsClass = new AndroidJavaClass(UTILS_JAVA_CLASS))
            {
                if ((args != null))
                {
                    result = utilsClass.CallStatic<bool>(apiName, args);
                }
                else
                {
                    result = utilsClass.CallStatic<bool>(apiName, new object[0]);
                }
            }
            return result;
        }
        
        private static int[] callSdkApiReturnIntArray(string apiName, params object[] args)
        {
            // This two-element array is replaced by whatever array the Java call returns.
            int[] result = new int[2];
            using (AndroidJavaClass utilsClass = new AndroidJavaClass(UTILS_JAVA_CLASS))
            {
                if ((args != null))
                {
                    result = utilsClass.CallStatic<int[]>(apiName, args);
                }
                else
                {
                    result = utilsClass.CallStatic<int[]>(apiName, new object[0]);
                }
            }
            return result;
        }
    }
}
