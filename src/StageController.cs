/*
 * Drives one stage scene: it loads the stage's monster assets and table rows in Awake, and on
 * LoadComplete it wires up zones, map objects, spawn groups and the clear and fail qualification
 * objects. Clear and fail conditions do not act at once. They queue a command with
 * StageCommandController under this stage's _UID, and the stage reacts only when that command
 * comes back through OnMessage. A clear waits one frame, then runs a coroutine that dims the HUD,
 * slows time briefly, adds the reward gold and exp and opens the clear UI. _StageState is shared
 * by all these paths and guards each one, so a stage that has already failed never also clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Also runs in edit mode, so Awake and the editor helpers can work on the scene outside play.
/// </summary>
[ExecuteInEditMode]
public class StageController : MonoBehaviour, IStageCommander
{
	#region MEMBER_VAR

	/// <summary>
	/// Inspector order sets each zone's index: Init passes the list position to every zone, and
	/// SetNextZone and CheckPreviousZone move through the list by that index.
	/// </summary>
	public List<ZoneController> _ZoneControllers = new List<ZoneController>();

	[HideInInspector]
	public int _UID = 0;

	/// <summary>
	/// The seven monster correction values are filled only by SetStageMonsterData, which reads them
	/// from fixed table rows.
	/// </summary>
	public float _MonHpIncreaseCorrect { get; protected set; }
	public float _MonAtkIncreaseCorrect { get; protected set; }
	public float _MonAtkMinMaxCorrect { get; protected set; }
	public float _MonDefIncreaseCorrect { get; protected set; }
	public float _MonDropXpCorrect { get; protected set; }
	public float _MonDropXpIncreaseCorrect { get; protected set; }
	public float _MonDropXpMinMaxCorrect { get; protected set; }

	/// <summary>
	/// Cap and running count for category-0 drops, checked by IsEquipDropAble and raised by
	/// AddDropCount.
	/// </summary>
	protected int _maxEquipDropCount = 0;
	protected int _curEquipDropCount = 0;

	Transform _StageSpawnGroup = null;
	SpawnGroupController[] _SpawnObjectGroupList = null;
	public MapObjectController[] _MapObjectControllerList { get; protected set; }

	public Dictionary<int, GameObject> _LoadedMapObjects = new Dictionary<int, GameObject>();
	public Dictionary<string, GameObject> _LoadedTestMapObjects = new Dictionary<string, GameObject>();

	/// <summary>
	/// Highest zone-gate nav layer in the range 3..17, found once by SetLastLayer during Init.
	/// </summary>
	protected Constants.NavMeshLayers _lastLayer = Constants.NavMeshLayers.None;
	#endregion

	#region PROPERTIES

	public HeroSpawnPosition _HeroSpawnPosition
	{
		// Each read looks up the spawn marker and snaps it onto the nav mesh when a point lies
		// within 0.01 units (area mask -1 means all areas). A marker already on the mesh keeps its
		// place, and a missing marker returns null without other changes.
		get
		{
			HeroSpawnPosition heroSpawnPosition = gameObject.GetComponentInChildren<HeroSpawnPosition>();
			if( heroSpawnPosition == null )
			{

			}
			else
			{
				NavMeshHit navMeshHit;
				if( NavMesh.SamplePosition(heroSpawnPosition.transform.position, out navMeshHit, 0.01f , -1 ) )
				{
					heroSpawnPosition.transform.position = navMeshHit.position;
				}
			}
			return heroSpawnPosition;
		}
	}

	public Constants.NavMeshLayers GetLastLayer() { return _lastLayer; }

	public Constants.StageState _StageState { get; protected set; }
	public int _CurZoneIndex { get; protected set; }
	public bool _IsResizing = false;

	#region 테스트
	public int _TestStageCode = 0;
	public bool _isTestMode = false;
	public List<int> _useObjectCodeList = null;
	public List<string> _useMapObjectPathList = null;
	public bool _isGUI = true;
	#endregion

	public ZoneController _curZoneController = null;
	public List<int> _ZoneExpList = new List<int>();

	private bool _isShowObjectMesh = false;
	public bool _IsShowObjectMesh = false;
	public bool _IsSetCustomLayers = false;
	public bool _IsLoadingCompleteFistMapObject = false;

	#endregion

	#region MONO_FUNCTION
	void Awake()
	{
		AwakeAssetBundle();
	}

	/// <summary>
	/// Registers fixed zone assets first. Four area codes add four more, and hard mode adds one.
	/// Then every code in _useObjectCodeList is prepared, and finally the elite spawn manager is
	/// started for the current stage and each of its listed monsters is prepared too.
	/// </summary>
	void AwakeAssetBundle()
	{
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset( 567502 );
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset( 567501 );
		
		if( SingletonGameObjectBase<StageManager>.Instance.GetCurrentAreaCode() == 600100003 ||
			SingletonGameObjectBase<StageManager>.Instance.GetCurrentAreaCode() == 600100010 ||
			SingletonGameObjectBase<StageManager>.Instance.GetCurrentAreaCode() == 600200003 ||
			SingletonGameObjectBase<StageManager>.Instance.GetCurrentAreaCode() == 600200010 )
		{
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset( 563500 );
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset( 563501 );
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset( 563600 );

			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset( 200810 );

		}

		if( SingletonGameObjectBase<StageManager>.Instance._IsHardMode == true ) 
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset( 567602 );
		

		// _useObjectCodeList must be set before Awake, because its count is read with no null
		// check.
		for( int i = 0, max = _useObjectCodeList.Count; i < max; i++ )
		{
			PrepareStaticMonsterAssetInfo( _useObjectCodeList[i] );
		}

		// 정예몬스터
		SingletonGameObjectBase<FieldPlayManager>.Instance._eliteSpawnManager.Init( SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode );
		// The elite list is read only after Init, since Init builds it for the current stage code.
		List<EliteMonsterSpawnManager.SpawnMonsterInfo> spawnMonsterInfoList = SingletonGameObjectBase<FieldPlayManager>.Instance._eliteSpawnManager._SpawnMonsterInfoList;
		for( int i = 0, maxI = spawnMonsterInfoList.Count; i < maxI; i++ )
		{
			// Null entries in the elite list are skipped.
			if( spawnMonsterInfoList[i] != null )
				PrepareStaticMonsterAssetInfo( spawnMonsterInfoList[i]._code );
		}
	}

	/// <summary>
	/// Prepares a runtime-spawned monster and caches its own row. It also caches the hard-mode or
	/// easy-mode variant row, chosen by the current mode, and the row of each skill slot 0..7 that
	/// the monster has. It does not scan summon slots.
	/// </summary>
	void PrepareDynamicMonsterAssetInfo( int objectCode )
	{
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareDynamicMonsterAssets( objectCode );
		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( objectCode );

		if( SingletonGameObjectBase<StageManager>.Instance._IsHardMode == true )
		{
			if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( objectCode , "hard_data_code" ) )
				SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode , "hard_data_code" ) );
		}
		else
		{
			if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( objectCode , "easy_data_code" ) )
				SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode , "easy_data_code" ) );
		}

		//몬스터 스킬 테이블 셋팅
		string[] slotCodes = { "monster_skill0_code" , "monster_skill1_code" , "monster_skill2_code" , 
			"monster_skill3_code" , "monster_skill4_code" , "monster_skill5_code" , 
			"monster_skill6_code" , "monster_skill7_code" };

		for( int i = 0; i < slotCodes.Length; i++ )
		{
			if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( objectCode , slotCodes[i] ) )
				SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode , slotCodes[i] ) );
		}
	}

	/// <summary>
	/// Prepares a monster loaded with the stage and caches its rows. It then follows its summon
	/// slots recursively, so summoned monsters are loaded too.
	/// </summary>
	void PrepareStaticMonsterAssetInfo( int objectCode )
	{
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareStaticMonsterAssets( objectCode );
		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( objectCode );

		// Stays 0 when the monster has no variant code for the current mode. Row 0 is then cached,
		// and the summon lookup below runs against row 0.
		int dataCode = 0;

		if( SingletonGameObjectBase<StageManager>.Instance._IsHardMode == true )
		{
			if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( objectCode , "hard_data_code" ) )
				dataCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode, "hard_data_code" );
		}
		else
		{
			if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( objectCode , "easy_data_code" ) )
				dataCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode , "easy_data_code" );
		}

		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( dataCode );

		//소환 몬스터가 있으면 등록한다
		if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( dataCode , "summon_code1" ) )
		{
			StringBuilder summonCodeKey = new StringBuilder();
			int summonSlotCount = 1;
			int summonObjectCode = 0;

			// The key is reused. Truncating to the prefix length and appending the next number
			// turns "summon_code1" into "summon_code2" without building a new string.
			summonCodeKey.Length = 0;
			summonCodeKey.Append( "summon_code" );
			summonCodeKey.Append( summonSlotCount );

			// Stops at the first missing slot. With summon_code1 = A, summon_code2 = B and no
			// summon_code3, A and B are prepared and the loop ends, so a gap in the numbering
			// hides later slots.
			while( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( dataCode , summonCodeKey.ToString() ) )
			{
				summonObjectCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( dataCode , summonCodeKey.ToString() );

				// Codes of zero or below are skipped. So are codes already in _useObjectCodeList,
				// because the Awake loop prepares those itself.
				if( summonObjectCode > 0 && !_useObjectCodeList.Contains( summonObjectCode ) )
					PrepareStaticMonsterAssetInfo( summonObjectCode );

				summonSlotCount += 1;
				summonCodeKey.Length = "summon_code".Length;
				summonCodeKey.Append( summonSlotCount );
			}
		}

		//몬스터 스킬 테이블 셋팅
		string[] slotCodes = { "monster_skill0_code" , "monster_skill1_code" , "monster_skill2_code" , 
			"monster_skill3_code" , "monster_skill4_code" , "monster_skill5_code" , 
			"monster_skill6_code" , "monster_skill7_code" };

		// Skill rows come from objectCode, not from the variant row.
		for( int i = 0; i < slotCodes.Length; i++ )
		{
			if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( objectCode , slotCodes[i] ) )
				SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode , slotCodes[i] ) );
		}
	}

	/// <summary>
	/// Runs Init only while the stage is not yet in Play, so a second load signal after set-up does
	/// nothing.
	/// </summary>
	public void LoadComplete()
	{
		if( _StageState != Constants.StageState.Play )
			Init();
	}

	/// <summary>
	/// The order matters. Zones are set up and zone 0 woken before map objects. Qualifications are
	/// hooked before spawn groups. SetLastLayer reads zone-gate triggers. The state becomes Play
	/// only at the end, so StartSpawnGroupWakeUpQualification still passes its guard.
	/// </summary>
	protected void Init()
	{
		SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommander( this );

		// In test mode the stage also loads the data tables, sound and field sub-managers itself.
		if( _isTestMode )
		{
			SingletonGameObjectBase<OBTARIX.DataTable>.Instance.LoadDataTables( null );

			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Init();
			SingletonGameObjectBase<FieldPlayManager>.Instance.CreateSubManager();
		}

		InitZoneControllers();
		InitMapObjectControllers();
		InitCompleteQualification();
		InitFailQualification();

		InitSpawnGroup();	//필드 몬스터(엘리트 포함) 초기화

		InitEscortNpcDirection();

		SetLastLayer();

		StartSpawnGroupWakeUpQualification();

		_StageState = Constants.StageState.Play;
	}

	/// <summary>
	/// Recursively scales every descendant's local position by 0.01. A child with a box collider of
	/// exactly one unit has its transform scale shrunk; any other box collider has its size shrunk
	/// instead. For example, a child at (200,0,100) moves to (2,0,1).
	/// </summary>
	void Resizing( Transform trans )
	{
		if( trans == null )
			return;
		
		bool isActive = trans.gameObject.activeInHierarchy;

		// An inactive object is switched on for the walk and restored at the end.
		if( isActive == false )
			trans.gameObject.SetActive( true );



		for( int i = 0; i < trans.childCount; i++ )
		{
			if( trans.GetChild( i ) != null )
			{
				trans.GetChild( i ).localPosition = trans.GetChild( i ).localPosition * 0.01f;

				BoxCollider boxCollider = trans.GetChild( i ).GetComponent<BoxCollider>();
				if( boxCollider != null )
				{
					if( boxCollider.size == Vector3.one )
						trans.GetChild(i).localScale = trans.GetChild( i ).localScale * 0.01f;
					else
						boxCollider.size = boxCollider.size * 0.01f;
				}

				Resizing( trans.GetChild( i ) );
			}
		}


		if( isActive != trans.gameObject.activeInHierarchy )
			trans.gameObject.SetActive( isActive );

	}

	/// <summary>
	/// Passes the path-to-key conversion on to every active MapObjectController under this stage
	/// (GetComponentsInChildren leaves inactive ones out).
	/// </summary>
	public void ChangeMapObjectPathKeyList()
	{
		MapObjectController[] mapObjectControllerList = gameObject.GetComponentsInChildren<MapObjectController>();
		for( int i = 0; i < mapObjectControllerList.Length; i++ )
		{
			if( mapObjectControllerList[i] == null )
				continue;

			mapObjectControllerList[i].ChangeMapObjectPathListByResourceKey();
		}
	}

	/// <summary>
	/// The reverse conversion, from keys to resource paths, for the same set of controllers.
	/// </summary>
	public void ChangeMapObjcectPathList()
	{
		MapObjectController[] mapObjectControllerList = gameObject.GetComponentsInChildren<MapObjectController>();
		for( int i = 0; i < mapObjectControllerList.Length; i++ )
		{
			if( mapObjectControllerList[i] == null )
				continue;

			mapObjectControllerList[i].ChangeMapObjectPathKeyListByResourcePath();
		}
	}

	/// <summary>
	/// Runs each child map object's own path check.
	/// </summary>
	public void CheckMapObjectPathList()
	{
		MapObjectController[] mapObjectControllerList = gameObject.GetComponentsInChildren<MapObjectController>();
		for( int i = 0; i < mapObjectControllerList.Length; i++ )
		{
			if( mapObjectControllerList[i] == null )
				continue;

			mapObjectControllerList[i].CheckMapObjectPathList();
		}
	}



	/// <summary>
	/// Gives each zone gate the nav layers of the nearest CustomNavMeshLayer in the scene. Distance
	/// is measured to that layer's first child, so every layer object needs at least one child.
	/// </summary>
	void BakeCustomLayers()
	{
		List<CustomNavMeshLayer> customNavMeshLayerList = new List<CustomNavMeshLayer>();

		UnityEngine.Object[] customNavMeshLayerObjects = FindObjectsOfType( typeof( CustomNavMeshLayer ) );

		if( customNavMeshLayerObjects == null )
			return;

		for( int i = 0; i < customNavMeshLayerObjects.Length; i++ )
		{
			CustomNavMeshLayer customNavMeshLayer = customNavMeshLayerObjects[i] as CustomNavMeshLayer;

			if( customNavMeshLayer != null )
				customNavMeshLayerList.Add( customNavMeshLayer );
		}

		UnityEngine.Object[] zoneControllerObjects = FindObjectsOfType( typeof( ZoneController ) );

		if( zoneControllerObjects == null )
			return;

		for( int i = 0; i < zoneControllerObjects.Length; i++ )
		{
			ZoneController zoneController = zoneControllerObjects[i] as ZoneController;

			if( zoneController != null )
			{
				ZoneBlockGateSpawnGroupController[] zoneBlockGateSpawnGroupControllerArray 
					= zoneController.GetComponentsInChildren<ZoneBlockGateSpawnGroupController>( true );

				if( zoneBlockGateSpawnGroupControllerArray == null )
					continue;

				//게이트
				for( int j = 0; j < zoneBlockGateSpawnGroupControllerArray.Length; j++ )
				{
					ZoneBlockTrigger zoneBlockTrigger 
						= zoneBlockGateSpawnGroupControllerArray[j].GetComponentInChildren<ZoneBlockTrigger>();

					if( zoneBlockTrigger == null )
						continue;


					//가장 가까운 CustomNavMeshLayer 구하기
					CustomNavMeshLayer minCustomNavMeshLayer = null;

					// Finds the minimum by squared distance, which gives the same order as true
					// distance without a square root.
					for( int k = 0, max = customNavMeshLayerList.Count; k < max; k++ )
					{
						if( minCustomNavMeshLayer == null )
							minCustomNavMeshLayer = customNavMeshLayerList[k];
						else
						{
							float dist1 = ( zoneBlockTrigger.gameObject.transform.position 
							               - minCustomNavMeshLayer.transform.GetChild(0).position ).sqrMagnitude;
							float dist2 = ( zoneBlockTrigger.gameObject.transform.position
							               - customNavMeshLayerList[k].transform.GetChild(0).position ).sqrMagnitude;

							if( dist2 < dist1 )
								minCustomNavMeshLayer = customNavMeshLayerList[k];
						}
					}


					// With no custom layers in the scene there is nothing to assign, so the rest
					// of this zone's gates are skipped.
					if( minCustomNavMeshLayer == null )
						break;


					// Layers are stacked from the nearest one. For a nearest layer of 5, the
					// trigger's off layers become 5 and 6. The zone-complete on layers become 6
					// and 7.
					zoneBlockTrigger._OffLayerNear = minCustomNavMeshLayer._Layer;
					zoneBlockTrigger._OffLayerFar = (Constants.NavMeshLayers)( (int)minCustomNavMeshLayer._Layer + 1 );


					Qualification_ZoneComplete qualificationZoneComplete = 
						zoneBlockGateSpawnGroupControllerArray[j].GetComponentInChildren<Qualification_ZoneComplete>();

					if( qualificationZoneComplete == null )
						continue;

					qualificationZoneComplete._OnLayerNear = (Constants.NavMeshLayers)( (int)minCustomNavMeshLayer._Layer + 1 );
					qualificationZoneComplete._OnLayerNearFar = (Constants.NavMeshLayers)( (int)minCustomNavMeshLayer._Layer + 2 );
				}
			}

		}
	}

	/// <summary>
	/// Parses the stage's "zone_exp" field as comma-separated integers and appends them to
	/// _ZoneExpList. For example, "10,20,30" adds 10, 20 and 30. A token that is not a number makes
	/// Convert.ToInt32 throw.
	/// </summary>
	void InitZoneExps()
	{
		if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode( SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode ) )
		{
			string zoneExp = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode , "zone_exp" );

			if( zoneExp != null && zoneExp != string.Empty )
			{
				string[] temp = zoneExp.Split( new char[] {','} );

				if( temp.Length > 0 )
				{
					for( int i = 0; i < temp.Length; i++ )
					{
						_ZoneExpList.Add( Convert.ToInt32( temp[i] ) );
					}
				}
			}
		}
	}

	/// <summary>
	/// Gives every zone its owner and its list index, then wakes zone 0 only. Later zones wake
	/// through SetNextZone.
	/// </summary>
	void InitZoneControllers()
	{
		for( int i = 0, max = _ZoneControllers.Count; i < max; i++ )
		{
			_ZoneControllers[i].Init( this, i );
		}

		ZoneWakeUp( 0 );
	}

	void InitMapObjectControllers()
	{
		_MapObjectControllerList = this.transform.GetComponentsInChildren<MapObjectController>();

		for( int i = 0; i < _MapObjectControllerList.Length; i++ )
		{
			_MapObjectControllerList[i].Init( this );

			// Map objects marked Already wake at once; the others wait for their zone or for
			// ForceMapObjectLoad.
			if( _MapObjectControllerList[i]._LoadingTimeType == MapObject.LoadingTimeType.Already )
				_MapObjectControllerList[i].WakeUp();
		}
	}

	/// <summary>
	/// A StageCompleteQualification child without a controller sends the complete event right away.
	/// With no such child at all, nothing is hooked here.
	/// </summary>
	void InitCompleteQualification()
	{
		Transform stageCompleteQualificationTrans = transform.FindChild( "StageCompleteQualification" );

		if( stageCompleteQualificationTrans != null )
		{
			QualificationController stageCompleteQualification = stageCompleteQualificationTrans.GetComponent<QualificationController>();
			if( stageCompleteQualification != null )
			{
				stageCompleteQualification.Init( SendStageCompleteEvent );
				// Takes the complete controller's wait time for the clear coroutine.
				_completeWaitTime = stageCompleteQualification._completeWaitTime;
			}
			else
			{
				SendStageCompleteEvent();
			}
		}
	}

	void InitFailQualification()
	{
		Transform StageFailQualificationTrans = transform.FindChild( "StageFailQualification" );

		if( StageFailQualificationTrans != null )
		{
			QualificationController StageFailQualification = StageFailQualificationTrans.GetComponent<QualificationController>();
			if( StageFailQualification != null )
			{
				StageFailQualification.Init( SendStageFailEvent );
				// This also writes _completeWaitTime. It runs after the complete setup, so when
				// both controllers exist, the fail controller's value is the one kept.
				_completeWaitTime = StageFailQualification._completeWaitTime;
			}
		}
	}

	void InitEscortNpcDirection()
	{
		Direction_NpcActionBase[] escortNpcArray = transform.GetComponentsInChildren<Direction_NpcActionBase>();

		for( int i = 0; i < escortNpcArray.Length; i++ )
			escortNpcArray[i].Init();
	}

	/// <summary>
	/// Removes one qualification object so that the opposite result can no longer fire. Any type
	/// other than 0 or 1 does nothing.
	/// </summary>
	void ClearQualification( int type )	//type 0은 COMPLETE , 1은 FAIL
	{
		string targetName = string.Empty;

		if( type == 0 )
			targetName = "StageCompleteQualification";
		else if( type == 1 )
			targetName = "StageFailQualification";
		else
			return;

		Transform StageQualificationTrans = transform.FindChild( targetName );

		if( StageQualificationTrans != null )
		{
			QualificationController stageQualification = StageQualificationTrans.GetComponent<QualificationController>();
			if( stageQualification != null )
			{
				stageQualification.QualificationDestroy();
			}
		}
	}

	/// <summary>
	/// Only spawn groups under the "SpawnObject_Stage" child are handled. Without that child,
	/// _SpawnObjectGroupList stays null, and the later loops over it return early.
	/// </summary>
	void InitSpawnGroup()
	{
		_StageSpawnGroup = transform.FindChild( "SpawnObject_Stage" );

		if( _StageSpawnGroup == null )
			return;

		_SpawnObjectGroupList = _StageSpawnGroup.gameObject.GetComponentsInChildren<SpawnGroupController>();

		if( _SpawnObjectGroupList == null )
			return;

		for( int i = 0; i < _SpawnObjectGroupList.Length; i++ )
		{
			_SpawnObjectGroupList[i].Init( null );
		}
	}

	void StartSpawnGroupWakeUpQualification()
	{
		// Init calls this before setting Play, so wake-up conditions start once. A call after
		// set-up returns without doing anything.
		if( _StageState == Constants.StageState.Play )
			return;

		if( _SpawnObjectGroupList == null )
			return;

		for( int i = 0; i < _SpawnObjectGroupList.Length; i++ )
		{
			_SpawnObjectGroupList[i].InitWakeUpQualification();
		}
	}
	#endregion

	/// <summary>
	/// Keeps the largest near or far off-layer within 3..17 across all gate triggers, inactive ones
	/// included. For example, triggers with (5,6) and (9,10) give 10. With no value in range, the
	/// result is -1 cast to the enum.
	/// </summary>
	void SetLastLayer()
	{
		int lastValue = -1;

		ZoneBlockTrigger[] zoneBlockTriggerArray = base.GetComponentsInChildren<ZoneBlockTrigger>( true );
		for( int i = 0; i < zoneBlockTriggerArray.Length; i++ )
		{
			int currentValueNear = (int)zoneBlockTriggerArray[i]._OffLayerNear;

			if( currentValueNear >= 3 && currentValueNear <= 17 )
				if( currentValueNear > lastValue )
					lastValue = currentValueNear;

			int currentValueFar = (int)zoneBlockTriggerArray[i]._OffLayerFar;

			if( currentValueFar >= 3 && currentValueFar <= 17 )
				if( currentValueFar > lastValue )
					lastValue = currentValueFar;
		}

		_lastLayer = (Constants.NavMeshLayers)lastValue;
	}

	/// <summary>
	/// The quest system is told about the clear even when the stage is already Complete. Only the
	/// command queue is skipped in that case.
	/// </summary>
	void SendStageCompleteEvent()
	{
		if( SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent( CommonEventType.StageCommand ) )
		{
			StageCommandBase msg = new StageCommandBase( StageCommandType.StageComplete );
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage( this, msg );
		}

		if( _StageState == Constants.StageState.Complete )
			return;

		// Does not clear directly. It queues a StageComplete command for this _UID, which
		// OnMessage turns into StageComplete.
		SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine( _UID, StageCommandType.StageComplete );
	}

	void SendStageFailEvent()
	{
		// A repeat fail signal after the stage has failed is dropped.
		if( _StageState == Constants.StageState.Fail )
			return;

		SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine( _UID , StageCommandType.StageFail );
	}


	/// <summary>
	/// The state is not changed here. The coroutine changes it after a frame, which leaves room for
	/// a fail in the same frame to win.
	/// </summary>
	protected void StageComplete()
	{
		// Unity's overloaded equality makes this true for a destroyed component, so a command that
		// arrives after teardown is ignored.
		if( this == null )
			return;

		// A stage that has already failed does not start the clear sequence.
		if( _StageState == Constants.StageState.Fail )
			return;

		// Every living player is reset and made immune before the clear sequence, so nothing can
		// hurt them during the slow-motion and UI phase.
		Dictionary<int, Player>.Enumerator playerEnum = SingletonGameObjectBase<ObjectManager>.Instance._PlayerList.GetEnumerator();
		while( playerEnum.MoveNext() )
		{
			if( playerEnum.Current.Value != null )
			{
				playerEnum.Current.Value.Arrange();
				playerEnum.Current.Value.SetDamageImmunity( true );
			}
		}

		SingletonGameObjectBase<FieldPlayManager>.Instance.ChangeStagePlayState( eFieldPlayState.eCOMPLETE );

		// Removes the fail condition so the cleared stage cannot also fail.
		ClearQualification( 1 ); //스테이지 실패 조건 삭제.

		StartCoroutine( StageCompleteProccess() );
	}

	/// <summary>
	/// Unlike the clear path, fail sets the state at once. That is what makes a later clear
	/// coroutine stop at its first check.
	/// </summary>
	protected void StageFail()
	{
		if( this == null )
			return;

		if( _StageState == Constants.StageState.Fail )
			return;

		_StageState = Constants.StageState.Fail;

		StageEventActionExecute( Constants.StageEventState.StageFail );

		// Removes the complete condition so the failed stage cannot also clear.
		ClearQualification( 0 ); //스테이지 성공 조건 삭제.
		SingletonGameObjectBase<StageMissionManager>.Instance.ClearUpdater();
		SingletonGameObjectBase<FieldPlayManager>.Instance.ChangeStagePlayState( eFieldPlayState.eFAIL );

		SingletonGameObjectBase<StageManager>.Instance.ShowStageFailPopup();
	}

	/// <summary>
	/// Zones get the stage event first. Then every spawned object that has finished spawning and is
	/// neither destroyed nor dead receives it.
	/// </summary>
	public void StageEventActionExecute( Constants.StageEventState type )
	{
		ZoneStageEventActionExecute();

		if( _SpawnObjectGroupList == null )
			return;

		ObjectBase target = null;
		
		for( int i = 0; i < _SpawnObjectGroupList.Length; i++ )
		{
			for( int j = 0; j < _SpawnObjectGroupList[i]._SpawnObjectList.Length; j++ )
			{
				if( _SpawnObjectGroupList[i]._SpawnObjectList[j]._IsSpawnComplete )
				{
					target = _SpawnObjectGroupList[i]._SpawnObjectList[j]._ObjectRoot;

					if( target != null )
					{
						if( target._StateMachine._CurrentKey != Constants.ObjectState.StageObjectDestroy 
						    && target._StateMachine._CurrentKey != Constants.ObjectState.ActorDie )
						{
							target.StageEventAction( type );
						}
					}
				}
			}
		}
	}

	protected IEnumerator StageCompleteProccess()
	{
		yield return new WaitForEndOfFrame();

		// The state is checked only after the end-of-frame yield, so a fail that arrives in the
		// same frame stops the clear here; a second StageComplete call also exits here and the
		// clear sequence runs once.
		if( _StageState == Constants.StageState.Complete || _StageState == Constants.StageState.Fail )
			yield break;

		_StageState = Constants.StageState.Complete;

		StageEventActionExecute( Constants.StageEventState.StageClear );

		// The stage code is read before the UI and state are torn down. It is then used for the
		// achievement update, the village redirect and the result.
		int stageCode = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._stageCode;

		bool isPartyPlay = SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay;

		// Any remote start type counts the clear as party play for achievements, even when
		// StageManager reports solo play.
		if( SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartRemoteType != Constants.StagePlayingInfo.StartRemoteType.None )
			isPartyPlay = true;

		SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfoStageClear( stageCode , isPartyPlay );

		SingletonGameObjectBase<ObjectManager>.Instance._ObjSpawnController.ClearSpawnWaitLine();

		SingletonGameObjectBase<BlessManager>.Instance.DelStageBless();

		// Stage-bound actors are killed before the hero check, so the hero is the only death
		// handled by revive below.
		ClearAllActor();

		Actor heroActor = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
		// A hero who is dead at clear time is revived through its die state, and an open revive
		// popup is closed first.
		if( heroActor._StateMachine._CurrentKey.CompareTo( Constants.ObjectState.ActorDie ) == 0 )
		{
			UserPlayerDieState dieState = heroActor._StateMachine._CurrentState as UserPlayerDieState;
			if( dieState != null )
			{

				if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIRevivePopup.GetDefaultName() ) )
				{
					SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIRevivePopup.GetDefaultName() ).Close();
				}
				dieState.EnterRevive();
			}
		}

		GameInfo.Instance._autoPlayType = AutoPlayType.None;

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UIBtnPause.GetDefaultName() );
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UIBtnAutoBattle.GetDefaultName() );
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UIBtnFieldMission.GetDefaultName() );
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UIClearTime.GetDefaultName() );

		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIRevivePopup.GetDefaultName() ) )
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UIRevivePopup.GetDefaultName() );

		SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.StageClear();
		// Input is cut here and stays off for the rest of the clear sequence.
		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput( AllowInputType.None );


		//시간 천천히
		Time.timeScale = 0.2f;
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.SetPitch( 0.75f );
		// WaitForSeconds uses scaled time, so at a time scale of 0.2 this 0.3 s wait takes about
		// 1.5 real seconds before normal speed returns.
		yield return new WaitForSeconds( 0.3f );
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.SetPitch( 1 );
		Time.timeScale = 1;

		yield return new WaitForSeconds( 1 );

		float currentWaitTime = 0;

		// Waits _completeWaitTime more seconds, adding up deltaTime frame by frame. With a value
		// of 2, about 2 s pass. A negative value never meets the break condition, so the coroutine
		// stays here.
		while( true )
		{
			if( _completeWaitTime >= 0 && currentWaitTime >= _completeWaitTime )
				break;

			currentWaitTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();

		SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud( false );
		UIContainerBase stageAchieveUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIStageAchieve.GetDefaultName() );
		if( stageAchieveUI )
		{
			stageAchieveUI.IsVisible = true;
			stageAchieveUI.Refresh();
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UIPlayerStateBar.GetDefaultName() );
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UISkillBar.GetDefaultName() );
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UIPotionSlot.GetDefaultName() );
		SingletonGameObjectBase<ChatManager>.Instance.DestroyUI();

		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIOtherPlayerCharactersInfo.GetDefaultName() ) )
		{
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIOtherPlayerCharactersInfo.GetDefaultName() ).Close();
		}

		// Stored so that the village scene can redirect to this stage afterward.
		MyVillageScene._RedirectStageCode = stageCode;

		// 계산
		CalculateStageGold();
		CalculateStageExp();

		SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetClearTime();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UIStageAchieve.GetDefaultName() );

		// The callback runs when the clear UI calls it. It opens the result UI, stops mission
		// updates, sets the win camera and music, and sets the fake party hero's win pose.
		UIStageClear.Create( () =>
		                    {
			UIStageClearResult.Create( 2.3f );

			SingletonGameObjectBase<StageMissionManager>.Instance.ClearUpdater();

			SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode( Constants.CameraModeState.WinPose );

			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM( 454112 , 4.0f );

			if( SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty )
			{
				SingletonGameObjectBase<FieldPlayManager>.Instance._FakePartyHero._ActorRoot.ChangeState( Constants.ObjectState.ActorWinpose );
			}
		} );
		
		yield return new WaitForSeconds(2f);

		// STAGE CLEAR UI 닫고, Player HP Bar Refresh
		if( SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null )
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.RefreshHpBar();

	}

	/// <summary>
	/// Only actors marked DestroyWhenStageEnd are affected. Inactive ones are removed from the
	/// manager and destroyed, and active ones are set to 0 HP and put in the die state unless they
	/// are already dying.
	/// </summary>
	protected void ClearAllActor()
	{
		//필드에 있는 모든 Actor를 Die 상태로 전환 시킨다.
		List<Actor> fieldActorList = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();

		// Walking from the end keeps the remaining indices valid if the list shrinks while entries
		// are removed.
		for( int i = fieldActorList.Count - 1; i >= 0; i-- )
		{

			if( GameUtil.IsMarked( (int)fieldActorList[i]._ExistType , (int)Constants.ExistType.DestroyWhenStageEnd ) )
			{
				if( !fieldActorList[i].gameObject.activeInHierarchy )
				{
					SingletonGameObjectBase<ObjectManager>.Instance.RemoveObject( fieldActorList[i]._UniqueCode );
					SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject( fieldActorList[i].gameObject , 0f );
				}
				else
				{
					fieldActorList[i].SetHp( 0 );
					if( fieldActorList[i]._CurrentStateKey != Constants.ObjectState.ActorDie )
						fieldActorList[i].ChangeState( Constants.ObjectState.ActorDie );
				}

			}
		}
	}

	/// <summary>
	/// Destroys every spawned object in the stage spawn groups that still has a root, whether or
	/// not its spawn has finished.
	/// </summary>
	public void DestroySpawnObjects()
	{
		if( _SpawnObjectGroupList == null )
			return;

		ObjectBase target = null;

		for( int i = 0; i < _SpawnObjectGroupList.Length; i++ )
		{
			for( int j = 0; j < _SpawnObjectGroupList[i]._SpawnObjectList.Length; j++ )
			{
				target = _SpawnObjectGroupList[i]._SpawnObjectList[j]._ObjectRoot;

				if( target != null )
					SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject( target._UniqueCode );
			}
		}
	}

	/// <summary>
	/// Only category-0 drops are capped. For example, with a cap of 2 and a count of 2 a category-0
	/// drop is refused, while other categories and a null monster are always allowed.
	/// </summary>
	public bool IsEquipDropAble( MonsterRootBase mon )
	{
		bool isDropAble = true;

		if( mon != null && mon._DropCategory == 0 )
		{
			if( _curEquipDropCount >= _maxEquipDropCount )
				isDropAble = false;
		}
		return isDropAble;
	}

	/// <summary>
	/// Counts only category-0 drops, which matches the check in IsEquipDropAble.
	/// </summary>
	public void AddDropCount( MonsterRootBase mon )
	{
		if( mon != null && mon._DropCategory == 0 )
			_curEquipDropCount++;
	}

	public void SetStageMonsterData( int stageCode ) //스테이지의 몬스터 다이나믹 데이터를 적용하자
	{
		//다이나믹 데이터는 한번만 초기화 처리해주면 된다.. monster_value-파워업 스테이지의 첫번째 값 idx를 얻은 후 목록을 사용하자.
		int monsterValueIndex = 800110000;

		_MonHpIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( monsterValueIndex + 1 , "value" );
		_MonAtkIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( monsterValueIndex + 2 , "value" );
		_MonAtkMinMaxCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( monsterValueIndex + 3 , "value" );
		_MonDefIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( monsterValueIndex + 4 , "value" );
		_MonDropXpIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( monsterValueIndex + 5 , "value" );
		_MonDropXpCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( monsterValueIndex + 6 , "value" );
		_MonDropXpMinMaxCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( monsterValueIndex + 7 , "value" );

		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( 800100101 );
		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( 800100102 );
		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( 800100103 );

		//파워업 펫 밸류값 갱신
		List<PetInfo> petsList = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets();

		if( petsList != null )
		{
			for( int i = 0; i < petsList.Count; i++ )
			{
				PetInfo petInfo = petsList[i];
				if( petInfo == null )
					continue;

				SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( petInfo._petCode );

				if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( petInfo._petCode , "active_skill_code" ) )
					SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( petInfo._petCode , "active_skill_code" ) );
			}
		}

		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( 800100001 );	//몬스터몹 보너스

		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( 800193001 );	//monster_dropexp_value 경험치 정예몬스터 보너스.
		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( 800193002 );	//monster_dropexp_value 경험치 정예몬스터 보너스.

		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( 800192001 );	//monster_dropexp_value 골드 큰몬스터 보너스.
		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( 800192008 );	//monster_dropexp_value 골드 정예몬스터 보너스.
		
		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( 800402001 );   //monster_spawn_ignore_correct NPC가 죽었을시 소환을 생략하기 위해 캐시 추가.
	}

	/// <summary>
	/// Lets outside code set the state directly, which bypasses the guards in StageComplete and
	/// StageFail.
	/// </summary>
	public void SetStageState( Constants.StageState state )
	{
		_StageState = state;
	}

	/// <summary>
	/// Wakes the zone after the completed one. With 4 zones, completing zone 2 wakes zone 3, while
	/// completing zone 3 changes nothing and _CurZoneIndex stays at 3.
	/// </summary>
	public void SetNextZone( int completeZoneIndex)
	{
		if( completeZoneIndex + 1 < _ZoneControllers.Count )
		{
			_CurZoneIndex = completeZoneIndex + 1;

			ZoneWakeUp( _CurZoneIndex );
		}
	}

	/// <summary>
	/// Indexes past the end are ignored.
	/// </summary>
	void ZoneWakeUp( int wakeUpZoneIndex )
	{
		if( wakeUpZoneIndex < _ZoneControllers.Count )
			_ZoneControllers[wakeUpZoneIndex].WakeUpEvent();
	}

	void ZoneStageEventActionExecute()
	{
		for( int i = 0; i < _ZoneControllers.Count; i++ )
		{
			_ZoneControllers[i].StageEventActionExecute();
		}
	}

	/// <summary>
	/// Wakes the map objects of the zone prevIdx steps behind the current one. With current zone 3
	/// and prevIdx 1, zone 2's map objects wake. A negative result returns without effect.
	/// </summary>
	public void CheckPreviousZone( int prevIdx )
	{
		if( ( _CurZoneIndex - prevIdx ) < 0 || _ZoneControllers[_CurZoneIndex - prevIdx] == null )
			return;

		MapObjectController[] mapObjCtlrList = _ZoneControllers[_CurZoneIndex - prevIdx]._MapObjectControllers;

		for( int i = 0; i < mapObjCtlrList.Length; i++ )
		{
			if( mapObjCtlrList[i] != null )
				mapObjCtlrList[i].WakeUp();
		}
	}

	#region IStageCommander METHOD
	public int GetUID()
	{
		return _UID;
	}
	#endregion

	#region IEventProcessor METHOD
	/// <summary>
	/// Acts only on StageCommand events addressed to this _UID and always returns false.
	/// </summary>
	public bool OnMessage( object sender, BaseEvent evt )
	{
		CommonEventType type = evt._commonEventType;
		switch( type )
		{
		case CommonEventType.StageCommand:
			{
				StageCommandEvent msg = evt as StageCommandEvent;

				if( msg != null )
				{
					if( msg._ToUID == _UID )
					{
						switch( msg._StageCommandType )
						{
						case StageCommandType.StageComplete:
							StageComplete();
							break;

						case StageCommandType.StageFail:
							StageFail();
							break;
						}
					}
				}
			}
			break;
		}
		return false;
	}
	#endregion

	#region OTHER
	/// <summary>
	/// Seconds the clear coroutine waits after the slow-motion step. It is set from the
	/// qualification controllers during Init, or by SetCompleteWaitTime.
	/// </summary>
	float _completeWaitTime = 0;

	public void SetCompleteWaitTime( float time )
	{
		_completeWaitTime = time;
	}

	/// <summary>
	/// Destroys the objects of every completed zone except exceptZone. Zones that are not complete
	/// are left alone.
	/// </summary>
	public void DestroyCompleteZoneObjects( ZoneController exceptZone = null )
	{
		for(int i = 0, max = _ZoneControllers.Count; i < max; i++ )
		{
			if( exceptZone != null && _ZoneControllers[i] == exceptZone )
				continue;

			if( _ZoneControllers[i].IsComplete() )
			{
				_ZoneControllers[i].DestroyObjects();
			}
		}
	}

	/// <summary>
	/// Loads enabled map objects that are not loaded yet, whatever their loading time type. It
	/// reads the array built in InitMapObjectControllers, so it must run after Init.
	/// </summary>
	public void ForceMapObjectLoad()
	{
		for( int i = 0; i < _MapObjectControllerList.Length; i++)
		{

			if( _MapObjectControllerList[i] != null && 
				_MapObjectControllerList[i].enabled == true &&
				_MapObjectControllerList[i]._isLoadComplete == false )
				_MapObjectControllerList[i].ForceLoad();
		}
	}
	#endregion

	/// <summary>
	/// Turns a percent into a fraction, for example 25 into 0.25.
	/// </summary>
	float ConvertPercent( float v )
	{
		return v * 0.01f;
	}

	#region 보상

	protected void CalculateStageExp()
	{
		// The clear exp goes into the paragon track when the stage was played as paragon, and into
		// the normal level track otherwise.
		int totalExp = SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo.GetClearExp();

		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( totalExp , ( SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon ) ? LevelType.Paragon : LevelType.Normal , true );
	}

	protected void CalculateStageGold()
	{
		// Total gold is the clear gold plus the sum from the reward treasure boxes, added to the
		// stage's running total.
		int gold = SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo._ClearGold + SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo.GetTotalRewardTreasureBox();
		SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.AddTotalGold( gold );
	}

	#endregion
}
