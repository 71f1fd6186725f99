/*
 * Keeps the screen awake, caps the frame rate at 45 and records the working resolution in
 * ClientInfo. A 2560-wide screen is divided by 1.3 and applied full screen; 2560×1600 gives
 * 1969×1230 after truncation. Start then switches to the Intro scene and destroys this object.
 */
using UnityEngine;

public class IntroEntry : MonoBehaviour
{
    public string RemoteLogIP = "203.0.113.10";

    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 45;

        if (Screen.width == 2560)
        {
            SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth = (int)(Screen.width / 1.3);
            SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight = (int)(Screen.height / 1.3);
            Screen.SetResolution(SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth, SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight, true);
        }
        else
        {
            SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth = Screen.width / 1;
            SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight = Screen.height / 1;
        }
    }
    
    private void Start()
    {
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.Intro);
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this.gameObject);
        SingletonGameObjectBase<CheatManager>.Instance.DoNothing();
    }
}
