/*
 * Draws one stage button on the world map and forwards its selection to the UIWorldmap container.
 * A stage has a normal and a hard version whose codes differ by DeltaForHardMode. The button keeps
 * the normal code in _stageCode and adds the delta back from _isHardMode whenever it asks the
 * stage, event, quest or mission managers about the current mode. Setup reads the stage type to
 * pick a grade name that prefixes the background and selection animations, then fills the lock
 * state, quest marker, mission slots and event icon. Refresh repeats the event, mission and
 * lock-state parts.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIBtnStage : UIContainerRoot
{
    private const int DeltaForHardMode = 1000000;
    private const string SUCCESS = "success";
    private const string PROGRESS = "progress";

    private UIWorldmap _Map = null;

    protected UIButton _btnStage;
    protected PackedSprite _imgStageBg;
    protected SimpleSprite _imgBoss;
    protected PackedSprite _imgSelect;
    protected SimpleSprite _imgEvent;
    protected PackedSprite _imgStageAchiveBg;
    protected PackedSprite _imgStageAchiveSlot1;
    protected PackedSprite _imgStageAchiveSlot2;
    protected PackedSprite _imgStageAchiveSlot3;
    protected SpriteText _txtStageNum;
    protected PackedSprite _imgQuest;
    
    private int _stageCode = 0;

    /// <summary>
    /// One of "normal", "midboss" or "boss"; SetState joins it with "_0" or "_1" for the background
    /// animation, and SetSelect uses it alone as the selection animation name.
    /// </summary>
    private string _stageGrade;

    public bool _isHardMode = false;

	public List<StageEventInfo> _curEventInfo = null;

    /// <summary>
    /// Monster code GetBossCode returns when the stage row has no icon_monster_code.
    /// </summary>
    private int _defaultBossKey = 401010931;

    private enum StageType
    {
        NORMAL = 1,
        MIDBOSS = 2,
        BOSS = 3
    }

	// Public
	public static string GetDefaultName()
	{
		return "UIBtnStage";
	}

	public static UIBtnStage Create(Transform target, int stageCode)
	{
		GameObject _result = (SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351026) as GameObject);
		_result.transform.parent = target;
		_result.transform.localPosition = new Vector3(0f, 0f, 0f);
		
		UIBtnStage _res = _result.GetComponent<UIBtnStage>();
		_res.Setup(stageCode);
		
		return _res;
	}
	
	// Unity Event
	void Awake()
	{
		SetChild();
	}
	
	protected void SetChild()
	{
		_btnStage = AddInputDelegate<UIButton>(transform, "_btnStage", OnClickStage);
		_imgStageBg = FindChildComponent<PackedSprite>(_btnStage.transform, "_imgStageBg");
        _imgBoss = FindChildComponent<SimpleSprite>(_imgStageBg.transform, "_imgBoss");
		_imgSelect = FindChildComponent<PackedSprite>(_btnStage.transform, "_imgSelect");
		_imgEvent = FindChildComponent<SimpleSprite>(_btnStage.transform, "_imgEvent");
		_txtStageNum = FindChildComponent<SpriteText>(_btnStage.transform, "_txtStageNum");
		_imgStageAchiveBg = FindChildComponent<PackedSprite>(_btnStage.transform, "_imgStageAchiveBg");
        _imgStageAchiveSlot1 = FindChildComponent<PackedSprite>(_imgStageAchiveBg.transform, "_imgStageAchiveSlot1");
        _imgStageAchiveSlot2 = FindChildComponent<PackedSprite>(_imgStageAchiveBg.transform, "_imgStageAchiveSlot2");
        _imgStageAchiveSlot3 = FindChildComponent<PackedSprite>(_imgStageAchiveBg.transform, "_imgStageAchiveSlot3");
        _imgQuest = FindChildComponent<PackedSprite>(_btnStage.transform, "_imgQuest");
	}
	
	// Public
	public void Setup(int stageCode)
	{		
		// Strips the hard-mode offset, so a hard code 1,000,000 above normal code N stores N.
		_stageCode = stageCode - (Constants.StageTable.IsHardModeCode(stageCode) ? DeltaForHardMode : 0);

		int type = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_stageCode, "stage_type");
				
		switch((StageType)type)
		{
		    case StageType.MIDBOSS:
			    _stageGrade = "midboss";
                // Midboss and normal stages show the last two digits of the code as their number,
                // e.g. a code ending in 07 shows 7; boss stages show none, and unknown types fall
                // back to normal.
                _txtStageNum.Text = (_stageCode % 100).ToString("N0");
                break;
		    case StageType.BOSS:
			    _stageGrade = "boss";
                _txtStageNum.Text = string.Empty;
                break;
            case StageType.NORMAL:
            default:
                _stageGrade = "normal";
                _txtStageNum.Text = (_stageCode % 100).ToString("N0");
                break;

		}

		// Names the object from the number and the code, e.g. "UIBtnStage7_" followed by the full
		// normal code.
		gameObject.name = GetDefaultName() + ((_stageCode % 100)).ToString() + "_" + _stageCode;

		bool isHardMode = Constants.StageTable.IsHardModeCode(stageCode);		

		SetState(isHardMode);
		SetQuest(isHardMode);

		ProcessStageAchives(stageCode);

		SetStageEvent();
	}

    public void ProcessStageAchives(int stageCode)
    {
        List<StageMissionData> _missionDatas = SingletonGameObjectBase<StageMissionManager>.Instance.GetStageMissionData(stageCode);

        // Three slots default to not cleared. A null list leaves all three in progress, and a list
        // longer than three would run past the array.
        bool[] _completeSlot = new bool[3];
        if (_missionDatas != null)
        {
            for (int i = 0; i < _missionDatas.Count; i++)
            {
                _completeSlot[i] = _missionDatas[i].IsClear();
            }
        }

        SetAchiveInfo(_completeSlot[0], _completeSlot[1], _completeSlot[2]);
    }

    protected void SetAchiveInfo(bool slot1, bool slot2, bool slot3)
    {
        if (_imgStageAchiveSlot1 != null)
        {
            if (slot1)
            {
                _imgStageAchiveSlot1.PlayAnim(SUCCESS);
            }
            else
            {
                _imgStageAchiveSlot1.PlayAnim(PROGRESS);
            }
        }

        if (_imgStageAchiveSlot2 != null)
        {
            if (slot2)
            {
                _imgStageAchiveSlot2.PlayAnim(SUCCESS);
            }
            else
            {
                _imgStageAchiveSlot2.PlayAnim(PROGRESS);
            }
        }

        if (_imgStageAchiveSlot3 != null)
        {
            if (slot3)
            {
                _imgStageAchiveSlot3.PlayAnim(SUCCESS);
            }
            else
            {
                _imgStageAchiveSlot3.PlayAnim(PROGRESS);
            }
        }
    }

    public void CheckBossImg()
    {
        // The boss icon is shown only when the stage is unlocked in the current mode and the boss
        // code is positive.
        int _curStageCode = _stageCode + (_isHardMode ? DeltaForHardMode : 0);
        int _bossCode = GetBossCode(_curStageCode);
        bool isExistUnlockStage = SingletonGameObjectBase<StageManager>.Instance.IsExistUnlockStage(_curStageCode);
        if (isExistUnlockStage && _bossCode > 0)
        {
            SetBossImg(_bossCode);
        }
        else
        {
            _imgBoss.gameObject.SetActive(false);
        }
    }

    public int GetBossCode(int currentStageCode)
    {
        int _bossCode = _defaultBossKey;
        // The default is returned when the stage code or its icon_monster_code column is missing
        // from the table.
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(currentStageCode) && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(currentStageCode, "icon_monster_code"))
        {
            _bossCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(currentStageCode, "icon_monster_code");
        }
        return _bossCode;
    }

    public void SetBossImg(int monsterCode)
    {
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(monsterCode, "icon_smallicon_key"))
        {
            _imgBoss.gameObject.SetActive(true);
            int pathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monsterCode, "icon_smallicon_key");
            ChangeSimpleSprite(_imgBoss, pathKey, 150, 150);
        }
        else
        {
            _imgBoss.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// The mission slots are filled twice here, first from the normal code and then by SetState
	/// from the mode-adjusted code; the second result is the one shown.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();

		SetStageEvent();
		ProcessStageAchives(_stageCode);
		SetState(_isHardMode);
	}

	public void SetStageEvent()
	{
		GetStageEvent();

		if(_curEventInfo.Count > 0)
		{
			_imgEvent.gameObject.SetActive(true);
			
			bool enableEvent = false;
			// Every active event overwrites the icon, so when several are active the last one in
			// the list wins; if none is active the icon is hidden.
			for(int i =0; i < _curEventInfo.Count; i++)
			{
				if(_curEventInfo[i]._IsUsing == true)
				{
					ChangeSimpleSprite(_imgEvent, _curEventInfo[i]._EventIconPathKey, 95, 95);
					enableEvent = true;
				}
			}

			if(enableEvent == false)
			{
				_imgEvent.gameObject.SetActive(false);
			}
		}
		else
		{
			_imgEvent.gameObject.SetActive(false);
		}
	}

	private void GetStageEvent()
	{
		_curEventInfo = SingletonGameObjectBase<EventManager>.Instance.GetEventInfoListByStageCode(_stageCode + (_isHardMode ? DeltaForHardMode : 0));
	}
	
	public int GetStageCode()
	{
		return _stageCode;
	}
	
	public void SetSelect(bool isSelect)
	{
		_imgSelect.gameObject.SetActive(isSelect);
		if (isSelect)
		{
			_imgSelect.PlayAnim(_stageGrade);
            // A select tween starts only when nothing is already tweening the button, so a
            // click-then-select chain started in OnClickStage is not restarted.
            if (!HOTween.IsTweening(_btnStage.transform))
            {
                PlaySelectAction(_btnStage.transform);
            }
		}
		else
		{
			StopClickAction(_btnStage.transform);
		}
	}
	
	public void SetState(bool isHardMode)
	{
		_isHardMode = isHardMode;

        _txtStageNum.gameObject.SetActive(true);

		int stageCode = _stageCode + ((isHardMode) ? DeltaForHardMode : 0);

        StringBuilder sb = new StringBuilder();
        sb.Append(_stageGrade);

	    if (_stageGrade == "boss")
	    {
	        CheckBossImg();
	    }


        // Each SetState call clears the selection highlight, so a selected button must be
        // reselected through SetSelect after a state change.
        _imgSelect.gameObject.SetActive(false);

		// Locked stages use the "_1" background and hide the number. Stage 610201001 is drawn
		// unlocked whatever StageManager reports. For example, an unlocked boss stage plays
		// "boss_0".
		if (SingletonGameObjectBase<StageManager>.Instance.IsExistUnlockStage(stageCode) == true || stageCode == 610201001) //////환영의 숲 스테이지 번호 하드코딩
		{
            sb.Append("_0");
		}
		else
		{
		    _txtStageNum.gameObject.SetActive(false);
            sb.Append("_1");
        }

        _imgStageBg.PlayAnim(sb.ToString());
        sb.Length = 0;

        ProcessStageAchives(stageCode);
	}

	public void SetQuest(bool isHardMode)
	{
		int resultState = 0;
		if(SingletonGameObjectBase<QuestManager>.Instance.IsQuestStage(_stageCode + (isHardMode ? DeltaForHardMode : 0),out resultState) == true)
		{
			// A quest stage with a non-negative state plays the animation named by that state,
			// e.g. 2 plays "2"; a negative state or a non-quest stage hides the marker.
			if(resultState >= 0)
			{
				_imgQuest.gameObject.SetActive(true);
				
				_imgQuest.PlayAnim( resultState.ToString() );
			}
			else
			{
				_imgQuest.gameObject.SetActive(false);
			}
		}
		else 
		{
			_imgQuest.gameObject.SetActive(false);
		}
	}


	//Input Ev
	protected void OnClickStage(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            // The click tween is given the select tween as its follow-up callback.
            PlayClickAction(_btnStage.transform, () => PlaySelectAction(_btnStage.transform));
			PlayUISound (UIConstants.UISound.select_stage);
			
            // The world map container is looked up once and cached. Selection is ignored while the
            // map is moving, and the map receives the normal code, not the mode-adjusted one.
            if(_Map == null) 
                _Map = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIWorldmap.GetDefaultName()) as UIWorldmap;

			if(_Map != null && _Map._isMoving == false)
			{
				_Map.SelectStage(_stageCode);
			}
		}
	}
}
