// Stands in for the Unity engine's device and platform calls (Input, Touch, Handheld, SystemInfo,
// Network, AndroidJavaClass/Object, TouchScreenKeyboard): they keep state and reach no device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public static class Input
    {
        /// <summary>The touches of this frame; the player may set them.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Vector3 mousePosition { get; set; }

        public static bool multiTouchEnabled { get; set; }

        public static Vector3 acceleration { get; set; }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// Always false, whatever the key, and the mouse-button and axis calls below likewise give
        /// only false or 0; Unity reports the real keyboard, mouse and axes.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }

        public static bool GetKey(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }
    }

    public static class Handheld
    {
        public static int vibrations { get; private set; }

        public static void Vibrate()
        {
            vibrations++;
        }
    }

    public static class SystemInfo
    {
        private static string _deviceUniqueIdentifier;

        /// <summary>One made-up identifier per run, kept in the persistent data folder like a device's own.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (_deviceUniqueIdentifier == null)
                {
                    string path = System.IO.Path.Combine(Application.persistentDataPath, "DeviceId.txt");
                    if (!System.IO.File.Exists(path))
                    {
                        System.IO.File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                    }
                    _deviceUniqueIdentifier = System.IO.File.ReadAllText(path).Trim();
                }
                return _deviceUniqueIdentifier;
            }
        }

        public static string deviceModel { get; set; } = "Stand-in";
        public static string deviceName { get; set; } = "Stand-in";
        public static string operatingSystem { get; set; } = "Android OS";
        public static int systemMemorySize { get; set; } = 2048;
        public static int graphicsMemorySize { get; set; } = 512;
        public static int processorCount { get; set; } = Environment.ProcessorCount;
    }

    public struct NetworkPlayer
    {
        /// <summary>
        /// Always the loopback address in this stub; Unity gives the device's own network address.
        /// </summary>
        public string ipAddress
        {
            get { return "127.0.0.1"; }
        }
    }

    public static class Network
    {
        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(); }
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public class AndroidJavaObject : IDisposable
    {
        private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        /// <summary>
        /// The arguments are ignored and no Java object is made; Unity builds a real Java object
        /// through that class's constructor with them.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }

        /// <summary>
        /// A field never set here gives default(T), and static and instance fields share this one
        /// table; Unity reads the real Java field and throws when it does not exist.
        /// </summary>
        public T Get<T>(string fieldName)
        {
            object value;
            return _fields.TryGetValue(fieldName, out value) ? (T)value : default(T);
        }

        public void Set<T>(string fieldName, T value)
        {
            _fields[fieldName] = value;
        }

        public T GetStatic<T>(string fieldName)
        {
            return Get<T>(fieldName);
        }

        public void SetStatic<T>(string fieldName, T value)
        {
            Set(fieldName, value);
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            TouchScreenKeyboard keyboard = new TouchScreenKeyboard();
            keyboard.text = text;
            keyboard.active = true;
            return keyboard;
        }
    }
}
