/*
 * Drives a zoomable world map screen. The map is built from nine area containers and shows a stage
 * info panel for the selected stage, plus an area achievement bar with three reward boxes and a
 * reward popup. SetChild resolves every child widget by node name and wires tap handlers. Setup
 * then anchors the containers, creates the title bar, fills fixed labels and opens the screen.
 * Zoom, ZoomOut, MoveArea and MoveWorldMap tween _worldmapContainer scale and _mapContainer
 * position, and their completions call UpdateZoomState or SelectArea. Selection then flows through
 * SelectStage and SetAreaAchieves, which share _curAreaIndex, _isZoom, _isHardMode and the
 * selected codes; hard-mode stage codes carry a +1000000 offset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using OBTARIX;
using StageMission;

public class UIWorldmap : UIContainerBase
{
	/// <summary>
	/// Written only by SetMode. When true, SelectStage adds 1000000 to the stage code, and the
	/// entry handlers apply the hard-mode level limit.
	/// </summary>
	public bool _isHardMode { get; protected set; }
	/// <summary>
	/// True from the start of MoveArea until its tween completes in MovingZoomState. While it is
	/// true, SelectArea skips picking the area's default stage.
	/// </summary>
	public bool _isMoving { get; protected set; }

	/// <summary>
	/// Full stage code, including the hard-mode offset, that the info panel, ticket text and
	/// achievements read. 0 means nothing is selected, and RefreshStageInfo does nothing unless it
	/// is positive.
	/// </summary>
	int _curSelectStage = 0;
	/// <summary>
	/// Index into _areaContainers while zoomed, -1 while zoomed out. Starting at -1 lets the first
	/// Zoom call pass its "already here" check for any index.
	/// </summary>
	int _curAreaIndex = -1;
	/// <summary>
	/// Which of the three _movePoints the zoomed-out map is panned to. MoveWorldMap keeps it in
	/// 0..2.
	/// </summary>
	int _curMovePointIndex = 0;

	/// <summary>
	/// Area and stage codes used to launch a stage. SelectStage resets both to 0 when the stage is
	/// not in the data table, and both entry handlers refuse to act unless both are positive.
	/// </summary>
	int _selectedAreaCode = 0;
	int _selectedStageCode = 0;

	/// <summary>
	/// True while one area is zoomed in. SetZoomState reads it to choose the arrow rules, map
	/// offset and title.
	/// </summary>
	bool _isZoom = false;
	
	/// <summary>
	/// Set when Refresh is called while the object is inactive, so that OnEnable can replay the
	/// refresh once it is shown again.
	/// </summary>
	bool _isRefresh = false;

    /// <summary>
    /// Widgets for the three achievement reward boxes, indexed by AchieveBoxUI. Index i maps to
    /// node names ending in i+1 and to box number i+1 in the area table.
    /// </summary>
    UIButton[] _btnAchiveBoxSlot = new UIButton[(int)AchieveBoxUI.Max];
    PackedSprite[] _imgAchiveBox = new PackedSprite[(int)AchieveBoxUI.Max];
    PackedSprite[] _imgAchiveBoxPoint = new PackedSprite[(int)AchieveBoxUI.Max];
    PackedSprite[] _imgAchiveBoxBg = new PackedSprite[(int)AchieveBoxUI.Max];
    SpriteText[] _txtAchiveBoxValue = new SpriteText[(int)AchieveBoxUI.Max];

    /// <summary>
    /// Widgets for the three item slots inside the reward popup. Slot i shows the result of
    /// GetMissionRewardItem for that slot index.
    /// </summary>
    BTButton[] _imgAchieveBg = new BTButton[(int)RewardUI.Max];
    PackedSprite[] _AchieveSlotBg = new PackedSprite[(int)RewardUI.Max];
    PackedSprite[] _AchieveSlotGrade = new PackedSprite[(int)RewardUI.Max];
    SimpleSprite[] _RewardItem = new SimpleSprite[(int)RewardUI.Max];
    SpriteText[] _txtRewardItemCount = new SpriteText[(int)RewardUI.Max];

	/// <summary>
	/// Used only as an index and as the count (Max = 3) for the reward box arrays.
	/// </summary>
	enum AchieveBoxUI
	{
		Box1 = 0,
		Box2,
		Box3,
		Max
	}

	/// <summary>
	/// Used only as an index and as the count (Max = 3) for the popup slot arrays.
	/// </summary>
	enum RewardUI
	{
		Slot1 = 0,
		Slot2,
		Slot3,
		Max
	}

	#region UI COMPONENT
	/// <summary>
	/// Corner and edge containers that ArrangeUI pins to screen anchors.
	/// </summary>
	Transform _ULCtn;
	Transform _URCtn;
	Transform _LLCtn;
	Transform _LCCtn;

	Transform _stageAreaContainer;
	Transform _worldmapContainer;

	UIButton _btnAreaPrevious;
	UIButton _btnAreaNext;

    /// <summary>
    /// Shared title and property bar. Setup creates it only once, SetZoomState retitles it, and
    /// CloseProccess closes it.
    /// </summary>
    UICommonBase _uiTitle;              //_paUI01

	PackedSprite _imgModeBg;            //_paUI02
	UIButton _btnModePrevious;
	UIButton _btnModeNext;
	SpriteText _txtMode;

	UIButton _btnWorldmap;              //_paUI03
	
	UIButton _btnDefaultQuest;          //_paUI04
	PackedSprite _imgDefaultBadge;

	UIButton _btnCharacter;             //_paUI05
	PackedSprite _imgCharacterBadge;

	UIButton _btnStageInfoBg;           //_paUI06
	UIButton _btnSingle;
	SpriteText _txtSingle;
	UIButton _btnMulti;
	SpriteText _txtMulti;
	SpriteText _txtStageName;
	SpriteText _txtStageNum;
	SpriteText _txtRecommendGs;
	SpriteText _txtRecommendGsValue;
	SpriteText _txtDifficulty;
	SpriteText _txtDifficultyValue;
	SpriteText _txtStageTicket;
	SpriteText _txtStageTicketValue;
	
	SpriteText _txtNeedStamina;
	PackedSprite _imgStamina;
    /// <summary>
    /// The three stage clear reward slots, built in SetChild from the nodes _btnClearReward1 to
    /// _btnClearReward3.
    /// </summary>
    ClearRewardSlot[] _clearRewardSlots;
	
	UIStageInstant _uiInstants;
	Transform _cleanUpContainer;

    PackedSprite _imgAreaAchiveProgressBg;      //_paUI01
	Transform _leftAchiveTxtInfoCtn;
    SpriteText _txtAchiveClearTotal;            //_paUI02    
    PackedSprite _imgAreaAchiveProgressBarBg;   //_paUI03
    UIProgressBar _imgAreaAchiveProgressBar;    //_paUI04

    Transform _AreaAchiveRewardBoxCtn;

	PackedSprite _imgAreaStageAchieveBg;                //_paUI05	
    UIButton _btnAreaStageAchieveBgBlock;
    BTButton _imgAreaStageAchieveRewardPopupBg;      //_paUI06
	PackedSprite _imgAreaStageNameBg;   
	SpriteText _txtAreaAchieveTitle;       
	SpriteText _txtAreaStageName;                       //_paUI01
	UIButton _btnAreaAchieveRewardPopupClose;
	
	UIButton _btnAreaAchieveReward;                     //_paUI02    
	SpriteText _txtRewardMent;

	BTButton _imgAreaAchieveFrame;                      //_paUI03    
	SpriteText _txtAreaAchieveRewardMent1;
	SpriteText _txtAreaAchieveRewardMent2;

	Transform _mapContainer;
	SimpleSprite _imgMapBg;                             //_paUI07
	/// <summary>
	/// Three pan targets for the zoomed-out map. The map container is moved to the negated local
	/// position of one of them.
	/// </summary>
	Transform[] _movePoints;
	
	Transform _mapContainerUpperLeft;
	/// <summary>
	/// Nine area containers, built from _areaRoot1 to _areaRoot9 under _containerUpperLeft.
	/// </summary>
	AreaContainer[] _areaContainers;
	
	/// <summary>
	/// Overlay that SetZoomState shows only while zoomed.
	/// </summary>
	PackedSprite _imgAreaBlock;
	#endregion //UI COMPONENT

	#region UNITY EVENT
	/// <summary>
	/// Key under which UIControlManager registers and looks up this container, so Create can reuse
	/// an existing instance.
	/// </summary>
	public static string GetDefaultName()
	{ 
		return "UIWorldmap";
	}

	/// <summary>
	/// Turns on back-input handling, so the back key reaches OnInputBack and closes the screen.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		Close();
	}

	/// <summary>
	/// Opens the map already zoomed onto a stage's area. The area index is the area code modulo 100
	/// minus 1, so an area code ending in 03 gives index 2. SetMode runs first because the zoom
	/// state and SelectStage read _isHardMode. Zoom must come before SelectDirectStage, since that
	/// method does nothing while _curAreaIndex is -1. Zoom is called without movement, so no tween
	/// completes to call SelectArea, and SelectDirectStage does that work here instead.
	/// </summary>
	public static UIWorldmap Create(int stageCode)
	{
		UIWorldmap uiWorldmap = Create();
		if (uiWorldmap != null)
		{
			int areaIndex = Constants.StageTable.GetAreaCode(stageCode) % 100 - 1;
			bool isHardMode = Constants.StageTable.IsHardModeCode(stageCode);
			
			uiWorldmap.SetMode(isHardMode);
			uiWorldmap.Zoom(areaIndex, false);
			// SelectStage adds 1000000 back in hard mode, so it is removed here. A hard code of
			// 1000000 + N is passed as N and stored again as 1000000 + N.
			uiWorldmap.SelectDirectStage(isHardMode ? stageCode - 1000000 : stageCode);
		}
		return uiWorldmap;
	}
	
	/// <summary>
	/// Queues the stage, actor, pet and pet skill asset groups and starts the common asset load
	/// before the screen exists. An already registered instance is returned as is, without running
	/// Setup again. Only a newly created one runs Setup.
	/// </summary>
	public static UIWorldmap Create()
	{
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonStageAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadCommonAssets(null);

		UIWorldmap uiWorldmap = null;

		if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIWorldmap.GetDefaultName() ) ) 
		{
			uiWorldmap = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIWorldmap.GetDefaultName()) as UIWorldmap;
		}
		else
		{
			uiWorldmap = UIContainerBase.Create<UIWorldmap>( UIWorldmap.GetDefaultName(), 351201, false, null );
			
			if ( uiWorldmap != null ) 
			{
				uiWorldmap.Setup();
			}
		}	
		return uiWorldmap;		
	}

	protected override void _Awake()
	{
		BackStepUI();
	}

	/// <summary>
	/// Resolves every widget by node name. Each lookup is guarded by its parent's null check, so a
	/// missing parent leaves that whole branch null. This must run before Setup, because
	/// InitStageInfoPanel and ArrangeUI dereference these fields.
	/// </summary>
	protected override void SetChild()
	{
		// Reused to build numbered node names. Its Length is reset to 0 after each use so the
		// names do not run together.
		StringBuilder sb = new StringBuilder();
		
		base.SetChild();
		
		_ULCtn = transform.FindChild("_ULCtn");
        _URCtn = transform.FindChild("_URCtn");
		_LLCtn = transform.FindChild("_LLCtn");
		_LCCtn = transform.FindChild("_LCCtn");
		
		_stageAreaContainer = transform.FindChild("_stageAreaContainer");
		_worldmapContainer = transform.FindChild("_worldmapContainer");
		

		//_paBG
		_btnAreaPrevious = AddInputDelegate<UIButton>(transform, "_btnAreaPrevious", OnClickAreaPrevious);
		_btnAreaNext = AddInputDelegate<UIButton>(transform, "_btnAreaNext", OnClickAreaNext);
        _imgAreaStageAchieveBg = FindChildComponent<PackedSprite>(transform, "_imgAreaStageAchieveBg");


		if (_ULCtn != null)
		{
			//_paUI01
			_btnWorldmap = AddInputDelegate<UIButton>(_ULCtn, "_btnWorldmap", OnClickWorldmap);
			
			//_paUI02
			_imgModeBg = FindChildComponent<PackedSprite>(_ULCtn, "_imgModeBg");
			if (_imgModeBg != null)
			{
				_btnModePrevious = AddInputDelegate<UIButton>(_imgModeBg.transform, "_btnModePrevious", OnClickMode);
				_btnModeNext = AddInputDelegate<UIButton>(_imgModeBg.transform, "_btnModeNext", OnClickMode);
				_txtMode = FindChildComponent<SpriteText>(_imgModeBg.transform, "_txtMode");
			}
		}

        if (_URCtn != null)
        {
            _imgAreaAchiveProgressBg = FindChildComponent<PackedSprite>(_URCtn, "_imgAreaAchiveProgressBg");
            if (_imgAreaAchiveProgressBg != null)
            {
                _leftAchiveTxtInfoCtn = FindChildComponent<Transform>(_imgAreaAchiveProgressBg.transform, "_leftAchiveTxtInfoCtn");
                if (_leftAchiveTxtInfoCtn != null)
                {
                    _txtAchiveClearTotal = FindChildComponent<SpriteText>(_leftAchiveTxtInfoCtn, "_txtAchiveValue");
                }
                _imgAreaAchiveProgressBarBg = FindChildComponent<PackedSprite>(_imgAreaAchiveProgressBg.transform, "_imgAreaAchiveProgressBarBg");
                if (_imgAreaAchiveProgressBarBg != null)
                {
                    _imgAreaAchiveProgressBar = FindChildComponent<UIProgressBar>(_imgAreaAchiveProgressBarBg.transform, "_imgAreaAchiveProgressBar");
                }

                _AreaAchiveRewardBoxCtn = FindChildComponent<Transform>(_imgAreaAchiveProgressBg.transform, "_AreaAchiveRewardBoxCtn");
                if (_AreaAchiveRewardBoxCtn != null)
                {
                    string[] boxSlotName = { "_btnAreaAchiveRewardBoxSlot1", "_btnAreaAchiveRewardBoxSlot2", "_btnAreaAchiveRewardBoxSlot3" };
                    string[] imgAchiveBoxName = { "_imgAreaAchiveRewardBox1", "_imgAreaAchiveRewardBox2", "_imgAreaAchiveRewardBox3" };
                    string[] imgAchiveBoxPointName = { "_imgAreaAchiveRewardPoint1", "_imgAreaAchiveRewardPoint2", "_imgAreaAchiveRewardPoint3" };
                    string[] imgAchiveBoxBgName = { "_imgAreaAchiveRewardBg1", "_imgAreaAchiveRewardBg2", "_imgAreaAchiveRewardBg3" };
                    string[] txtAchiveBoxValue = { "_txtAreaAchiveRewardValue1", "_txtAreaAchiveRewardValue2", "_txtAreaAchiveRewardValue3" };

                    for (int i = 0; i < (int)AchieveBoxUI.Max; ++i)
                    {
                        // Each box gets its own command object holding i, so the one shared
                        // handler learns which box was tapped.
                        ShowRewardBtnCmd cmd = new ShowRewardBtnCmd(i, this);

                        _btnAchiveBoxSlot[i] = AddInputDelegate<UIButton>(_AreaAchiveRewardBoxCtn, boxSlotName[i], cmd.execute);
                        if (_btnAchiveBoxSlot[i] != null) 
                        {
                            _imgAchiveBox[i] = FindChildComponent<PackedSprite>(_btnAchiveBoxSlot[i].transform, imgAchiveBoxName[i]);
                            _imgAchiveBoxPoint[i] = FindChildComponent<PackedSprite>(_btnAchiveBoxSlot[i].transform, imgAchiveBoxPointName[i]);
                            _imgAchiveBoxBg[i] = FindChildComponent<PackedSprite>(_btnAchiveBoxSlot[i].transform, imgAchiveBoxBgName[i]);
                            if (_imgAchiveBoxBg[i] != null)
                            {
                                _txtAchiveBoxValue[i] = FindChildComponent<SpriteText>(_imgAchiveBoxBg[i].transform, txtAchiveBoxValue[i]);
                            }
                        }
                    }
                }
            }

        }

		if (_LLCtn != null)
		{
			//_paUI05
			_btnCharacter = AddInputDelegate<UIButton>(_LLCtn, "_btnCharacter", OnClickCharacter);
			if (_btnCharacter != null)
			{
				_imgCharacterBadge = FindChildComponent<PackedSprite>(_btnCharacter.transform, "_imgCharacterBadge");
			}
			
			//_paUI06
			_btnDefaultQuest = AddInputDelegate<UIButton>(_LLCtn, "_btnDefaultQuest", OnClickDefaultQuest);
			if (_btnDefaultQuest != null)
			{
				_imgDefaultBadge = FindChildComponent<PackedSprite>(_btnDefaultQuest.transform, "_imgDefaultBadge");
			}
			
		}
		
		if (_LCCtn != null)
		{
			//_paUI07
			_btnStageInfoBg = FindChildComponent<UIButton>(_LCCtn, "_btnStageInfoBg");
			if (_btnStageInfoBg != null)
			{
                // Three clear reward slots, named _btnClearReward1 to _btnClearReward3, each given
                // this screen and the info panel as parent.
                _clearRewardSlots = new ClearRewardSlot[3];
                for (int idx = 0; idx < _clearRewardSlots.Length; ++idx) 
                {
                        sb.Append("_btnClearReward");
						sb.Append(idx + 1);
                    _clearRewardSlots[idx] = new ClearRewardSlot(this, _btnStageInfoBg.transform, sb.ToString());
					sb.Length = 0;
                }
				
				
				_txtRecommendGs = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtRecommendGs");
				_txtRecommendGsValue = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtRecommendGsValue");
				_txtDifficulty = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtDifficulty");
				_txtDifficultyValue = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtDifficultyValue");
				_txtStageName = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtStageName");
				_txtStageNum = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtStageNum");
				_txtNeedStamina = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtNeedStamina");
				// The stamina icon is a child of the stamina text, and SetNeedStamina places it
				// relative to that text's width.
				_imgStamina = FindChildComponent<PackedSprite>(_txtNeedStamina.transform, "_imgStamina");
				
				_txtStageTicket = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtStageTicket");
				_txtStageTicketValue = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtStageTicketValue");
				
				
				_cleanUpContainer= FindChildComponent<Transform>(_btnStageInfoBg.transform, "_cleanUpContainer");
				if (_cleanUpContainer != null)
				{
					// The stage instant widget is created inside _cleanUpContainer and is only
					// built when that node exists.
					_uiInstants = UIStageInstant.Create(_cleanUpContainer, Vector2.zero, 1.0f);
				}
				
				
				_btnMulti = AddInputDelegate<UIButton>(_btnStageInfoBg.transform, "_btnMulti", OnClickMulti);	
				if (_btnMulti != null)
				{
					_txtMulti = FindChildComponent<SpriteText>(_btnMulti.transform, "_txtMulti");
				}
				_btnSingle = AddInputDelegate<UIButton>(_btnStageInfoBg.transform, "_btnSingle", OnClickSingle);
				if (_btnSingle != null)
				{
					_txtSingle = FindChildComponent<SpriteText>(_btnSingle.transform, "_txtSingle");
				}
			}
			
			
			
		}
		
		if (_worldmapContainer != null)
		{
			//_paUI08
            _imgMapBg = FindChildComponent<SimpleSprite>(_worldmapContainer, "_imgMapBg");
			
			_mapContainer = _worldmapContainer.FindChild("_mapContainer");
			
			if (_mapContainer != null)
			{
				_mapContainerUpperLeft = _mapContainer.FindChild("_containerUpperLeft");
				if (_mapContainerUpperLeft != null) 
				{
					// Nine containers are built. Each one receives its index and this screen
					// through Setup.
					_areaContainers = new AreaContainer[9];
					// 스테이지 컨테이너를 구성합니다.
					for (int i=0; i<9; ++i)
					{
						_areaContainers[i] = new AreaContainer(_mapContainerUpperLeft, "_areaRoot" + (i+1));
						_areaContainers[i].Setup(i, this);			
					}
				
					_imgAreaBlock = FindChildComponent<PackedSprite>(_mapContainerUpperLeft, "_imgAreaBlock");
				}
			}
			
			// Pan targets come from _worldmapMovePoint1 to _worldmapMovePoint3. A missing node
			// leaves a null entry.
			_movePoints = new Transform[3];
			for (int i=0; i<3; ++i)
			{
				sb.Append("_worldmapMovePoint");
				sb.Append(i + 1);

				_movePoints[i] = _worldmapContainer.FindChild(sb.ToString());
				sb.Length = 0;
			}
			
		}

        if (_imgAreaStageAchieveBg != null)
        {
            _btnAreaStageAchieveBgBlock = FindChildComponent<UIButton>(_imgAreaStageAchieveBg.transform, "_btnAreaStageAchieveBgBlock");
            _imgAreaStageAchieveRewardPopupBg = FindChildComponent<BTButton>(_imgAreaStageAchieveBg.transform, "_imgAreaStageAchieveRewardPopupBg");
            if (_imgAreaStageAchieveRewardPopupBg != null)
            {
                _txtAreaAchieveTitle = FindChildComponent<SpriteText>(_imgAreaStageAchieveRewardPopupBg.transform, "_txtAreaAchieveTitle");

				_imgAreaAchieveFrame = FindChildComponent<BTButton>(_imgAreaStageAchieveRewardPopupBg.transform, "_imgAreaAchieveFrame");
				_imgAreaStageNameBg = FindChildComponent<PackedSprite>(_imgAreaAchieveFrame.transform, "_imgAreaStageNameBg");
				_txtAreaStageName = FindChildComponent<SpriteText>(_imgAreaStageNameBg.transform, "_txtAreaStageName");
				_btnAreaAchieveRewardPopupClose = AddInputDelegate<UIButton>(_imgAreaStageAchieveRewardPopupBg.transform, "_btnAreaAchieveRewardPopupClose", OnAreaAchieveRewardPopupCloseClick);

                _btnAreaAchieveReward = FindChildComponent<UIButton>(_imgAreaStageAchieveRewardPopupBg.transform, "_btnAreaAchieveReward");
                if (_btnAreaAchieveReward != null)
                {
                    _txtRewardMent = FindChildComponent<SpriteText>(_btnAreaAchieveReward.transform, "_txtRewardMent");
                }

                if (_imgAreaAchieveFrame != null)
                {
                    _txtAreaAchieveRewardMent1 = FindChildComponent<SpriteText>(_imgAreaAchieveFrame.transform, "_txtAreaAchieveRewardMent1");
                    _txtAreaAchieveRewardMent2 = FindChildComponent<SpriteText>(_imgAreaAchieveFrame.transform, "_txtAreaAchieveRewardMent2");


                    // Node names for popup slots 1 to 3, in the same order as the RewardUI
                    // indices.
                    string[] AchieveBgName = { "_imgAchieveReward1Bg", "_imgAchieveReward2Bg", "_imgAchieveReward3Bg" };
                    string[] AchieveSlotCountTxtName = { "_txtRewardItem1Count", "_txtRewardItem2Count", "_txtRewardItem3Count" };
                    string[] AchieveSlotName = { "_iconAchieveRewardSlot1Bg", "_iconAchieveRewardSlot2Bg", "_iconAchieveRewardSlot3Bg" };
                    string[] AchieveSlotGradeName = { "_iconAchieveRewardSlot1Grade", "_iconAchieveRewardSlot2Grade", "_iconAchieveRewardSlot3Grade" };
                    string[] AchieveItemName = { "_iconAchieveRewardItem1", "_iconAchieveRewardItem2", "_iconAchieveRewardItem3" };

                    for (int i = 0; i < (int)RewardUI.Max; ++i)
                    {
                        _imgAchieveBg[i] = FindChildComponent<BTButton>(_imgAreaAchieveFrame.transform, AchieveBgName[i]);
                        if (_imgAchieveBg[i] != null)
                        {
                            _txtRewardItemCount[i] = FindChildComponent<SpriteText>(_imgAchieveBg[i].transform, AchieveSlotCountTxtName[i]);
                            _AchieveSlotBg[i] = FindChildComponent<PackedSprite>(_imgAchieveBg[i].transform, AchieveSlotName[i]);
                            if (_AchieveSlotBg[i] != null)
                            {
                                _AchieveSlotGrade[i] = FindChildComponent<PackedSprite>(_AchieveSlotBg[i].transform, AchieveSlotGradeName[i]);
                                _RewardItem[i] = FindChildComponent<SimpleSprite>(_AchieveSlotBg[i].transform, AchieveItemName[i]);
                            }
                        }
                    }

                }


            }
            // The achievement reward popup starts hidden. ShowAreaAchieveRewardPopupInfo shows it,
            // and the close, claim and move paths hide it.
            _imgAreaStageAchieveBg.gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Tears down everything tied to this screen. It closes the title bar, destroys its own
	/// container, and refreshes UIEquipEvolve if that screen is in the back-step list. It then
	/// stops the LoadCommonAssetsAsync coroutine and clears the asset lock.
	/// </summary>
	protected override void CloseProccess() 
	{
		base.CloseProccess();

		if (_uiTitle != null)
		{
			_uiTitle.Close();
		}
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistBackStepUI(UIEquipEvolve.GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIEquipEvolve.GetDefaultName());
		}

        //UIStageInstantComplete가 있을때 무조건 닫아준다.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStageInstantComplete.GetDefaultName()))
            SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIStageInstantComplete.GetDefaultName());

        // StopCoroutine with a string only stops coroutines that were started by name on this same
        // behaviour.
        StopCoroutine("LoadCommonAssetsAsync");
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.ClearLock();
	}
	#endregion

	#region UI CONTROL
	/// <summary>
	/// Must run after SetChild. The order is: anchor containers, create the title once, fill fixed
	/// labels, hide the info panel until a stage is chosen, update both badges, then open.
	/// </summary>
	public void Setup()
	{
		ArrangeUI();
		
		if (_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create( UIConstants.TitleUI.UIWorldmap, UIConstants.Property.StageInstant, UIConstants.Property.Stamina, UIConstants.Property.Gem, UIConstants.Property.None, null );
		}

		_uiTitle.SetBackground(false);
		
		InitStageInfoPanel();
		SetStageInfoEnable(false);
		
		RefreshNewQuestCount();
        RefreshNewItem();
		Open();


	}
	/// <summary>
	/// Pins each container to its screen anchor. The area arrows are dereferenced without a null
	/// check, so both nodes must exist.
	/// </summary>
	private void ArrangeUI()
	{
		SetAnchorPosition( _ULCtn, UIConstants.Anchor.Upper_Left );
		SetAnchorPosition( _URCtn, UIConstants.Anchor.Upper_Right );
		SetAnchorPosition( _LLCtn, UIConstants.Anchor.Lower_Left );
		SetAnchorPosition( _LCCtn, UIConstants.Anchor.Lower_Center );
		
		SetAnchorPosition( _worldmapContainer, UIConstants.Anchor.Middle_Center );
		SetAnchorPosition( _stageAreaContainer, UIConstants.Anchor.Middle_Center );
		
		SetAnchorPosition( _btnAreaPrevious.transform, UIConstants.Anchor.Middle_Left );
		SetAnchorPosition( _btnAreaNext.transform, UIConstants.Anchor.Middle_Right );

		
	}
	
	/// <summary>
	/// Empties the per-stage values and fills the fixed labels. SetPartyAble(0) sets the multi
	/// button to the state it has with no stage selected. Each clear reward slot is then set up
	/// once.
	/// </summary>
	private void InitStageInfoPanel()
	{
		_txtStageName.Text = string.Empty;
		_txtStageNum.Text = string.Empty;
		_txtDifficultyValue.Text = string.Empty;
		_txtRecommendGsValue.Text = string.Empty;
		
		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(920290001))
		{
			_txtStageTicket.Text = LocalizationUtil.GetMent(920290001);
		}
		else
		{
			_txtStageTicket.Text = "None Table Data";
		}
		_txtStageTicketValue.Text = string.Empty;
		
		_txtSingle.Text = LocalizationUtil.GetMent( 920202105 );
		SetPartyAble(0);
		
		_txtDifficulty.Text = LocalizationUtil.GetMent( 920202101 );
		_txtRecommendGs.Text = LocalizationUtil.GetMent( 920202102 );
		_txtStageTicket.Text = LocalizationUtil.GetMent( 920290001 );
		
        for (int idx = 0; idx < _clearRewardSlots.Length; ++idx) 
        {
            _clearRewardSlots[idx].Setup();
        }
	}
	
	/// <summary>
	/// Shows or hides the whole stage info panel. SelectStage and SetZoomState both drive it.
	/// </summary>
	private void SetStageInfoEnable(bool bEnable)
	{
		if (_btnStageInfoBg != null)
		{
			_btnStageInfoBg.gameObject.SetActive(bEnable);
		}
	}
	
	/// <summary>
	/// The stamina cost comes from EventManager for _curSelectStage. The text turns to the warning
	/// colour when the hero's ticket count is below that cost. The icon is then placed 5 units left
	/// of the text's width; a text width of 40 puts it at x = -45.
	/// </summary>
	private void SetNeedStamina()
	{
		int stamina = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedStamina(_curSelectStage);
		
		StaminaInfo myStamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;
		Color setColor = WorldMap.Util.DefaultColor;
		if ( myStamina != null)
		{
			if( myStamina._TicketCount < stamina)
			{
				setColor = WorldMap.Util.WarningColor;
			}
		}
		
		_txtNeedStamina.SetColor(setColor);
		_txtNeedStamina.Text = stamina.ToString("N0");
		
		
		_imgStamina.transform.localPosition = new Vector3(-(5f + _txtNeedStamina.TotalWidth), 0f, -10f);
	}
	
	
	/// <summary>
	/// Shows the recommended value and level for _curSelectStage, each in the warning colour when
	/// the hero falls short. A formatted value longer than 8 characters drops the font from 20 to
	/// 18. For example, "1,234,567" is 9 characters and gets 18, while "123,456" keeps 20.
	/// </summary>
	private void SetRecommendValue()
	{
		Color setColor = WorldMap.Util.DefaultColor;
		
		float fontSize = 20f;
		
		int recommandValue = Constants.StageTable.GetStageRecommandHs(_curSelectStage);
		_txtRecommendGsValue.Text = recommandValue.ToString("N0");
		
		if (_txtRecommendGsValue.Text.Length > 8)
		{
			fontSize = 18f;
		}
		
		if (recommandValue > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value)
		{
			setColor = WorldMap.Util.WarningColor;
		}
		
		
		_txtRecommendGsValue.SetCharacterSize(fontSize);
		_txtRecommendGsValue.SetColor(setColor);
		
		
		// setColor is set again on both branches, so the warning colour from the recommended value
		// check cannot leak into the level text.
		int difficulty = Constants.StageTable.GetStageRecommandCharacterLevel(_curSelectStage);
		if (difficulty > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value) //MainLevel
		{
			setColor = WorldMap.Util.WarningColor;
		}
		else
		{
			setColor = WorldMap.Util.DefaultColor;
		}
		
		
		_txtDifficultyValue.Text = difficulty.ToString();
		_txtDifficultyValue.SetColor(setColor);
	}
	
	
	
	/// <summary>
	/// The total ticket count is read from one of two table entries chosen by mode. With no clear
	/// record the text shows total/total; otherwise it shows the remaining TicketCount over the
	/// total. For example, a total of 3 with TicketCount 1 shows "1/3".
	/// </summary>
	private void SetStageTicketValue()
	{
		int ticketDataCode = (_isHardMode) ? 800406002 : 800406001;
		int totalTicketCount = Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(ticketDataCode, "value"));
		
		_txtStageTicketValue.Text = Convert.ToString(totalTicketCount) + "/" + Convert.ToString(totalTicketCount);
		
		StageInfo stageInfo = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(_curSelectStage);
		if (stageInfo != null)
		{
			_txtStageTicketValue.Text = Convert.ToString(stageInfo.TicketCount) + "/" + Convert.ToString(totalTicketCount);
		}
		
		GameUtil.AutoChangeSpriteText(_txtStageTicketValue, 24f, 90f, 15f);
	}
	
	
	/// <summary>
	/// The play count falls back to 0 when the stage has no clear record. Each slot receives its
	/// index, the stage, the replay reward code and the play count, and decides its own text.
	/// </summary>
	private void SetReplayRewardBox()
	{
		int currentPlayCount = 0;
		
		StageInfo stageInfo = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(_curSelectStage);
		if (stageInfo != null)
		{
			currentPlayCount = stageInfo.PlayCount;	
		}
		

		int itemRewardCode = Constants.StageTable.GetStageReplayRewardCode(_curSelectStage);

        for (int idx = 0; idx < _clearRewardSlots.Length; ++idx) 
        {
            _clearRewardSlots[idx].SetText(idx, _curSelectStage, itemRewardCode, currentPlayCount);
        }
	}
	
	/// <summary>
	/// Rebinds the instant widget to the current stage and redraws it. Does nothing when the widget
	/// was never created.
	/// </summary>
	public void RefreshInstant()
	{
		if (_uiInstants != null)
		{
			_uiInstants.Setup(_curSelectStage);
			_uiInstants.Refresh();
		}
	}
	
	/// <summary>
	/// Skipped while no stage is selected, because every setter below reads _curSelectStage.
	/// </summary>
	public void RefreshStageInfo()
	{
		if( _curSelectStage > 0)
		{
			SetRecommendValue();
			SetNeedStamina();
			SetStageTicketValue();
			SetReplayRewardBox();
		}
	}
	
	public void RefeshStamina()
	{
		SetNeedStamina();
	}
	
	/// <summary>
	/// Refreshes the title, badges, areas, instant widget and stage info only while the object is
	/// active in the hierarchy. Otherwise it sets _isRefresh so that OnEnable can run the refresh
	/// later.
	/// </summary>
	public override void Refresh() 
	{	
		if (this.gameObject.activeInHierarchy) 
		{
			base.Refresh();
			
			if( _uiTitle != null)
			{
				_uiTitle.RefreshProperty();
			}
			
			RefreshNewQuestCount();
            RefreshNewItem();
			AreaRefresh();
			RefreshInstant();
			RefreshStageInfo();
		}
		else
		{
			_isRefresh = true;
		}
	}
	
	private void AreaRefresh()
	{
		for(int i=0; i<_areaContainers.Length; ++i)
		{
			_areaContainers[i].Refresh();
		}
	}

	/// <summary>
	/// Runs the deferred refresh. The object is active during OnEnable, so Refresh takes its active
	/// branch and does not set the flag again before it is cleared.
	/// </summary>
	private void OnEnable()
	{
		if (_isRefresh)
		{
			Refresh();
			_isRefresh = false;
		}
	}
	
	/// <summary>
	/// The flag is stored first because all three following calls read _isHardMode.
	/// </summary>
	public void SetMode(bool isHardMode)
	{
		_isHardMode = isHardMode;
		
		SetModeTextUI();
		ChangeWorldMap();
		ChangeAreaMode();
	}
	
	// _imgMapBg 를 변경합니다.
	private void ChangeWorldMap()
	{
		// _imgArea 변경링.
		for(int i=0; i<_areaContainers.Length; ++i)
		{
			_areaContainers[i].ChangeAreaImage(_isHardMode);
		}
		
		// _imgMapBg 변경링.
		ChangeSimpleSprite(_imgMapBg, ((_isHardMode) ? 4392 : 4391), 1300, 1000, false, null, true);
		
	}

	private void SetModeTextUI()
	{
		if (_isHardMode == true)
		{
			// The hard mode label is prefixed with a colour tag so it is drawn in a different
			// colour.
			_txtMode.Text = "[#ff8135]" + LocalizationUtil.GetMent( 920202004 );
		}
		else
		{
			_txtMode.Text = LocalizationUtil.GetMent( 920202003 );
		}
	}
	
	// AreaContainer 를 변경합니다.
	public void ChangeAreaMode()
	{
		// Gives every area the current mode and the highest area code reported by StageManager.
		if (_areaContainers != null && _areaContainers.Length > 0)
		{
			int maxAreaCode = SingletonGameObjectBase<StageManager>.Instance.GetMaxAreaCode();
			for(int i=0; i<_areaContainers.Length; ++i)
			{
				_areaContainers[i].SetModeArea(_isHardMode, maxAreaCode);
			}
		}
	}
	
	/////////////////////////////////////////////
	// zoom state
	/////////////////////////////////////////////
	private void SetZoomState()
	{
		Vector3 mapContainerPosition;
		
		bool isPreviousButtonView = false;
		bool isNextButtonView = false;
		
		if (_isZoom)
		{
			isPreviousButtonView = (_curAreaIndex > 0) ? true : false;
			isNextButtonView = (_curAreaIndex > -1 && _curAreaIndex < _areaContainers.Length - 1) ? true : false;
			mapContainerPosition = Vector3.zero;
		}
		else
		{
			isPreviousButtonView = (_curMovePointIndex > 0) ? true : false;
			isNextButtonView = (_curMovePointIndex + 1 < 3) ? true : false;
			mapContainerPosition = WorldMap.Util.UpperLeftGap;
		}
		
		if (_btnWorldmap != null)
		{
			_btnWorldmap.gameObject.SetActive(_isZoom);
		}
		
		if (_btnAreaPrevious != null)
		{
			_btnAreaPrevious.gameObject.SetActive(isPreviousButtonView);
		}
		
		if (_btnAreaNext != null)
		{
			_btnAreaNext.gameObject.SetActive(isNextButtonView);
		}
		
		if (_mapContainerUpperLeft != null)
		{
			_mapContainerUpperLeft.localPosition = mapContainerPosition;
		}
		
		if (_imgAreaBlock != null)
		{
			_imgAreaBlock.gameObject.SetActive(_isZoom);
		}

		SetStageInfoEnable(false);

        if (_URCtn != null)
        {
            _URCtn.gameObject.SetActive(false);
        }

     
		
		// While zoomed, the title is the area's name code read from the data table. Otherwise a
		// fixed description ment is used.
		if (_isZoom && _curAreaIndex > -1)
		{
			_uiTitle.SetTitle((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_areaContainers[_curAreaIndex].GetAreaCode(), "name_code"), "title");
		}
		else
		{
			_uiTitle.SetTitle(920202002, "description");
		}
	}
	
	/// <summary>
	/// Shared visuals go first, then every area receives the zoom flag and mode.
	/// </summary>
	private void UpdateZoomState()
	{
		SetZoomState();

		// area state change
		for(int i=0; i<_areaContainers.Length; ++i)
		{
			_areaContainers[i].SetZoomState( _isZoom, _isHardMode );			
		}
	}

	/// <summary>
	/// Zooms onto one area. The index is clamped, so 12 becomes 8 and -1 becomes 0, and nothing
	/// happens if that area is already current. _isZoom is set before UpdateZoomState so the arrows
	/// and title use the zoomed rules. Any running tweens on both transforms are killed so a second
	/// zoom does not fight the first.
	/// </summary>
	public void Zoom(int targetIndex, bool isMovement = true)
	{
		targetIndex = Mathf.Clamp(targetIndex, 0, _areaContainers.Length - 1); // 0, 1, 2, 3, ... , 8
		
		if(_curAreaIndex != targetIndex)
		{
			_curAreaIndex = targetIndex;
			_areaContainers[_curAreaIndex].SelectArea(isMovement);
			_isZoom = true;
			
			UpdateZoomState();
			
			Vector3 moveAreaLocalPosition = GetAreaLocalPosition(_curAreaIndex, 0); // worldmap container
			
			HOTween.Kill(_worldmapContainer);
			HOTween.Kill(_mapContainer.transform);

      if (isMovement)
            {
                // The animated path restarts from the unzoomed scale and the current pan position.
                // It then tweens the scale to the area's ZoomRatio over 0.55 s and the position to
                // the area over the same time; the scale tween's completion calls SelectArea.
                _worldmapContainer.localScale = new Vector3(1f, 1f, 1f);
                _mapContainer.transform.localPosition = GetWorldmapLocalPosition();
				
				Tweener tween = HOTween.To(_worldmapContainer, 0.55f, new TweenParms()
					.Prop("localScale", new PlugVector3(new Vector3(WorldMap.Util.ZoomRatio[targetIndex], WorldMap.Util.ZoomRatio[targetIndex], 1f)))
					.Ease(EaseType.Linear)
					.OnComplete(SelectArea));
	            _hotweenList.Add(tween);
				
				tween = HOTween.To(_mapContainer.transform, 0.55f, new TweenParms()
					.Prop("localPosition", new PlugVector3(moveAreaLocalPosition))
					.Ease(EaseType.EaseOutQuad));
				_hotweenList.Add(tween);
            }
            else
            {
                // The direct path snaps the scale and position and does not call SelectArea, so
                // callers select a stage themselves.
                _worldmapContainer.localScale = new Vector3(WorldMap.Util.ZoomRatio[targetIndex], WorldMap.Util.ZoomRatio[targetIndex], 1f);
                _mapContainer.transform.localPosition = moveAreaLocalPosition;
            }
		}
	}

	/// <summary>
	/// Tweens the scale back to 1 and the map back to the current move point over 0.55 s. The
	/// area's ZoomOut is called while _curAreaIndex still holds the old index, and only then is the
	/// index cleared to -1.
	/// </summary>
	public void ZoomOut()
	{
		HOTween.Kill(_worldmapContainer);
		
		Tweener tween = HOTween.To(_worldmapContainer, 0.55f, new TweenParms()
			.Prop("localScale", new PlugVector3(new Vector3(1f, 1f, 1f)))
			.Ease(EaseType.Linear));
		_hotweenList.Add(tween);
		
		HOTween.Kill(_mapContainer.transform);
		
		tween = HOTween.To(_mapContainer.transform, 0.55f, new TweenParms()
			.Prop("localPosition", new PlugVector3(GetWorldmapLocalPosition()))
			.Ease(EaseType.EaseOutQuad));
		_hotweenList.Add(tween);
		
		_isZoom = false;
		
		UpdateZoomState();
		
		if (_curAreaIndex > -1)
		{
			_areaContainers[_curAreaIndex].ZoomOut(_isHardMode);
		}

		
		_curAreaIndex = -1;
	}
	/////////////////////////////////////////////
	// zoom state
	/////////////////////////////////////////////
	
	/////////////////////////////////////////////
	// move state
	/////////////////////////////////////////////
	public void MoveArea(int targetIndex, int subPointIndex)
	{
		_isMoving = true;
		
		targetIndex = Mathf.Clamp(targetIndex, 0, _areaContainers.Length - 1);
		_areaContainers[_curAreaIndex].SetArea(false);
		bool isSame = (_curAreaIndex == targetIndex);
		_curAreaIndex = targetIndex;
		
		Vector3 moveAreaLocalPosition = GetAreaLocalPosition(_curAreaIndex, subPointIndex);
		
		HOTween.Kill(_mapContainer.transform);

		SetZoomState();
		_worldmapContainer.localScale = new Vector3(WorldMap.Util.ZoomRatio[targetIndex], WorldMap.Util.ZoomRatio[targetIndex], 1f);
		
		Tweener tween = HOTween.To(_mapContainer.transform, 0.55f * (isSame ? 0.7f : 1f), new TweenParms()
			.Prop("localPosition", new PlugVector3(moveAreaLocalPosition))
			.OnComplete(MovingZoomState)
			.OnStart(delegate () {
				_btnAreaPrevious.gameObject.SetActive(false);
				_btnAreaNext.gameObject.SetActive(false);
                _URCtn.gameObject.SetActive(false);
                _imgAreaStageAchieveBg.gameObject.SetActive(false);

			}));

		_hotweenList.Add(tween);
	}
	
	/// <summary>
	/// _isMoving is cleared before SelectArea, so the area's default stage is picked once the pan
	/// ends.
	/// </summary>
	protected void MovingZoomState()
	{
		_isZoom = true;
		_isMoving = false;
		
		UpdateZoomState();
		
		SelectArea();
	}
	
	public void MoveNextWorldMap()
	{
		MoveWorldMap(_curMovePointIndex + 1);
	}
	
	public void MovePrevWorldMap()
	{
		MoveWorldMap(_curMovePointIndex - 1);
	}
	
	/// <summary>
	/// Ignores targets outside 0..2; for example, Next at point 2 asks for 3 and is dropped.
	/// Otherwise it tweens the map to the negated point position over 0.385 s, and UpdateZoomState
	/// then redraws the arrows for the new point.
	/// </summary>
	private void MoveWorldMap(int moveIndex)
	{
		if (moveIndex < 0 || moveIndex >= 3)
		{
			return;
		}
		_curMovePointIndex = moveIndex;
		
		HOTween.Kill(_mapContainer.transform);
		
		Tweener tween = HOTween.To(_mapContainer.transform, 0.385f, new TweenParms()
			.Prop("localPosition", new PlugVector3(-_movePoints[_curMovePointIndex].localPosition))
			.OnComplete(UpdateZoomState));
		_hotweenList.Add(tween);
	}
	
	/////////////////////////////////////////////
	// move state
	/////////////////////////////////////////////
	
	// 스테이지를 선택했을 때 하단의 리스트를 처음값으로 셋팅 해줌.
	public void SelectArea()
	{
		if (_curAreaIndex >= 0)
		{
			_areaContainers[_curAreaIndex].SetArea(true);
			
			if (_isZoom && _isMoving == false)
			{
                    SelectDefaultStage(_curAreaIndex);
			}

          SetAreaAchieves();



		}
	}

  /// <summary>
  /// Like SelectArea, but selects the given stage instead of the default. The code must be given
  /// without the hard-mode offset.
  /// </summary>
  public void SelectDirectStage(int StageCode)
  {
      if (_curAreaIndex >= 0)
      {
          _areaContainers[_curAreaIndex].SetArea(true);
          SelectStage(StageCode);
          
          SetAreaAchieves();
      }
  }
	
	/// <summary>
	/// stageCode is mode-relative. In hard mode, 5 becomes 1000005 in both _curSelectStage and
	/// _selectedStageCode. A stage counts as valid only when it is positive and present in the data
	/// table. In that case it fills the names and refreshes the panel, passes the mode-relative
	/// code to each active area, and shows the panel. Otherwise the selected codes are cleared,
	/// while _curSelectStage keeps the new value.
	/// </summary>
	public void SelectStage(int stageCode)
	{
		_curSelectStage = _selectedStageCode = stageCode + (_isHardMode ? 1000000 : 0);

		int itemRewardCode = Constants.StageTable.GetStageReplayRewardCode(_selectedStageCode);

		bool visibleStageInfo = false;
		
		if( stageCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_selectedStageCode))
		{
			_selectedAreaCode = Constants.StageTable.GetAreaCode(_selectedStageCode);
			
			_txtStageName.Text = LocalizationUtil.FindName( _selectedStageCode );
			_txtStageNum.Text = LocalizationUtil.FindDescription( _selectedStageCode );
			
			RefreshInstant();
			RefreshStageInfo();
			
			for (int i=0; i < _areaContainers.Length; ++i)
			{
				if (_areaContainers[i]._area != null && _areaContainers[i]._area.isActiveAndEnabled)
				{
					_areaContainers[i]._area.SetSelectStage(stageCode);
				}
			}
			
			visibleStageInfo = true;
		}
		else
		{
			_selectedStageCode = 0;
			_selectedAreaCode = 0;
		}

		SetPartyAble(stageCode);
		SetStageInfoEnable(visibleStageInfo);
		
		
	}
	

	/// <summary>
	/// StageManager returns a full code, with the offset in hard mode, or 0 when the area has no
	/// stage for this mode; 0 leaves the selection unchanged. The offset is removed because
	/// SelectStage adds it back.
	/// </summary>
	public void SelectDefaultStage(int areaIndex)
	{
		int stageCode = SingletonGameObjectBase<StageManager>.Instance.GetAreaLastStageCode(areaIndex, _isHardMode);

		if (stageCode == 0)
		{
			return;
		}

		SelectStage(_isHardMode ? (stageCode - 1000000) : stageCode);
	}
	
	/// <summary>
	/// A tap zooms out, but only while zoomed. Other pointer events are ignored.
	/// </summary>
	protected void OnClickWorldmap( ref POINTER_INFO ptr )
	{
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			if (_isZoom)
			{
				ZoomOut();
			}
			break;
		}
	}
	
	/// <summary>
	/// Toggles the mode. UpdateZoomState then reapplies each area's zoom visuals in the new mode,
	/// and SelectArea picks the new mode's default stage when an area is current.
	/// </summary>
	protected void OnClickMode( ref POINTER_INFO ptr )
	{
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			SetMode(!_isHardMode);
			
			UpdateZoomState();
			
			SelectArea();
			break;
		}
	}
	
	/// <summary>
	/// While zoomed, the arrow hides at once and the map pans to the previous area unless it is
	/// already at index 0. While zoomed out, it pans the world map instead.
	/// </summary>
	protected void OnClickAreaPrevious( ref POINTER_INFO ptr )
	{
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);

          
            

			if (_isZoom)
			{
				_btnAreaPrevious.gameObject.SetActive(false);
				if (_curAreaIndex > 0)
				{
					MoveArea(_curAreaIndex - 1, 0);
				}
			}
			else
			{
				MovePrevWorldMap();
			}
			
			break;
		}
	}
	
	/// <summary>
	/// While zoomed, the move happens only if area code _selectedAreaCode + 1 is enabled in the
	/// table and the current index is not the last. At index 8, 8 + 1 equals the length of 9, so
	/// nothing moves.
	/// </summary>
	protected void OnClickAreaNext( ref POINTER_INFO ptr )
	{
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			
			if (_isZoom)
			{
				_btnAreaNext.gameObject.SetActive(false);
				if (GetEnableArea(_selectedAreaCode + 1) && _curAreaIndex + 1 != _areaContainers.Length)
				{
					MoveArea(_curAreaIndex + 1, 0);
				}
			}
			else
			{
				MoveNextWorldMap();
			}
			
			break;
		}
	}
	
	
	public int GetCurrentIndex()
	{
		return _curAreaIndex;
	}
	
	/// <summary>
	/// True only when the code exists in the data table and its use_able value is above 0. Unknown
	/// codes give false.
	/// </summary>
	public bool GetEnableArea(int areaCode)
	{
		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(areaCode))
		{
			return (((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(areaCode, "use_able")) > 0) ? true : false;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the smaller of the target and the current selection, or the target when nothing is
	/// selected. With a current selection of 7, a target of 9 gives 7 and a target of 4 gives 4.
	/// </summary>
	private int CheckSelectStageCode(int targetStageCode)
	{
		if (_curSelectStage == 0)
		{
			return targetStageCode;
		}
		
		if (targetStageCode >= _curSelectStage)
		{
			return _curSelectStage;
		}
		
		return targetStageCode;
	}
	
	/// <summary>
	/// The map is shifted by the negated point so that the point lands on the container's origin.
	/// An index of 3 or more gives zero.
	/// </summary>
	private Vector3 GetWorldmapLocalPosition()
	{
		if (_curMovePointIndex < 3)
		{
			return -_movePoints[_curMovePointIndex].localPosition;
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Centres the map on an area's background, offset by one of its sub points, and keeps the
	/// map's current z. A background at (300, -200) with a sub point at (50, 10) gives (-350, 190).
	/// An out-of-range area gives zero.
	/// </summary>
	private Vector3 GetAreaLocalPosition(int AreaIndex, int SubPoint)
	{
		if (AreaIndex < 0 || AreaIndex >= _areaContainers.Length)
		{
			return Vector3.zero;
		}
		
		AreaContainer areaContainer = _areaContainers[AreaIndex];
		if (areaContainer == null)
		{
			return Vector3.zero;
		}
		
		Vector3 position = new Vector3(-areaContainer._imgBg.transform.localPosition.x, -areaContainer._imgBg.transform.localPosition.y, _mapContainer.transform.localPosition.z);
		
		if (areaContainer._subPoints[SubPoint] != null)
		{
			position -= areaContainer._subPoints[SubPoint].localPosition;
		}
		
		return position;
	}

	public Transform GetStageContainer()
	{
		if (_stageAreaContainer != null)
		{
			return _stageAreaContainer;
		}

		return null;
	}
	#endregion
	
	#region UI DELEGATE
	/// <summary>
	/// Opens the quest screen only if QuestManager has something to show; otherwise a warning popup
	/// is shown.
	/// </summary>
	private void OnClickDefaultQuest( ref POINTER_INFO ptr )
	{
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_quest);
			
			if (SingletonGameObjectBase<QuestManager>.Instance.IsExistShowUI())
			{
				UIQuest.Create();
			}
			else
			{
				UISystemFadeOutPopUp.Warning(920803001, null);

			}
			
			break;
		}
	}
	
	/// <summary>
	/// Any character screen left in the back-step list is removed and closed first, so a fresh one
	/// opens on the equipment tab.
	/// </summary>
	private void OnClickCharacter( ref POINTER_INFO ptr )
	{
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			if (SingletonGameObjectBase<UIControlManager>.Instance.RemoveBackStepUI(UICharacterState.GetDefaultName()))
			{
				SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UICharacterState.GetDefaultName());
			}
			
			UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Equip);
			
			break;
		}
	}
	
	/// <summary>
	/// The quest badge shows when the sum of new and completed quests is above 0.
	/// </summary>
	private void RefreshNewQuestCount()
	{
		int newQuestCount = SingletonGameObjectBase<QuestManager>.Instance.GetNewQuestCount();
		newQuestCount += SingletonGameObjectBase<QuestManager>.Instance.GetCompleteQuestCount();
		
		_imgDefaultBadge.gameObject.SetActive(newQuestCount > 0);
	}

    private void RefreshNewItem()
    {
		_imgCharacterBadge.gameObject.SetActive(ItemManager.Instance.IsGetNewItem());
    }
	
	/// <summary>
	/// In hard mode the hero's main level must reach _HardModeLevelLimit; otherwise a warning shows
	/// the limit. After that, a positive area and stage, an enabled area and CheckStagePlay are all
	/// required, and a failure does nothing. An existing prepare screen is closed before the
	/// single-play one opens.
	/// </summary>
	public void EnterSingleStagePrepare()
	{
		if (!_isHardMode || (_isHardMode && SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value >= SingletonGameObjectBase<StageManager>.Instance._HardModeLevelLimit))
		{
			if (_selectedAreaCode > 0 && _selectedStageCode > 0 && GetEnableArea(_selectedAreaCode) && SingletonGameObjectBase<StageManager>.Instance.CheckStagePlay(_selectedStageCode) )
			{
				if (SingletonGameObjectBase<UIControlManager>.Instance.RemoveBackStepUI(UIStagePrepare.GetDefaultName()))
				{
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIStagePrepare.GetDefaultName());
				}
				
				UIStagePrepare.Create(UIStagePrepare.StageType.Single, _selectedAreaCode, _selectedStageCode, _isHardMode, 0, 0, 0, default(Constants.LobbyCharacterInfo)); 
			}
		}
		else
		{
			UISystemFadeOutPopUp.Warning(920818013, null, SingletonGameObjectBase<StageManager>.Instance._HardModeLevelLimit.ToString());
		}
	}
	
	/// <summary>
	/// A party flag above 0 enables the multi button with one ment. Otherwise the button is
	/// disabled and shows another ment.
	/// </summary>
	private void SetPartyAble(int StageCode)
	{
		int partyAble = Constants.StageTable.GetPartyAble(StageCode);
		
		int defaultCode = 920202118;
		bool controlIsEnabled = false;
		
		if (partyAble > 0)
		{
			defaultCode = 920202106;
			controlIsEnabled = true;
		}
		
		_btnMulti.controlIsEnabled = controlIsEnabled;
		_txtMulti.Text = LocalizationUtil.GetMent(defaultCode);
	}
	
	private void OnClickSingle( ref POINTER_INFO ptr )
	{
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);

			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			EnterSingleStagePrepare();
			
			break;
		}
	}
	
	/// <summary>
	/// Shows a confirm popup, and only its confirm callback sends the friendship request for
	/// guestSeq.
	/// </summary>
	public void RequestFriendshipToParty(int guestSeq)
	{
		UISystemPopUp.Show(new SystemPopupInfo(920821401, () => {

			SingletonGameObjectBase<FriendManager>.Instance.RequestFriendship(guestSeq);

			return;
			
		}, null), false);
	}
	
	/// <summary>
	/// Stops when ContentsExcuteManager refuses the party content or, in hard mode, when the level
	/// is below the limit. It then applies the same stage checks as single play, closes any
	/// existing prepare screen and opens a multi one.
	/// </summary>
	private void OnClickMulti( ref POINTER_INFO ptr )
	{
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);

			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			if (!SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PartyPlayDungeon))
			{
				break;
			}
			
			if (_isHardMode == true)
			{
				if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value < SingletonGameObjectBase<StageManager>.Instance._HardModeLevelLimit)
				{
					UISystemFadeOutPopUp.Warning(920818013, null, SingletonGameObjectBase<StageManager>.Instance._HardModeLevelLimit.ToString());
					break;
				}
			}

			if (_selectedAreaCode > 0 && _selectedStageCode > 0 && GetEnableArea(_selectedAreaCode) && SingletonGameObjectBase<StageManager>.Instance.CheckStagePlay(_selectedStageCode) )
			{
				if (SingletonGameObjectBase<UIControlManager>.Instance.RemoveBackStepUI(UIStagePrepare.GetDefaultName()))
				{
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIStagePrepare.GetDefaultName());
				}
				
				UIStagePrepare.Create(UIStagePrepare.StageType.Multi, _selectedAreaCode, _selectedStageCode, _isHardMode, 0, 0, 0, default(Constants.LobbyCharacterInfo));
			}
			
			break;
		}
	}

	/// <summary>
	/// Shows the achievement bar that SetZoomState hid, then takes the area code from
	/// _curSelectStage. The maximum is stage count × 3, so 6 stages give 18, and 9 clears show
	/// "9/18" with the bar at 0.5. With no stage count, the float division gives NaN (0/0) instead
	/// of throwing. Each present box label shows its box count from the area table, and the box
	/// animations are redrawn last.
	/// </summary>
	private void SetAreaAchieves()
    {
        if (_URCtn != null)
        {
            _URCtn.gameObject.SetActive(true);
        }

        _selectedAreaCode = SingletonGameObjectBase<StageManager>.Instance.GetAreaCode(_curSelectStage);
        AreaInfo checkAreaInfo = SingletonGameObjectBase<StageManager>.Instance.GetAreaInfo(_selectedAreaCode);
        int totalAchieveCount = 0;
        int maxAchieveCount = Constants.AreaTable.GetStageCount(_selectedAreaCode) * 3;
        if (checkAreaInfo != null)
        {
            totalAchieveCount = checkAreaInfo._AchiveClearCount;
        }
        if (_txtAchiveClearTotal != null)
        {
            _txtAchiveClearTotal.Text = totalAchieveCount.ToString() + "/" + maxAchieveCount.ToString();
            GameUtil.AutoChangeSpriteText(_txtAchiveClearTotal, 60f, 24f, 15f);
        }

        float BarValue = Convert.ToSingle(totalAchieveCount) / Convert.ToSingle(maxAchieveCount);
        if (_imgAreaAchiveProgressBar != null)
        {
            _imgAreaAchiveProgressBar.Value = BarValue;
        }

        int maxAreaMissionRewardCount = 0;
        for (int i = 0; i < _txtAchiveBoxValue.Length; ++i)
        {
            if (_txtAchiveBoxValue[i] == null)
                continue;
            maxAreaMissionRewardCount = Constants.AreaTable.GetMissionRewardBoxCount(_selectedAreaCode, i+1);
            _txtAchiveBoxValue[i].Text = maxAreaMissionRewardCount.ToString();
            GameUtil.AutoChangeSpriteText(_txtAchiveBoxValue[i], 19f, 19f, 14f);
        }

        RefeshRewardBox();
    }

	/// <summary>
	/// Binds a box index to the claim handler, so the popup's reward button knows which box to
	/// claim.
	/// </summary>
	public class RewardBtnCmd
	{
		int _idx;
		UIWorldmap _parent;
		public RewardBtnCmd(int idx, UIWorldmap parent)
		{
			_idx = idx;
			_parent = parent;
		}

		public void execute(ref POINTER_INFO ptr)
		{
			if(_parent != null)
				_parent.OnAreaAchieveRequestRewardSlot(ref ptr, _idx);
		}
	}

    /// <summary>
    /// Binds a box index to the handler that opens the reward popup for that box.
    /// </summary>
    public class ShowRewardBtnCmd
    {
        int _idx;
        UIWorldmap _parent;
        public ShowRewardBtnCmd(int idx, UIWorldmap parent)
        {
            _idx = idx;
            _parent = parent;
        }

        public void execute(ref POINTER_INFO ptr)
        {
            if (_parent != null)
                _parent.OnAreaAchiveRewardBoxSlotClick(ref ptr, _idx);
        }
    }

    /// <summary>
    /// Reads the table field "reward" + (box + 1) + suffix; box 1, slot 2 reads "reward2_herocoin".
    /// A positive value means currency, with a fixed icon for that slot and grade 1. Otherwise the
    /// slot is an item, whose icon, grade and count come from the area and item tables. ItemIndex
    /// must be 0..2 to match the suffix and icon arrays.
    /// </summary>
    private WorldMap.AreaAchieveRewardItem GetMissionRewardItem( int BoxIndex , int ItemIndex)
    {
        WorldMap.AreaAchieveRewardItem rewardData = new WorldMap.AreaAchieveRewardItem();
        string[] rewardNameField = { "_gem", "_gold", "_herocoin" };

        int fieldIdx = BoxIndex + 1;
        StringBuilder sb = new StringBuilder();
        sb.Append("reward" + fieldIdx.ToString() + rewardNameField[ItemIndex]);
        rewardData.itemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_selectedAreaCode, sb.ToString());
        sb.Length = 0;
        if (rewardData.itemCount <= 0)
        {
            int realItemIdx = ItemIndex + 1;
            int itemCode = Constants.AreaTable.GetRewardItemCode(_selectedAreaCode, fieldIdx, realItemIdx);
            rewardData.itemPathkey = ItemTableInfo.GetItemInfo(itemCode).IconPathKey;
            rewardData.itemGrade = ItemTableInfo.GetItemInfo(itemCode).GradeInt;
            rewardData.itemCount = Constants.AreaTable.GetRewardItemCount(_selectedAreaCode, fieldIdx, realItemIdx);
        }
        else
        {
            int[] CurrenyPathKey = { 150212, 150213, 150214 };
            rewardData.itemPathkey = CurrenyPathKey[ItemIndex];
            rewardData.itemGrade = 1;
        }
        return rewardData;

    }

    /// <summary>
    /// Fills and shows the popup for one box. The name line reads area name, ment, then the box
    /// number, which is BoxIndex + 1. Grade 1 plays animation frame 0. The reward button is enabled
    /// only when the box's state is UnLock; Rewarded and unknown states keep it disabled with
    /// different ments. A missing reward list or out-of-range box keeps the default ment.
    /// </summary>
    public void ShowAreaAchieveRewardPopupInfo(int BoxIndex)
    {
        if (_imgAreaStageAchieveBg != null)
        {
            _imgAreaStageAchieveBg.gameObject.SetActive(true);
        }

        if (_txtAreaAchieveTitle != null)
        {      
            _txtAreaAchieveTitle.Text = LocalizationUtil.GetMent(920288001);
        }

        if (_txtAreaStageName != null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(LocalizationUtil.FindName(_selectedAreaCode));
            sb.Append( " ");
            sb.Append(LocalizationUtil.GetMent(920288002));
            sb.Append(" - ");
            sb.Append(BoxIndex+1);            
            _txtAreaStageName.Text = sb.ToString();
            sb.Length = 0;            
        }


        if (_txtAreaAchieveRewardMent2 != null)
        {
            _txtAreaAchieveRewardMent2.Text = LocalizationUtil.GetMent(920288006);
        }
        //SLOT TEXT
        for (int i = 0; i < (int)RewardUI.Max; ++i)
        {
            WorldMap.AreaAchieveRewardItem rewardData = GetMissionRewardItem(BoxIndex, i);
            
            if(_RewardItem[i] != null)
            {
                ChangeSimpleSprite(_RewardItem[i], rewardData.itemPathkey, 80, 80, false, null, true);
            }
            if (_txtRewardItemCount[i] != null)
            {
                _txtRewardItemCount[i].Text = "X " + rewardData.itemCount.ToString();
            }
            if (_AchieveSlotGrade[i] != null)
            {
                _AchieveSlotGrade[i].PlayAnim(rewardData.itemGrade - 1);
            }
        }

        if (_txtRewardMent != null)
        {
            _txtRewardMent.Text = LocalizationUtil.GetMent(920288007);
        }

        int RewardBtnDefCode = 920288004;
        bool isControlEnayable = false;
        List<MissionRewardData> rewardDataList = StageMissionManager.Instance.GetRewardData(_selectedAreaCode);

        if (rewardDataList != null && BoxIndex < rewardDataList.Count)
        {
            StageMission.Reward.eState state = rewardDataList[BoxIndex].GetState();
            switch (state)
            {
                case StageMission.Reward.eState.Rewarded:
                    RewardBtnDefCode = 920288005; //멘트는 이미 받은 상품이지만, 노출하고 보상하기 없이 멘트만                   
                    break;

                case StageMission.Reward.eState.UnLock:
                    RewardBtnDefCode = 920288003; //멘트는 받을 수 있고, 보상하기 버튼 노출                  
                    isControlEnayable = true;
                    break;
            }
        }

        if (_btnAreaAchieveReward != null)
        {
            _btnAreaAchieveReward.controlIsEnabled = isControlEnayable;
            if (isControlEnayable)
            {
                RewardBtnCmd cmd = new RewardBtnCmd(BoxIndex, this);
                // A new command bound to this box is set as the button's delegate each time the
                // button is enabled.
                _btnAreaAchieveReward.SetInputDelegate(cmd.execute);
            }
        }

        //AREA ACHIVE REWARD MENT
        if (_txtAreaAchieveRewardMent1 != null)
        {
            _txtAreaAchieveRewardMent1.Text = LocalizationUtil.GetMent(RewardBtnDefCode);
        }
    }

    /// <summary>
    /// Hides the reward popup on tap.
    /// </summary>
    public void OnAreaAchieveRewardPopupCloseClick(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
                UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);

                if (_imgAreaStageAchieveBg != null)
                {
                    _imgAreaStageAchieveBg.gameObject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// A tap sends the claim for the given box.
    /// </summary>
    private void OnAreaAchieveRequestRewardSlot(ref POINTER_INFO ptr, int Boxidx)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
                UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

                SendTakeReward(Boxidx);

                break;
        }
    }

    /// <summary>
    /// A tap opens the reward popup for the given box.
    /// </summary>
    private void OnAreaAchiveRewardBoxSlotClick(ref POINTER_INFO ptr, int Boxidx)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
                UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

                ShowAreaAchieveRewardPopupInfo(Boxidx);

                break;
        }
    }

    /// <summary>
    /// Each box's reward state, as an int, indexes the animation names. Boxes without data stay at
    /// 0, which plays "disable". States of 3 or more play nothing, and list entries beyond the
    /// three boxes are ignored.
    /// </summary>
    private void RefeshRewardBox()
    {
        string[] animBoxKeyName = { "disable", "normal", "opened" };
        int[] RewardState = new int[(int)AchieveBoxUI.Max];
        int idx = 0;
        List<MissionRewardData> rewardDataList = StageMissionManager.Instance.GetRewardData(_selectedAreaCode);
        if (rewardDataList != null)
        {
            for (idx = 0; idx < rewardDataList.Count; ++idx)
            {
                if (idx < RewardState.Length)
                {
                    RewardState[idx] = (int)rewardDataList[idx].GetState();
                }
            }
        }

        for (idx = 0; idx < _imgAchiveBox.Length; ++idx)
        {
            if (_imgAchiveBox[idx] != null  && RewardState[idx] < animBoxKeyName.Length)
            {
                _imgAchiveBox[idx].PlayAnim(animBoxKeyName[RewardState[idx]]);
            }
        }       
    }

    //SEND TAKE REWARD  
    private void SendTakeReward(int boxIndex)
    {
        StageMissionManager.Instance.SendTakeReward(_selectedAreaCode, boxIndex, (bool _) =>
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
            if (_imgAreaStageAchieveBg != null)
            {
                _imgAreaStageAchieveBg.gameObject.SetActive(false);
            }
            RefeshRewardBox();

        });      
    }

	#endregion
}
