using Constants;
using OBTARIX;
using Modes.ModeInfinity;
using UnityEngine;

/// <summary>
/// 씬 전환
/// </summary>
[RequireComponent(typeof(SceneInfo))]
public class SceneManager : SingletonGameObjectBase<SceneManager>
{
    /// <summary>
    /// Seconds a scene may stay incomplete after a state change before the timeout is logged; the
    /// checker is restarted on every ChangeState and AbsoluteChangeState.
    /// </summary>
    protected static readonly float _seceneLoadingTimedOutLimit = 120f;

    public SceneType                                            _PrevSceneType { get; protected set; }
    public SceneType                                            _CurrentSceneType { get; protected set; }
    public SceneStateBase                                       _CurrentScene { get { return _stateMachine._CurrentState as SceneStateBase; } }
    /// <summary>
    /// True only when a current state exists and its step controller reports completion; throw data
    /// and completion actions are routed on this flag.
    /// </summary>
    public bool                                                 _IsLoadingCompleteCurrentScene { get { SceneStateBase state = _stateMachine._CurrentState as SceneStateBase; return (state != null) && (state._stepController._IsComplete); } }
    public bool                                                 _IsChangingScene { get; protected set; }

    private StateMachine<SceneType, Object>                     _stateMachine = new StateMachine<SceneType, Object>();
    /// <summary>
    /// Actions called by the next SceneLoadComplete; only filled while the current scene is already
    /// loaded.
    /// </summary>
    private System.Collections.Generic.List<System.Action<SceneType>>   _addedLoadCompleteActionList = new System.Collections.Generic.List<System.Action<SceneType>>();
    /// <summary>
    /// Actions registered while a scene is still loading; they move to the list above after the
    /// next SceneLoadComplete, so they run on the load after that.
    /// </summary>
    private System.Collections.Generic.List<System.Action<SceneType>>   _addWaitLoadCompleteActionList = new System.Collections.Generic.List<System.Action<SceneType>>();

    /// <summary>
    /// Throw data added while loading; it becomes readable only after the next SceneLoadComplete.
    /// </summary>
    private System.Collections.Generic.Dictionary<SceneThrowData, object> _waitSceneThrowDatas = new System.Collections.Generic.Dictionary<SceneThrowData, object>();
    private System.Collections.Generic.Dictionary<SceneThrowData, object> _sceneThrowDatas = new System.Collections.Generic.Dictionary<SceneThrowData, object>();

    protected InTimeChecker                                     _timedOutChecker = new InTimeChecker();

    public enum SceneThrowData
    {
        ShowModePvpUI = 0,
    }

    /// <summary>
    /// States are registered once here, so every SceneType used later must have been added in
    /// AddState.
    /// </summary>
    protected override void _Awake()
    {
        _CurrentSceneType = SceneType.None;
        _IsChangingScene = false;
        AddState();
    }
        
    /// <summary>
    /// 씬 로딩중이라도 씬 관련 state는 미리 넣어놓아야 merger할때 AOT detectoin에 걸리지 않음.
    /// </summary>
    private void AddState()
    {
        {
            IntroScene state = new IntroScene();
            _stateMachine.AddState( SceneType.Intro, state );
        }

        {
            LoginScene state = new LoginScene();
            _stateMachine.AddState( SceneType.Login, state );
        }

        {
            CharacterSelectScene state = new CharacterSelectScene();
            _stateMachine.AddState( SceneType.CharacterSelect, state );
        }

        {
            MyVillageScene state = new MyVillageScene();
            _stateMachine.AddState( SceneType.MyVillage, state );
        }

        {
            FieldScene state = new FieldScene();
            _stateMachine.AddState( SceneType.Field, state );
        }

        {
            RestartFieldScene state = new RestartFieldScene();
            _stateMachine.AddState( SceneType.RestartField, state );
        }

        {
            PvpFieldScene state = new PvpFieldScene();
            _stateMachine.AddState( SceneType.PvpField, state );
        }

        {
            SquareScene state = new SquareScene();
            _stateMachine.AddState( SceneType.Square, state );
        }

        {
            Modes.ModeInfinity.ModeInfinityScene state = new Modes.ModeInfinity.ModeInfinityScene();
            _stateMachine.AddState( SceneType.ModeInfinity, state );
        }

        {
            ModeBossRelayScene state = new ModeBossRelayScene();
            _stateMachine.AddState( SceneType.ModeBossRelay, state );
        }

        {
            TutorialFieldScene state = new TutorialFieldScene();
            _stateMachine.AddState( SceneType.TutorialField, state );
        }

        {
            BossRaidScene state = new BossRaidScene();
            _stateMachine.AddState( SceneType.BossRaid, state );
        }

        {
            AsyncPvpScene state = new AsyncPvpScene();
            _stateMachine.AddState( SceneType.AsyncPvp, state );
        }
    }

    /// <summary>
    /// Does nothing when the target equals the current type; use AbsoluteChangeState to force
    /// re-entry into the same scene.
    /// </summary>
    public void ChangeState( SceneType sceneType )
    {
        if ( _CurrentSceneType != sceneType )
        {
            _PrevSceneType = _CurrentSceneType;
            _CurrentSceneType = sceneType;
            // The flag is true only while the state machine runs the exit and enter code, so code
            // called from there can tell a change is in progress.
            _IsChangingScene = true;
            _stateMachine.ChangeState( sceneType );
            _IsChangingScene = false;

            InitTimedOutChecker();
        }
    }

    /// <summary>
    /// 상태가 바뀌지 않으면 다시 호출이 되지 않는 경우가 있기 때문에 그때 사용한다
    /// </summary>
    public void AbsoluteChangeState( SceneType sceneType )
    {
        _PrevSceneType = _CurrentSceneType;
        _CurrentSceneType = sceneType;
        _IsChangingScene = true;
        _stateMachine.ChangeState( sceneType );
        _IsChangingScene = false;

        InitTimedOutChecker();
    }

    public void AbsoluteChangeStateToIntro(string result)
    {
    }

    /// <summary>
    /// 타임아웃 체크
    /// </summary>
    private void InitTimedOutChecker()
    {
        _timedOutChecker.Init(_seceneLoadingTimedOutLimit, -1f, true);
        _timedOutChecker.Start();
    }
    
    /// <summary>
    /// 현재 상태를 다시 현재 상태로 바꿈
    /// </summary>
    public void CurrentStateToCurrentState()
    {
        // Sets the previous type to the current one, so ReturnToPrevScene afterwards stays in this
        // scene. The loading timer is not restarted here.
        _PrevSceneType = _CurrentSceneType;
        _CurrentSceneType = _CurrentSceneType;
        _IsChangingScene = true;
        _stateMachine.ChangeState( _CurrentSceneType );
        _IsChangingScene = false;
    }

    private void Update()
    {
        _stateMachine.Update();
        CheckTimedOutLoading();
    }

    /// <summary>
    /// 로딩 타임아웃 체크
    /// </summary>
    protected void CheckTimedOutLoading()
    {
        // Once loading is complete, the timer is never advanced, so a finished scene never logs a
        // timeout.
        if( _IsLoadingCompleteCurrentScene )
            return;
        
        //타이머 실행 여부 체크
        if( _timedOutChecker._IsStart == false )
            return;
        _timedOutChecker.Update();

        //실제 타임아웃 발생시
        if( _timedOutChecker.Check() == true )
        {
            //디버깅 로그
            _timedOutChecker.Stop();
            // The timer is stopped first, so this log line is written only once per load.
            CheatManager.Instance.AddDebugString( "timedout loadingloading step : " + _CurrentScene._stepController._CurrentStep.ToString() );
        }
    }

    /// <summary>
    /// 씬을 넘어갈때 데이터를 넘겨준다
    /// </summary>
    public void AddSceneThrowData( SceneThrowData key, object value )
    {
        //씬이 로드가 다 된상태에서는 다음 씬에 정상적으로 데이터를 넘겨줄 수 있으므로 sceneThrowDatas에 바로 추가해줌.
        if (_IsLoadingCompleteCurrentScene)
        {
            _sceneThrowDatas[key] = value;
        }

        //아직 씬 로드가 다 되지 않았다면 데이터를 로드 완료된 시점에 바로 넘겨줄 수 있도록 waitSceneThrowDatas에 따로 모아놓음.
        //SceneLoadComplete에서 sceneThrowDatas.Clear ()이후 다음 씬으로 데이터가 넘어간 이후에 waitSceneThrowDatas의 데이터를 넣어줌.
        else
        {
            _waitSceneThrowDatas[key] = value;
        }
    }

    /// <summary>
    /// 씬 데이터 얻기
    /// </summary>
    public object GetThrowData( SceneThrowData key )
    {
        // Returns null both for a missing key and for a key stored with a null value.
        if( _sceneThrowDatas.ContainsKey( key ) )
        {
            return _sceneThrowDatas[ key ];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 씬 로딩끝날때 불러줄 대리자
    /// </summary>
    public void AddSceneLoadCompleteAction( System.Action<SceneType> completeAction )
    {
        //씬 로드가 다 된 상태라면 바로 로드 끝났을 때 불러줄 곳(_addedLoadCompleteActionList)에 더해줌.
        if (_IsLoadingCompleteCurrentScene)
        {
            _addedLoadCompleteActionList.Add(completeAction);
        }

        //아직 씬 로드가 다 되지 않았다면, _addedLoadCompleteActionList이 컴플리트 되는 시점에 _addedLoadCompleteActionList으로 넘겨줄 
        //위한 _addWaitLoadCompleteActionList에 따로 대리자를 모아놓음.
        //SceneLoadComplete에서 _addedLoadCompleteActionList를 다호출해준 이후 _addWaitLoadCompleteActionList를 _addedLoadCompleteActionList에 넘김.
        else
        {
            _addWaitLoadCompleteActionList.Add(completeAction);
        }
    }

    /// <summary>
    /// 씬 로딩이 끝났을때 불리는 함수
    /// </summary>
    public void SceneLoadComplete( SceneType sceneType )
    {
        // Runs the actions in the order they were added, then clears the list; null entries are
        // skipped.
        if( _addedLoadCompleteActionList != null && 0 < _addedLoadCompleteActionList.Count )
        {
            for( int i = 0; i < _addedLoadCompleteActionList.Count; ++i )
            {
                if( _addedLoadCompleteActionList[ i ] != null )
                {
                    _addedLoadCompleteActionList[ i ].Invoke( sceneType );
                }
            }
            //실행을 끝냈으면 지움
            _addedLoadCompleteActionList.Clear();
        }
        //로딩끝났을 때 불러줄 대리자(_addedLoadCompleteActionList)를 모두 불러준 후 _addWaitLoadCompleteActionList를 _addedLoadCompleteActionList으로 넘김.
        if (_addWaitLoadCompleteActionList != null)
        {
            // This move happens after the run above, so actions that were waiting are not called
            // on this load but on the next one.
            for (int i = 0; i < _addWaitLoadCompleteActionList.Count; ++i)
            {
                _addedLoadCompleteActionList.Add(_addWaitLoadCompleteActionList[i]);
            }
            _addWaitLoadCompleteActionList.Clear();
        }

        //이전 씬 data clear후 waitSceneThrowDatas에 쌓여있던 data들을 sceneThrowDatas로 넘겨줌.
        _sceneThrowDatas.Clear();
        foreach (var sceneThrowData in _waitSceneThrowDatas)
        {
            _sceneThrowDatas.Add(sceneThrowData.Key, sceneThrowData.Value);
        }
        _waitSceneThrowDatas.Clear();
    }

    /// <summary>
    /// 필드씬인가
    /// </summary>
    public bool IsFieldScene()
    {
        if (_CurrentSceneType == SceneType.Field
        ||  _CurrentSceneType == SceneType.TutorialField
        )
            return true;

        return false;
    }

    /// <summary>
    /// pvp씬인가
    /// </summary>
    public bool IsPVPScene()
    {
        switch (_CurrentSceneType)
        {
            case SceneType.PvpField:
            {
                return true;
            } break;
        }

        return false;
    }

    public bool IsModeScene()
    {
        switch (_CurrentSceneType)
        {
            case SceneType.ModeInfinity:
            case SceneType.ModeBossRelay:
            {
                return true;
            } break;
        }

        return false;
    }

	public bool IsVipExistScene()
	{
		switch(_CurrentSceneType)
		{
			case SceneType.MyVillage:
			case SceneType.Square:
			{
				return true;
			}break;

		}
	
		return false;
	}

    public bool IsBossRaid()
    {
        return _CurrentSceneType == SceneType.BossRaid;
    }

    /// <summary>
    /// Uses ChangeState, so nothing happens when the previous type equals the current type.
    /// </summary>
    public void ReturnToPrevScene()
    {
        //이전 씬으로 돌아감.
        SceneManager.Instance.ChangeState( _PrevSceneType );
    }

    void OnApplicationPause( bool pauseStatus )
    {
        // Losing the match is reported on every pause while a PVP scene is active, even if loading
        // is not finished.
        if( pauseStatus == true && IsPVPScene() == true )
        {
            //로비, 전투 화면에서 백버튼을 누르면 OnApplicationPause 시간지연 후에 불리기 때문에 이미 반영되리라 예상됨.
            PVPNetManager.Instance.LoseByOnAppPause();
        }

        if( pauseStatus && _CurrentSceneType == SceneType.MyVillage )
        {
            FishingManager.Instance.FishingPause();
        }
        
        if(IsFieldScene()
           || IsModeScene()
           || IsPVPScene()
           || IsVipExistScene()
         || IsBossRaid())
        {
            // The UI is told about pause and resume only after loading is complete, so a pause
            // during loading is never forwarded.
            if ( _IsLoadingCompleteCurrentScene )
                UIControlManager.Instance.OnAppPause(pauseStatus);
        }
    }
}
