/*
 * Runs the intro scene as a state machine. StartSceneLoading initialises the native and sound
 * managers, waits a frame, registers a state object for each of eleven intro steps (Access has
 * none) and enters the network check. Update ticks the state machine every frame, and the pack
 * download manager while a loading-state UI exists. Each state holds this object and moves the
 * flow through ChangeState or the public helpers.
 */
using System.Collections;
using System.Collections.Generic;
using OBTARIX;
using UnityEngine;

public class IntroMain : SceneMainBase
{
    public enum IntroStep
    {
        /// <summary>
        /// Values start at 1 and follow declaration order.
        /// </summary>
        CheckNetWorkConnection = 1,
        ShowLogo,
        ShowIntro,
        RequestAssetVersion,
        RequestVersion,
        DownloadAssetBundles,
        LoadTable,
        SDKLogin,
        SelectServer,
        Access,

        ShowStartGame,
        RequestUserInfoState,
    }



    public StateMachine<IntroStep, object> _StateMachine { get; protected set; }
    private UILoadingState _uiLoadingState;
    
    void Awake()
    {
        SingletonGameObjectBase<ExceptionHandler>.Instance.DoNothing();
        SingletonGameObjectBase<ExceptionHandler>.Instance.Enable();
        SingletonGameObjectBase<UIControlManager>.Instance.DoNothing();
        SingletonGameObjectBase<InputController>.Instance.DoNothing();
    }
    #region stateMachine
    protected override IEnumerator StartSceneLoading()
    {
        // Init
        SingletonGameObjectBase<NativeManager>.Instance.Init();
        SingletonGameObjectBase<SoundManager>.Instance.Init();
        yield return null;

        // InitStateMachine 
        _StateMachine = new StateMachine<IntroStep, object>();

        // Register State
        _StateMachine.AddState(IntroStep.CheckNetWorkConnection, new CheckNetworkConnection(this));
        _StateMachine.AddState(IntroStep.ShowLogo, new ShowLogoState(this));
        _StateMachine.AddState(IntroStep.ShowIntro, new ShowIntroState(this));
        _StateMachine.AddState(IntroStep.RequestAssetVersion, new RequestAssetVersionState(this));
        _StateMachine.AddState(IntroStep.RequestVersion, new RequestVersionState(this));
        _StateMachine.AddState(IntroStep.DownloadAssetBundles, new DownloadAssetBundlesState(this));
        _StateMachine.AddState(IntroStep.LoadTable, new LoadTableState(this));
        _StateMachine.AddState(IntroStep.SDKLogin, new SDKLoginState(this));
        _StateMachine.AddState(IntroStep.SelectServer, new SelectServerState(this));
        _StateMachine.AddState(IntroStep.ShowStartGame, new ShowStartGameState(this));
        _StateMachine.AddState(IntroStep.RequestUserInfoState, new RequestUserInfoState(this));

        ChangeState(IntroStep.CheckNetWorkConnection);
    }
    #endregion

    private void Update()
    {
        if (_uiLoadingState != null)
        {
            // Download progress ticks only while CreateLoadingState's UI exists;
            // DestroyLoadingState stops it.
            SingletonGameObjectBase<PackDownLoadManager>.Instance._Update();
        }

        if (_StateMachine != null)
        {
            _StateMachine.Update();
        }
    }


    public void OpenStore()
    {
        Application.OpenURL(SingletonBase<GameInfo>.Instance._versionInfo._marketURL.Trim());
    }

    #region public
    public void CallDownloadAssetbundle()
    {
        ChangeState(IntroStep.DownloadAssetBundles);
    }
    public void DestroyLoadingState()
    {
        if (_uiLoadingState != null)
        {
            UIControlManager.Instance.DestroyUIContainer(UILoadingState.GetDefaultName());
            _uiLoadingState = null;
        }
    }

    public void CreateLoadingState()
    {
        _uiLoadingState = UILoadingState.Create();
        // Created inactive; this method does not show it.
        _uiLoadingState.gameObject.SetActive(false);
    }
    #endregion



    public void ChangeState(IntroStep stateKey)
    {
        _StateMachine.ChangeState(stateKey); 
    }
}
