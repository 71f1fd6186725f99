/*
 * Runs one boss raid session as a singleton. A state machine of raid phases, updated from Update,
 * moves from loading and intro through combat to success, fail, result and end. During combat,
 * boss hit damage gathers in _curHitDamage, and RequestAttackRaid sends it to the server once
 * every _AttackPacketTime seconds. The server's reply, ReceiveAttack, updates the boss HP,
 * restarts the countdown or ends combat. Status broadcasts (ReceiveState) and result replies
 * (ReceiveRaidResult) switch states, revive requests price gems from data-table values, and
 * ReceiveRevive restores the hero and returns to Progress. AI party heroes and sub monsters are
 * spawned through the object manager, and coroutines switch their auto play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossRaidManager : SingletonGameObjectBase<BossRaidManager>
{
	/// <summary>
	/// When set, the next Update passes through TryApliyCheat, which resets the main camera to the
	/// boss raid player mode and then clears this flag.
	/// </summary>
	public bool _CameraApply;
	
	public UIBossRaidHud _Hud;
	public UIBossRaidHp _Hp;

    /// <summary>
    /// Damage dealt since the last attack packet; RequestAttackRaid adds it to _TotalHitDamage,
    /// sends it and resets it to zero.
    /// </summary>
    public Constants.ProtectedInt _curHitDamage;
	/// <summary>
	/// Running sum of all sent hit damage, passed with the result request; ReceiveRevive resets it
	/// to zero.
	/// </summary>
	public int _TotalHitDamage;

	/// <summary>
	/// Score the HUD shows; SetScore splits it into a number and a unit, while SetBaseScore sets
	/// both directly.
	/// </summary>
	public int _Score;
	public string _ScoreUnit;

	/// <summary>
	/// Written by a matching ReceiveAttack; any non-zero value there finishes the raid as a
	/// success.
	/// </summary>
	public int _EndState;
	/// <summary>
	/// Last boss HP percentage from the server, pushed into the HP bar by RefreshHp;
	/// SetRaidFromSuccess forces it to 0.
	/// </summary>
	public double _HpPercent;
	/// <summary>
	/// Update processes input, the timer and attack packets only while this is true.
	/// </summary>
	public bool _StartCombat;

	/// <summary>
	/// Interval in seconds between attack packets, compared in Update against realtimeSinceStartup;
	/// ReceiveState sets it.
	/// </summary>
	protected int _AttackPacketTime;

	/// <summary>
	/// Real time at which the latest end tick arrived; UpdateTime works out the remaining seconds
	/// from this and _EndTick.
	/// </summary>
	protected float _StartSinceTime;
	/// <summary>
	/// Seconds left at _StartSinceTime; a value of zero or less in ReceiveAttack ends combat.
	/// </summary>
	protected int _EndTick;

	/// <summary>
	/// Real time of the last attack packet or server attack reply; the packet interval in Update is
	/// measured from it.
	/// </summary>
	protected float _AttackSendTime;

	public int _IsFinisher;
	/// <summary>
	/// GetRaidResultState maps -1, 0 and 1 to revive, fail and success; BossRaidResultState shows
	/// the result window at once for any non-zero value.
	/// </summary>
	public int _RaidResult;
	
	/// <summary>
	/// Each damage figure from the result reply is split by GameUtil.SplitScore into a number and a
	/// unit string.
	/// </summary>
	public int _UserDamage;
	public string _UserDamageUnit;
	public int _TotalDamage;
	public string _TotalDamageUnit;

	public int _UserRank;
	public int _TotalRank;

	/// <summary>
	/// While the raid scene is active, ReceiveState and BossRaidResultState store a pending
	/// success, fail or result handler here instead of running it at once.
	/// </summary>
	public System.Action _ResultAction;

	/// <summary>
	/// Revive and end outcomes; RequestRevive sends the numeric value of the chosen revive kind to
	/// the server.
	/// </summary>
	public enum ResultState
	{
		None = -1,
		FreeRevive = 0,
		GemRevive = 1,
		VipRevive = 2,
		Success = 3,
		Fail = 4
	}
	
	/// <summary>
	/// Set to Success or Fail when ReceiveState stores its handler in _ResultAction.
	/// </summary>
	protected ResultState _curResultState = ResultState.None;

	public int _RaidCode { get; protected set; }
	public int _MonsterSeq { get; protected set; }
	public int _MonsterCode { get; protected set; }
	public int _MonsterLevel { get; protected set; }

	public int _CurHitDamage { get{ return _curHitDamage._Value; } }

	/// <summary>
	/// ChangeState records the previous state here; RequestRaidResult sends a death flag of 1 when
	/// _CurStateType is Death.
	/// </summary>
	public BossRaidStateType _PrevStateType {get;protected set;}
	public BossRaidStateType _CurStateType {get;protected set;}

	/// <summary>
	/// Reset to zero in CreateRaidAI and raised by one in each AI hero's spawn callback.
	/// </summary>
	protected int _readyAIPlayerCount;

	/// <summary>
	/// True once the ready count reaches the size of _AIInfos, after CreateRaidAI has pruned it;
	/// with no AI infos it is true at once (0 &lt;= 0).
	/// </summary>
	public bool _IsReadyAIPlayers{
		get{
			if(SingletonGameObjectBase<ModeInfoManager>.Instance._AIInfos.Count <= _readyAIPlayerCount){
				return true;
			}
			return false;
		}
	}

	public bool _SetInitComplete;
	public bool _SetSpawnComplete;
	public bool _isStepEnd;

	/// <summary>
	/// Multiplier applied to each boss hit before it is added to _curHitDamage.
	/// </summary>
	protected Constants.Protectedfloat _damageRatio;
	
	public Vector3 _CameraTestOffSet = new Vector3(-0.05f,0.14f,0.25f);
	public Vector3 _CameraAddOffSet = new Vector3(0f,0.02f,0f);

	/// <summary>
	/// Holds one state object per BossRaidStateType plus a global state, and is updated every
	/// frame.
	/// </summary>
	StateMachine<BossRaidStateType,UnityEngine.Object> _stateMachine = new StateMachine<BossRaidStateType, UnityEngine.Object>();

	protected override void _Awake()
	{
		// _CurStateType starts at None so that the first ChangeState to any real phase goes
		// through.
		_isStepEnd = false;
		_CurStateType = BossRaidStateType.None;
		_Score = 0;
		// The data-table value is cast to float and stored in the protected wrapper;
		// AddPlayerHitDamage scales every boss hit by it.
		_damageRatio._Value = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800303020 , "value" );
		AddState();
		_StartCombat = false;
	}

	/// <summary>
	/// Registers the global state, which is given this manager, and one state object for each raid
	/// phase from Init to End.
	/// </summary>
	void AddState()
	{
		_stateMachine.SetGlobalState(new BossRaidGloablState(this));
		BossRaidStateBase state = null; 
		
		state = new BossRaidInitState();
		_stateMachine.AddState( BossRaidStateType.Init, state) ;

		state = new BossRaidAssetBundleLoadState(); 
		_stateMachine.AddState( BossRaidStateType.AssetBundleLoad, state) ;
		
		state = new BossRaidIntroState(); 
		_stateMachine.AddState( BossRaidStateType.Intro, state) ;
		
		state = new BossRaidReadyState(); 
		_stateMachine.AddState( BossRaidStateType.Ready, state) ;
		
		state = new BossRaidStartState(); 
		_stateMachine.AddState( BossRaidStateType.Start, state) ;
		
		state = new BossRaidProgressState(); 
		_stateMachine.AddState( BossRaidStateType.Progress, state) ;
		
		state = new BossRaidUserDeathState(); 
		_stateMachine.AddState( BossRaidStateType.Death, state) ;
		
		state = new BossRaidFailState(); 
		_stateMachine.AddState( BossRaidStateType.Fail, state) ;
		
		state = new BossRaidSuccessState(); 
		_stateMachine.AddState( BossRaidStateType.Success, state) ;
		
		state = new BossRaidResultState(); 
		_stateMachine.AddState( BossRaidStateType.Result, state) ;
		
		state = new BossRaidEndtState(); 
		_stateMachine.AddState( BossRaidStateType.End, state) ;
	}
	
	//상태 변경
	public void ChangeState( BossRaidStateType stateType )
	{
		// A request for the current state does nothing, so the state machine is not entered again.
		if( _CurStateType != stateType )
		{
			_PrevStateType = _CurStateType;
			_CurStateType = stateType;
			_stateMachine.ChangeState( stateType );
		}
	}

	/// <summary>
	/// Each frame runs the state machine first, then the camera flag, and does combat work only
	/// while _StartCombat is set.
	/// </summary>
	void Update()
	{
		_stateMachine.Update();
		TryApliyCheat();
		
		if(_StartCombat)
		{
			InputProcess();
			UpdateTime();
			// Example: with _AttackPacketTime 3 and the last send at 10.0s, the first frame after
			// 13.0s sends damage, and that frame becomes the new send time.
			if(Time.realtimeSinceStartup - _AttackSendTime > _AttackPacketTime){
				RequestAttackRaid();
			}
		}
	}
	
	/// <summary>
	/// Passes every touch in the Swipe_Excute phase to the input controller; touches in other
	/// phases are ignored.
	/// </summary>
	private void InputProcess()
	{
		if(SingletonGameObjectBase<TouchManager>.Instance._touches != null && SingletonGameObjectBase<TouchManager>.Instance._touches.Count > 0){
			for(int cnt = 0; cnt < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; cnt++){
				TouchInfoPhase touchInfoPhase = SingletonGameObjectBase<TouchManager>.Instance._touches[ cnt ]._touchState;
				switch( touchInfoPhase )
				{
				case TouchInfoPhase.Swipe_Excute:
					SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchSwipe(SingletonGameObjectBase<TouchManager>.Instance._touches[ cnt ]);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// The send time is stamped first, so Update waits a full interval before the next send. The
	/// pending damage moves into the total and is cleared before sending. In test play nothing
	/// reaches the server, but the damage is still totaled and cleared.
	/// </summary>
	public void RequestAttackRaid(){
		_AttackSendTime = Time.realtimeSinceStartup;

		_TotalHitDamage += _CurHitDamage;
		int curHit = _CurHitDamage;
		_curHitDamage._Value = 0;
		if(SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test ){
			ProtocolManager.Instance.modeProtocol.RequestAttackRaid(_MonsterSeq,  curHit);
		}
	}

	public void PrepareAssets(){
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareBossRaidAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
	}

	/// <summary>
	/// A non-positive argument leaves that stored value unchanged; a new raid code also reloads
	/// _MonsterLevel from the data table.
	/// </summary>
	public void SetRaidMonsterInfo(int monsterSeq, int raidCode, int monsterCode){
		if(monsterSeq > 0){
			_MonsterSeq = monsterSeq;
		}
		if(raidCode > 0){
			_RaidCode = raidCode;
			_MonsterLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _RaidCode , "monster_level" );
		}
		if(monsterCode >0){
			_MonsterCode = monsterCode;
		}
	}

	/// <summary>
	/// Stores the server's HP percent for the bar, then sets the HP of the boss object to 1 if an
	/// object with _MonsterCode is found.
	/// </summary>
	public void SetInfo(double hpPercent)
	{
		_HpPercent = hpPercent;
		RefreshHp();

		RaidMonsterBase target = SingletonGameObjectBase<ObjectManager>.Instance.FindObject( _MonsterCode ) as RaidMonsterBase;
		if(target != null){
			target.SetHp(1);
		}

	}

	/// <summary>
	/// Does nothing until InitUI has created the HP UI.
	/// </summary>
	public void RefreshHp()
	{
		if( _Hp != null )
		{
			_Hp.SetHpPercent( _HpPercent );
		}
	}

	public void SetDamageHp()
	{
		RefreshHp();
	}
	public void SetAttackPacketTime( int attackPacketTime ){
		_AttackPacketTime = attackPacketTime;
	}
	/// <summary>
	/// Restarts the countdown from now, so the remaining time equals endTick minus the seconds
	/// passed since this call.
	/// </summary>
	public void SetEndTick(int endTick){
		_EndTick = endTick;
		_StartSinceTime = Time.realtimeSinceStartup;
	}

	public void SetBaseScore(int score, string scoreUnit){
		_Score = score;
		_ScoreUnit = scoreUnit;
	}

	/// <summary>
	/// Runs only while _CameraApply is set and then clears it, so each request resets the camera
	/// once. Going through None first means BossRaidPlayer is always entered from a different mode.
	/// </summary>
	protected void TryApliyCheat(){
		if(_CameraApply == false)
			return;

		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossRaidPlayer);
		
		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);
		
		_CameraApply = false;
	}
	
	public void AddPlayerHitDamage(NpcRootBase raidMonster, float damage)
	{
		//다른 사람이 이미 들어간 몬스터 까지 들어 오는 경우 체크.

		RaidMonsterBase raid = raidMonster as RaidMonsterBase;

		// Only hits on the monster whose raid seq matches the current raid info count; any other
		// NPC, or a raid monster with a different seq, is ignored.
		if(raid != null && raid._RaidSeq == SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo._MonsterSeq){
			//보스 몹인 경우.
			damage *= _damageRatio._Value;
			// Example: damage 120 with ratio 0.5 adds 60. Convert.ToInt32 rounds halves to even,
			// so 60.5 becomes 60.
			_curHitDamage._Value += System.Convert.ToInt32(damage);
			if( _Hud != null )
			{
				_Hud.DisplayDamage();
			}

			RefreshHp();
		}

	}

	/// <summary>
	/// Creates the HUD and HP UI only when they are not already assigned, so repeated calls keep
	/// the existing ones.
	/// </summary>
	public void InitUI()
	{
		if(_Hud == null)
		{
			_Hud = UIBossRaidHud.Create();
		}
		
		if(_Hp == null)
		{
			_Hp = UIBossRaidHp.Create();
		}
	}

	/// <summary>
	/// AI party heroes created by CreateRaidAI; StartCombat and SetRaidFromFail go through this
	/// list.
	/// </summary>
	public List<FakePartyHero> _FakeAIList = new List<FakePartyHero>();

	/// <summary>
	/// Rebuilds the AI party from ModeInfoManager._AIInfos, walking backwards so that RemoveAt does
	/// not shift entries still to be visited. An entry is removed and its inventory cleared when it
	/// has no equipment, when any item code is missing from the data table, or when it has no
	/// weapon. Each entry kept spawns a fake hero at a small random offset.
	/// </summary>
	public void CreateRaidAI(){

		//파티원 생성.
		if(_FakeAIList == null){
			_FakeAIList = new List<FakePartyHero>();
		}
		if(_FakeAIList.Count > 0){
			_FakeAIList.Clear();
		}

		List<RaidAIInfo> partners = SingletonGameObjectBase<ModeInfoManager>.Instance._AIInfos;

		// Entries that fail the checks below are removed from _AIInfos itself, so
		// _IsReadyAIPlayers compares against the pruned count.
		_readyAIPlayerCount = 0;

		if(partners != null && partners.Count > 0){
			int max = partners.Count;

			for(int index = max-1; index >= 0; index--)
			{
				Dictionary<Constants.EquipmentParts, EquipmentItem> equipments = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems( partners[index]._CharSeq );
				if(equipments != null && equipments.Count > 0){

					Dictionary<Constants.EquipmentParts, EquipmentItem>.ValueCollection valueColletion = equipments.Values;
					bool isNotErrorCode = true;
					foreach(EquipmentItem item in valueColletion)
					{
						if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(item._ItemCode) == false){
							isNotErrorCode = false;
							break;
						}
					}

					if(isNotErrorCode) {
						EquipmentItem weaponInfo = null;
						if(equipments.TryGetValue(Constants.EquipmentParts.Weapon, out weaponInfo) == false || weaponInfo == null){
							SingletonBase<ItemManager>.Instance.ClearInven(partners[index]._CharSeq);
							SingletonGameObjectBase<ModeInfoManager>.Instance._AIInfos.RemoveAt(index);
							continue;
						}
						int weaponEnchant = weaponInfo._EnchantLevel;
						// Offsets lie within ±0.08 on x and 0.05–0.08 on z. The callback raises
						// the ready count and starts a coroutine that waits for the actor, then
						// turns its auto play off.
						FakePartyHero newHero = SingletonGameObjectBase<CharacterManager>.Instance.CreateFakePartyHero( partners[index]._AICharInfo, partners[index]._CharSeq , new Vector3(Random.Range(-0.08f, 0.08f),0.0f,Random.Range(0.05f, 0.08f)), Vector3.zero, partners[index]._Vip,weaponEnchant,  (spawnFakeHero)=>{
							_readyAIPlayerCount++;
							StartCoroutine(ToggleAutoPlayAndRotate(spawnFakeHero, false));
						});
						
						if(newHero != null){
							_FakeAIList.Add(newHero);
						}
					}
					else{
						SingletonBase<ItemManager>.Instance.ClearInven(partners[index]._CharSeq);
						SingletonGameObjectBase<ModeInfoManager>.Instance._AIInfos.RemoveAt(index);
					}
				}
				else{
					SingletonBase<ItemManager>.Instance.ClearInven(partners[index]._CharSeq);
					SingletonGameObjectBase<ModeInfoManager>.Instance._AIInfos.RemoveAt(index);
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// Checks once per frame until the actor is fully created, then sets its auto play and turns it
	/// to look at the point (0,0,-1).
	/// </summary>
	IEnumerator ToggleAutoPlayAndRotate( FakePartyHero fakeHero, bool isAuto ){
		while(true){
			if(fakeHero != null && fakeHero._ActorRoot != null && fakeHero._ActorRoot._IsCompleteCreate){
				SingletonBase<GameInfo>.Instance.ToggleAutoPlay( fakeHero._ActorRoot, isAuto );
				fakeHero._ActorRoot.transform.LookAt(new Vector3(0f, 0f,-1f));
				break;
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Handles the server's reply to an attack packet. A positive end tick restarts the packet
	/// timer and, only for the current monster seq and raid code, either updates HP (endState 0) or
	/// finishes as a success. An end tick of zero or less means time ran out, so combat stops and
	/// the result is requested.
	/// </summary>
	public void ReceiveAttack( int raidSeq, int raidCode, double hpPercent, int endState, int endTick){
		//보스 몬스터 체력 떨어 졌으면 처리.
		SetEndTick(endTick);
		if(endTick > 0){
			_AttackSendTime = Time.realtimeSinceStartup;
			if(_MonsterSeq == raidSeq && _RaidCode == raidCode){	//Monster 체력만 처리 해주면 된다.
				_EndState = endState;
				if(_EndState == 0){
					SetInfo(hpPercent);
				}
				else {
					//HpBar를 처리 하고, 이펙트 연출 하고 UI 나오게 처리 해줌. 
					SuccesFinish();
				}
			}
		}
		else {
			_StartCombat = false;
			RequestRaidResult();
		}
	}

	/// <summary>
	/// Resets the use time of the boss's four skill action states, skipping any that are absent or
	/// of another type; called on combat start and on revive.
	/// </summary>
	void ResetRaidSkillCoolTime(){
		RaidMonsterBase targetMonster = SingletonGameObjectBase<ObjectManager>.Instance.FindObject( _MonsterCode ) as RaidMonsterBase;
		if(targetMonster != null){
			RaidMonsterSkillStateBase resetState = targetMonster._StateMachine.GetState(Constants.ObjectState.ActorSkillAction) as RaidMonsterSkillStateBase;
			if(resetState != null){
				resetState.ResetSkillUseTime();
			}
			resetState = targetMonster._StateMachine.GetState(Constants.ObjectState.ActorSkillAction2) as RaidMonsterSkillStateBase;
			if(resetState != null){
				resetState.ResetSkillUseTime();
			}
			resetState = targetMonster._StateMachine.GetState(Constants.ObjectState.ActorSkillAction3) as RaidMonsterSkillStateBase;
			if(resetState != null){
				resetState.ResetSkillUseTime();
			}
			resetState = targetMonster._StateMachine.GetState(Constants.ObjectState.ActorSkillAction4) as RaidMonsterSkillStateBase;
			if(resetState != null){
				resetState.ResetSkillUseTime();
			}
		}
	}

	/// <summary>
	/// Resets cooldowns, starts the boss thinking, switches AI heroes to auto play, resets the UI
	/// slots and shows the timer before _StartCombat lets Update send packets. The send-time stamp
	/// makes the first packet wait a full interval.
	/// </summary>
	public void StartCombat(){

		ResetRaidSkillCoolTime();

		RaidMonsterBase targetMonster = SingletonGameObjectBase<ObjectManager>.Instance.FindObject( _MonsterCode ) as RaidMonsterBase;
		if(targetMonster != null){
			targetMonster.ChangeState( Constants.ObjectState.ActorNextActionThink,true);
		}
		if(_FakeAIList != null && _FakeAIList.Count > 0){
			int cnt = _FakeAIList.Count;
			for(int index = 0; index < cnt; index++){
				StartCoroutine(ToggleAutoPlayAndRotate( _FakeAIList[index], true));
			}
		}
		InitDefault();
		UpdateTime();

        StartSubMonster();

		_StartCombat = true;
		_isStepEnd = true;
		_AttackSendTime = Time.realtimeSinceStartup;
	}

    /// <summary>
    /// Only boss code 480302004 wakes its sub monsters. Each hydra found is made visible, gets hit
    /// area 0 and starts its detour state after a growing random delay; for example, delays of 1.5
    /// and 2.2 start them at 1.5s and 3.7s.
    /// </summary>
    public void StartSubMonster()
    {
        switch (_MonsterCode)
        {
            case 480302004:
                List<int> subMonsterCodeList = this.GetSubMonsterCodeList();
                if (subMonsterCodeList != null && subMonsterCodeList.Count > 0)
                {
                    int cnt = subMonsterCodeList.Count;
                    float aiStartDelay = 0.0f;

                    for (int index = 0; index < cnt; index++)
                    {
                        ObjectBase ob = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(subMonsterCodeList[index]);
                        if (ob != null)
                        {
                            HydraBase hydra = ob as HydraBase;
                            if (hydra != null)
                            {
                                hydra.SetVisible(true);
                                hydra.SetHitArea(0.0f);
                                aiStartDelay += Random.Range(1f, 3f);

                                hydra.ChangeState(Constants.ObjectState.AutoPlayerDetour, false, aiStartDelay);
                            }
                        }
                    }
                }
                break;
        }
    }

	/// <summary>
	/// Example: _EndTick 300 received at 100.0s, now 160.4s, gives 300 + 100 - 160.4 = 239.6, which
	/// Convert.ToInt32 rounds to 240. Negative remainders are not shown.
	/// </summary>
	public void UpdateTime(){
		if(_Hp != null){
			int remainTime = System.Convert.ToInt32(_EndTick + _StartSinceTime - Time.realtimeSinceStartup);
			if(remainTime >= 0){
				_Hp.UpdateTime(remainTime);
			}

		}
	}
	
	public void RequestRaidResult(){
		// Outside test play the server judges the run; its reply comes to ReceiveRaidResult.
		if(SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test ){
			ProtocolManager.Instance.modeProtocol.RequestResultRaid(_MonsterSeq, _CurStateType == BossRaidStateType.Death ? 1 : 0, _TotalHitDamage);
			return;
		}
		// Test play skips the server and calls ReceiveRaidResult directly with fixed values,
		// result 1.
		SingletonGameObjectBase<BossRaidManager>.Instance.ReceiveRaidResult(9868, 0, 0, "0", "0", 1,1);
	}

	/// <summary>
	/// Stores the result reply, splits both damage strings into number and unit, resets the revive
	/// timer and moves to the Result state, which reads _RaidResult.
	/// </summary>
	public void ReceiveRaidResult( int raidSeq, int isFinisher, int result, string userDamage, string totalDamage, int userRank, int totalRank	){
		_IsFinisher = isFinisher;
		_RaidResult = result;

		GameUtil.SplitScore(userDamage, out _UserDamage, out _UserDamageUnit);
		GameUtil.SplitScore(totalDamage, out _TotalDamage, out _TotalDamageUnit);
		_UserRank = userRank;
		_TotalRank = totalRank;

		SingletonGameObjectBase<ModeInfoManager>.Instance.ResetRaidReviveTime();
		ChangeState(BossRaidStateType.Result);
	}


	/// <summary>
	/// Works out the gem cost for the chosen revive kind, then either shows the not-enough-gem
	/// popup, which offers the gem shop, or sends the revive request with that cost. VipRevive goes
	/// ahead at no cost only while CheckVipFreeRevive allows it. Success, Fail and None return
	/// without doing anything.
	/// </summary>
	public void RequestRevive( ResultState resutlState)
	{
		int needGemCount = 0;
		
		switch(resutlState){
		case ResultState.GemRevive:
			int reviveCounts = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo._ReviveCounts[1];

			// A negative revive count is clamped to zero before pricing.
			if(reviveCounts <= 0){
				reviveCounts = 0;
			}
			int baseGemCount = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800303017 , "value" ));
			int addGemCount = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800303018 , "value" ));
			
			// Example: base 10, step 5 and two earlier gem revives give 10 + 5 * 2 = 20, then
			// capped at the table maximum.
			needGemCount = baseGemCount + (addGemCount * reviveCounts);

			int maxGemCount = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800303019 , "value" ));

			if(needGemCount > maxGemCount){
				needGemCount = maxGemCount;
			}

			break;
		case ResultState.VipRevive:
			if(CheckVipFreeRevive()) {
				needGemCount = 0;
			}
			else {
				return;
			}
			break;
		case ResultState.FreeRevive:
			needGemCount = 0;
			break;
		default:
			return;
		}
		
		// Gem check.
		if(needGemCount > SingletonBase<GameInfo>.Instance._userInfo._Gem._Value){

			UISystemPopUp.ShowNotEnoughGem(
				()=>{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents( ContentsExcuteManager.ContentsType.GemShop );
				}
			);
		}
		else {
			ProtocolManager.Instance.modeProtocol.RequestRevivalRaid(_MonsterSeq, (int)resutlState, ProtocolBase.MakeMoneyPaket(needGemCount, 0, 0, 0));
		}
	}
	
	/// <summary>
	/// Same price formula as the GemRevive branch of RequestRevive, but without clamping a negative
	/// revive count.
	/// </summary>
	public int GetNeedGemCount(){
		int reviveCounts = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo._ReviveCounts[1];

		int baseGemCount = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800303017 , "value" ));
		int addGemCount = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800303018 , "value" ));
		
		int needGemCount = baseGemCount + (addGemCount * reviveCounts);
		
		int maxGemCount = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800303019 , "value" ));
		
		if(needGemCount > maxGemCount){
			needGemCount = maxGemCount;
		}

		return needGemCount;
	}

	/// <summary>
	/// Resets the potion slot and refreshes the skill bar, each only if its UI container exists;
	/// used on combat start and on revive.
	/// </summary>
	public void InitDefault(){
		//potion slot 초기화. 
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPotionSlot.GetDefaultName())){
			UIPotionSlot potionSlot = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPotionSlot.GetDefaultName()) as UIPotionSlot;
			if(potionSlot != null){
				potionSlot.Setup();
			}
		}
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillBar.GetDefaultName())){
			UISkillBar skillBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillBar.GetDefaultName()) as UISkillBar;
			if(skillBar != null){
				skillBar.ReviveRaidRefresh();
			}
		}
	}

	/// <summary>
	/// Applies a revive the server accepted: cooldowns reset, the result UI is removed, hit damage
	/// is cleared, the hero is resurrected, the camera is re-entered and the UI slots are
	/// refreshed. Revive states 1 and 2, the GemRevive and VipRevive values, also apply a buff's
	/// events to the hero and show its notice. The revive sound then plays and the state returns to
	/// Progress.
	/// </summary>
	public void ReceiveRevive(int reviveState){
		ResetRaidSkillCoolTime();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBossRaidResult.GetDefaultName());

		_curHitDamage._Value = 0;
		_TotalHitDamage = 0;
		
		if(_Hud != null){
			_Hud.DisplayDamage();
		}

		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState( Constants.ObjectState.ActorResurrection, true);
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossRaidPlayer);

		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);

		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBtnAutoBattle.GetDefaultName())){
			UIBtnAutoBattle btnAutoBattle = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBtnAutoBattle.GetDefaultName()) as UIBtnAutoBattle;
			if(btnAutoBattle != null){
				btnAutoBattle.SetState();
			}
		}
		
		InitDefault();

		switch(reviveState){
		case 1:
		case 2:
			// This buff code's events are sent to the hero through OnMessage, and the same code
			// drives the status bar and the notice.
			int buffCode = 331410001;

			List<BuffEvent> buffEventList = GetRaidBuffEvent(buffCode);
			if(buffEventList != null && buffEventList.Count > 0 ){
				int max = buffEventList.Count;
				for(int index = 0; index < max; index++){
					SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.OnMessage( SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, buffEventList[index] );
				}
			}
			
			UIPlayerStateBar.CallAddAndChangeModeBuff(buffCode);
			UIModeNotice.Create( UIModeNotice.NoticeType.PlayerBuffGreen, 1f, null, buffCode ); //버프 Up
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_buff);
			break;
		}
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_revive);

		ChangeState( BossRaidStateType.Progress );
	}
	
	/// <summary>
	/// Builds events from the buff row's buff1 and buff2 columns. A zero code skips its slot, and
	/// code 330120001 adds no event. Reach and scope are stored as one hundredth of the table
	/// value, so 250 becomes 2.5. Tick time is read only when that column exists, and the list
	/// comes back empty if no slot yields an event.
	/// </summary>
	public List<BuffEvent> GetRaidBuffEvent(int buffCode){
		List<BuffEvent> buffEventList = new List<BuffEvent>();
		
		for(int effectCount = 1; effectCount <= 2; effectCount++){
			string effectName = "buff"+effectCount;
			int buffEffectCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, effectName );
			if(buffEffectCode == 0){
				continue;
			}
			BuffEventInfo buffInfo = null;
			
			switch(buffEffectCode){
			case 330120001://버프 제거 하기만 하는 그런 놈이거든요 
				break;
			default:
				buffInfo = new BuffEventInfo(buffCode);
				buffInfo._Owner = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
				buffInfo._BuffCode = buffEffectCode;
				buffInfo._BuffTotalTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, effectName+"_time" );
				if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( buffCode, effectName+"_tictime" )){
					buffInfo._BuffTickTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, effectName+"_tictime" );
				}
				buffInfo._BuffValueType = (BuffValueType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, effectName+"_type" );
				buffInfo._BuffAreaType = (BuffAreaType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, effectName+"_area_type" );
				buffInfo._BuffValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, effectName+"_value" );
				buffInfo._BuffReach = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, effectName+"_reach" ) * 0.01f;
				buffInfo._BuffAngle = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, effectName+"_angle" );
				buffInfo._BuffScope = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, effectName+"_scope" ) * 0.01f;
				
				buffInfo._TargetType =(BuffTargrtType)(int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, effectName+"_target" );
				buffEventList.Add( new BuffEvent( buffInfo ) );
				break;
			}
		}
		return buffEventList;
	}

	/// <summary>
	/// Leaving resets the revive timer, drops unsent hit damage and switches the scene to Square.
	/// </summary>
	public void RequestOut(){
		
		SingletonGameObjectBase<ModeInfoManager>.Instance.ResetRaidReviveTime();
		_curHitDamage._Value = 0;
		
		SingletonGameObjectBase<SceneManager>.Instance.ChangeState( SceneType.Square );
	}

	/// <summary>
	/// True while the used VIP free revives stay below the VIP tier's allowance. The used count is
	/// _ReviveCounts[2], read only when the list has exactly three entries; otherwise it defaults
	/// to the allowance, which gives false. Example: allowance 2 and used 1 give true.
	/// </summary>
	public bool CheckVipFreeRevive(){
		int freeRevivalCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "raid_free_revival");
		int reviveCounts = freeRevivalCount;
		if(SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo != null) {
			RaidInfo raidInfo = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo;
			if(raidInfo != null && raidInfo._ReviveCounts != null && raidInfo._ReviveCounts.Count == 3){
				reviveCounts = raidInfo._ReviveCounts[2];
			}
		}
		
		if(reviveCounts < freeRevivalCount){
			return true;
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// -1 offers a VIP revive when one is free and a gem revive otherwise; 0 is fail, 1 is success
	/// and any other value is None.
	/// </summary>
	public ResultState GetRaidResultState(){
		switch(_RaidResult){
		case -1:
			if(CheckVipFreeRevive()){
				return ResultState.VipRevive;
			}
			return ResultState.GemRevive;
		case 0:
			return ResultState.Fail;
		case 1:
			return ResultState.Success;
		default:
			return ResultState.None;
		}
	}

	/// <summary>
	/// Overrides the monster level only in test play.
	/// </summary>
	public void TestRaidSetLv(int level){
		if(SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test ){
			_MonsterLevel = level;
		}
	}

	/// <summary>
	/// Handles a raid status broadcast; a zero seq or code ignores it entirely, the packet interval
	/// included. "start" shows a notice, with its own text when the raid code's last digit is 4,
	/// and refreshes or requests raid info. "success" and "fail" run their finish handler at once
	/// outside the boss raid scene but only store it in _ResultAction inside it. "standby"
	/// refreshes or requests raid info. Each message that gets past the guard then sets the attack
	/// packet interval.
	/// </summary>
	public void ReceiveState( int raidSeq, int raidCode, string status, string finisher,int attackPacketTime){
		if(raidSeq == 0 || raidCode == 0){
			return;
		}
		
		int targetMonsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( raidCode , "monster" );
		int targetEasyCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( targetMonsterCode, "easy_data_code" );
		string monsterName = LocalizationUtil.FindName( targetEasyCode ); 
		
		SceneType curScene = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
		switch(status){
		case "start":
			int diff = (raidCode % 10);
			
			switch( diff ){
			case 4:
				Constants.StringReplace replaceHard1 = new Constants.StringReplace(LocalizationUtil.GetMent( 920878002 ), monsterName);
				UIGMNotice.Create( replaceHard1._NewText );
				break;
			default:
				Constants.StringReplace replace1 = new Constants.StringReplace(LocalizationUtil.GetMent( 920878001 ), monsterName);
				UIGMNotice.Create( replace1._NewText );
				break;
			}

			if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIBossRaid.GetDefaultName() ) )
			{
				SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer( UIBossRaid.GetDefaultName() );
			}
			else
			{
				SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid);
			}
			break;
		case "success":
			Constants.StringReplace replace = new Constants.StringReplace(LocalizationUtil.GetMent( 920878003 ), finisher , monsterName);
			System.Action stateSuccsess = ()=>{
				UIGMNotice.Create( replace._NewText );
				SingletonGameObjectBase<BossRaidManager>.Instance.SuccesFinish();
			};
			switch(curScene){
			case SceneType.BossRaid:
				_ResultAction = stateSuccsess;
				_curResultState = BossRaidManager.ResultState.Success;
				break;
			default:
				stateSuccsess();
				break;
			}
			
			
			break;
		case "fail":
			Constants.StringReplace replace2 = new Constants.StringReplace(LocalizationUtil.GetMent( 920878004 ), monsterName);
			System.Action stateFail = ()=>{
				UIGMNotice.Create( replace2._NewText );
				SingletonGameObjectBase<BossRaidManager>.Instance.FailFinish();
			};
			switch(curScene){
			case SceneType.BossRaid:
				_ResultAction = stateFail;
				_curResultState = BossRaidManager.ResultState.Fail;
				break;
			default:
				stateFail();
				break;
			}
			
			break;
		case "standby":
			// Standby 되면 레이드 관련 컨텐츠 이거나 재시작 되어야함.
			if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIBossRaid.GetDefaultName() ) )
			{
				SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer( UIBossRaid.GetDefaultName() );
			}
			else
			{
				SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid);
			}
			break;
		}
		SetAttackPacketTime(attackPacketTime);
	}

	/// <summary>
	/// In the raid scene, the boss and sub monsters are set to die and the Success state starts;
	/// elsewhere the raid info is requested again. Combat stops either way, so no more attack
	/// packets are sent.
	/// </summary>
	public void SuccesFinish(){

		
		if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid){
			//보스 몬스터 사라지는 연출
			SetRaidFromSuccess();
			//결과창 나오기 전에 나오는 연출
			ChangeState( BossRaidStateType.Success );
		}
		else{
			ProtocolManager.Instance.modeProtocol.RequestInformRaid( null );
		}
		
		_StartCombat = false;
	}
	
	/// <summary>
	/// In the raid scene, every AI hero and the player's hero die and the Fail state starts;
	/// elsewhere the raid info is requested again.
	/// </summary>
	public void FailFinish(){
		
		if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid){
			SetRaidFromFail();
			ChangeState(BossRaidStateType.Fail);
		}
		else{
			ProtocolManager.Instance.modeProtocol.RequestInformRaid( null );
		}
		
		_StartCombat = false;
	}

	/// <summary>
	/// Checks once per frame until the AI actor is fully created, then turns its auto play off and
	/// sets it to die.
	/// </summary>
	IEnumerator AIFailState(FakePartyHero fakeHero){
		while(true){
			if(fakeHero != null && fakeHero._ActorRoot != null && fakeHero._ActorRoot._IsCompleteCreate){
				SingletonBase<GameInfo>.Instance.ToggleAutoPlay( fakeHero._ActorRoot, false );
				fakeHero._ActorRoot.ChangeState(Constants.ObjectState.ActorDie, true);
				break;
			}
			yield return 0;
		}
	}
	
	/// <summary>
	/// Splits the server's score string into number and unit, then refreshes the HUD.
	/// </summary>
	public void SetScore(string score){
		GameUtil.SplitScore(score, out _Score, out _ScoreUnit);

		if(_Hud != null)
		{
			_Hud.DisplayDamage();
		}
	}

	/// <summary>
	/// Once StartCombat has set _isStepEnd, resuming the app ends the raid: the revive timer is
	/// reset and the state changes to End. A pause itself does nothing.
	/// </summary>
	public void OnAppPause(bool pauseStatus){
		if(_isStepEnd == true){
			if(pauseStatus == false){

				SingletonGameObjectBase<ModeInfoManager>.Instance.ResetRaidReviveTime();
				ChangeState(BossRaidStateType.End);
			}
		}
	}

	/// <summary>
	/// Sets the HP bar to zero and kills the boss at once. Then every spawned monster of each sub
	/// monster code dies after its own random delay of 0.01–0.5 seconds.
	/// </summary>
	public void SetRaidFromSuccess(){
		_HpPercent = 0;
		if(_Hp != null){
			_Hp.SetHpPercent(0);
		}

		RaidMonsterBase targetMonster = SingletonGameObjectBase<ObjectManager>.Instance.FindObject( _MonsterCode ) as RaidMonsterBase;
		if(targetMonster != null){
			//죽자
			targetMonster.ChangeState( Constants.ObjectState.ActorDie, true);
		}
		List<int> subMonsterCodeList = GetSubMonsterCodeList();
		if(subMonsterCodeList != null && subMonsterCodeList.Count > 0){
			int cnt =subMonsterCodeList.Count;
			for(int index = 0; index < cnt; index++){
				List<RaidMonsterBase> targetSubMonsterList =SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList<RaidMonsterBase>( subMonsterCodeList[index] ); 
				if(targetSubMonsterList != null && targetSubMonsterList.Count > 0){
					int subCnt = targetSubMonsterList.Count;
					for(int subIndex = 0; subIndex < subCnt; subIndex++){
						if(targetSubMonsterList[subIndex] != null){
							targetSubMonsterList[subIndex].ChangeState( Constants.ObjectState.ActorDie, false, Random.Range(0.01f, 0.5f));
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Starts a die coroutine for each AI hero, then kills the player's hero.
	/// </summary>
	public void SetRaidFromFail(){
		
		if(_FakeAIList != null && _FakeAIList.Count > 0){
			int cnt = _FakeAIList.Count;
			for(int index = 0; index < cnt; index++){
				StartCoroutine(AIFailState(_FakeAIList[index]));
			}
		}
		
		//캐릭터 사망 연출
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState( Constants.ObjectState.ActorDie, true);
	}


	/// <summary>
	/// Shows zero time and clears _EndTick; _StartSinceTime keeps its value.
	/// </summary>
	public void InitTime(){
		if(_Hp != null){
			_Hp.SetTime(0);
		}
		_EndTick = 0;
	}

	/// <summary>
	/// Reads up to two sub monster codes from the raid row and leaves out non-positive ones, so the
	/// list may be empty but is never null.
	/// </summary>
	public List<int> GetSubMonsterCodeList(){

		List<int> subMonsterCodeList = new List<int>();

		int mainSubMonsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _RaidCode , "sub_monster1_code" );
		if(mainSubMonsterCode > 0){
			subMonsterCodeList.Add(mainSubMonsterCode);
		}
		
		int subSubMonsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _RaidCode , "sub_monster2_code" );
		if(subSubMonsterCode > 0){
			subMonsterCodeList.Add(subSubMonsterCode);
		}

		return subMonsterCodeList;
	}

	/// <summary>
	/// For the four listed boss codes, returns a new list holding one extra monster code to
	/// preload; for any other code it returns null.
	/// </summary>
	public List<int> GetPrepareAssetMonsterCodeList(){
		List<int> prepareAssetMonsterCodeList = new List<int>();

		switch(_MonsterCode){
		case 480302001:
		case 480302002:
		case 480302003:
		case 480302004:
			prepareAssetMonsterCodeList = new List<int>();
			prepareAssetMonsterCodeList.Add(403030205);
			return prepareAssetMonsterCodeList;
		}

		return null;
	}

	//레이드, 서브 몬스터 스폰 하기.
	public void SpawnSubMonster(){
		List<int> subMonsterCodeList = GetSubMonsterCodeList();
		
		if(subMonsterCodeList != null && subMonsterCodeList.Count > 0){
			int cnt = subMonsterCodeList.Count;
			for(int index = 0; index < cnt; index++){
				Vector3 spawnPos = new Vector3(0f,0f,-0.09f);
				Quaternion spawnRot = Quaternion.identity;
				switch(index){
				case 0:
					switch(subMonsterCodeList[index]){
					case 403030205:
						spawnPos = new Vector3(0.04f,-0.015f,-0.109f);
						break;
					case 480302006:
					case 480302007:
						spawnPos = new Vector3(0.05f,0.01f,-0.15f);
						break;
					}
					
					break;
				case 1:
					switch(subMonsterCodeList[index]){
					case 403030205:
						spawnPos = new Vector3(-0.055f,-0.015f,-0.115f);
						spawnRot = Quaternion.Euler(new Vector3(0f, 317f, 0f));
						break;
					case 480302006:
					case 480302007:
						spawnPos = new Vector3(-0.05f,0.01f,-0.15f);
						break;
					}
					break;
				}
				ObjectBase spawMonster = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, subMonsterCodeList[index], spawnPos, spawnRot );
				
				switch( subMonsterCodeList[index] ){
				case 480302006:
				case 480302007:
					if(spawMonster != null){
						HydraBase targetHydra = spawMonster as HydraBase;
						if(targetHydra != null){
							targetHydra.SpawnStoneHydra();
							targetHydra.SetVisible( false );
						}
					}
					break;
				default:
					break;
				}
			}
		}

	}

	/// <summary>
	/// Spawns the boss at (0,0,-0.09); the four listed codes also become hidden stone hydras, and
	/// any other code is spawned without changes.
	/// </summary>
	public void SpawnMainMonster(){
		switch(_MonsterCode){
		case 403030201:
		case 403030202:
		case 403030203:
		case 403030204:
			ObjectBase spawnMonster = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _MonsterCode, new Vector3(0f,0f,-0.09f), Quaternion.identity);
			if(spawnMonster != null){
				HydraBase targetHydra = spawnMonster as HydraBase;
				if(targetHydra != null){
					targetHydra.SpawnStoneHydra();
					targetHydra.SetVisible( false );
				}
			}
			break;
		default:
			ObjectBase spawnMonster2 = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _MonsterCode, new Vector3(0f,0f,-0.09f), Quaternion.identity);
			break;
		}
	}
}
