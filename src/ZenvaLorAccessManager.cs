/*
 * Logs the player in through the NtUniSdk SDK and then with the game server. Access registers the
 * SDK callbacks on every call. The first call initialises the SDK, whose finish callback starts
 * the SDK login and marks it initialised, and later calls start the login directly. When the SDK
 * login completes, its UIN and session are sent to the game server, and the callback passed to
 * Access runs only if the server accepts them.
 */
#region import
using UnityEngine;
using NtUniSdk.Unity3d;
using System;
#endregion

public class ZenvaLorAccessManager : SingletonBase<ZenvaLorAccessManager>
{
    #region Get, Set
    public ZenvaLorLoginInfo _ZenvaLorLoginInfo { get; private set; }
    #endregion  // Get, Set
    
    #region Public, Protected
    Action _onLoginDoneCallback;
    bool _init = false;

    public void Access(Action onLoginDoneCallback)
    {
        SingletonGameObjectBase<SdkU3dCallbackMessage>.Instance.Init(
            OnFinishInitCallback,
            OnLoginDoneCallback,
            OnLogoutDoneCallback);
        if (!_init)
        {
            SdkU3d.Init();
        }
        else
        {
            SdkU3d.ntLogin();
        }
        _onLoginDoneCallback = onLoginDoneCallback;
    }
	#endregion  // Public, Protected
    
	#region Private
    void OnFinishInitCallback()
    {
        SdkU3d.ntLogin ();
        _init = true;
    }

    void OnLoginDoneCallback()
    {
        _ZenvaLorLoginInfo = new ZenvaLorLoginInfo(SdkU3d.getPropStr("UIN"), SdkU3d.getPropStr("SESSION"));
        ProtocolManager.Instance.userProtocol.RequestLogin(_ZenvaLorLoginInfo._Uid, _ZenvaLorLoginInfo._Session, (auth) =>
        {
            if (auth)
            {
                if (_onLoginDoneCallback != null)
                {
                    _onLoginDoneCallback();
                }
            }
        });
    }

    void OnLogoutDoneCallback()
    {
        // An SDK logout always returns to the intro scene, from the intro too (its account centre).
        SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
    }
	#endregion  // Private
}

public struct ZenvaLorLoginInfo
{
    /// <summary>
    /// A null uid is stored as "0"; the session is kept as given, null included.
    /// </summary>
    public ZenvaLorLoginInfo(string uid, string session)
    {
        if (uid == null)
        {
            _Uid = "0";
        }
        else
        {
            _Uid = uid;
        }
        _Session = session;
    }
        
    public string _Uid { get; private set; }
    public string _Session { get; private set; }
}
