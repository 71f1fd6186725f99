/*
 * Counts the hero's combo and turns it into fever points, pushing both to the HUD and over the
 * network. AddCombo raises the count, shows it, adds fever on every second hit and records the
 * stage maximum. ManualUpdate is polled: its first call loads the per-tick fever gain from the
 * hero, and later calls end the chain once the combo widget is hidden. StartFever fires only at a
 * full gauge, and ResetFever or OffFever empty it. UI containers are looked up lazily and cached
 * in fields, which Reset clears.
 */
using UnityEngine;

public class ComboManager
{
	#region member variable
	#region protected
	protected const int _checkPoint = 2;
	protected const float _defaultComboTime = 3f;
	protected const float _MaxFeverPoint = 100.0f;
	
	protected float _currentComboTickTime;
	protected bool _isFirst;
	protected float _feverTickPoint;
	protected float _feverSendTime;
	
	protected bool _isFever;
	protected int _feverCheckCount;
	protected int _addMpCount;
	protected bool _isInit;
	
	private UIPlayerStateBar _uiPlayerStateBar;
	private UISkillBar _uiSkillBar;
	private UICtnCombo _uiCtnCombo;
    private UIModePVPHUD _uiPVPHud;
	#endregion

	public int _CurComboCount
	{
		get;
		protected set;
	}
	public float _TotalFeverPoint
	{
		get;
		protected set;
	}
	
	public void AddCombo(bool caching)
    {
        // Both branches reset the window to three seconds and add one; the first-hit branch also
        // clears _isFirst.
        if (_isFirst)
        {
            _isFirst = false;
            _currentComboTickTime = _defaultComboTime;
            ++_CurComboCount;
        }
		else
		{
			_currentComboTickTime = _defaultComboTime;
            ++_CurComboCount;
		}
		
		// Caches the combo container after showing it, which ManualUpdate needs before it can
		// detect that the widget has been hidden.
		InvalidateComboUI(caching);

		// 피버 체크
		AddValueCheck();

		// 최대 콤보 체크 :: 필드 전투 정보 업데이트
		SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateMaximumCombo( _CurComboCount );
	}
	
	public ComboManager()
	{
		_CurComboCount = 0;
		Reset();
    }
	
	protected void Init()
	{
		Reset(); 
		
		_feverTickPoint = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._FeverCharge;
		_isInit = true;
	}
	
	public void ManualUpdate()
    {
		if(_isInit == false)
		{
			Init();
			return;
		}

		// A hidden combo widget ends the chain: the count and the fever progress reset, and the
		// next hit counts as the first.
		if(_uiCtnCombo != null && _uiCtnCombo.IsVisible == false)
		{
			_feverCheckCount = 0;
			_addMpCount = 0;
			_CurComboCount = 0;
			_isFirst = true;
		}
	}
	
	private void InvalidateComboUI( bool caching )
	{
		UICtnCombo.Show(_CurComboCount, caching);

		if(_uiCtnCombo == null)
			_uiCtnCombo = UICtnCombo._Container;
		
	}
	
	private void AddValueCheck()
	{
		if(_isFever)
			return;
		
		++_feverCheckCount;
		// For example, with a tick of 30, hits 2, 4 and 6 give 30, 60 and 90, and hit 8 gives 120,
		// which is clamped to 100. The 0.001 slack also snaps a value such as 99.9995 to 100.
		if(_feverCheckCount >= _checkPoint)
		{
			_feverCheckCount = 0;

			_TotalFeverPoint += _feverTickPoint;
			if(_TotalFeverPoint > (_MaxFeverPoint - 0.001f))
				_TotalFeverPoint = _MaxFeverPoint;

			InvalidateFeverUI();
		}
	}
	
	private void InvalidateFeverUI()
	{
		if(_uiPlayerStateBar == null)
		{
			_uiPlayerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPlayerStateBar.GetDefaultName()) as UIPlayerStateBar;
		}

		if(_uiPlayerStateBar != null)
			_uiPlayerStateBar.UpdateFever(_TotalFeverPoint);
		
		if( _uiPVPHud == null )
		{
			_uiPVPHud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePVPHUD.GetDefaultName()) as UIModePVPHUD;
		}
		
		if( _uiPVPHud != null )
		{
			_uiPVPHud.UpdateFever(_TotalFeverPoint);
		}

		NetProxy.PlayerProxy.Fury(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, _TotalFeverPoint);
	}
	
	public void StartFever()
	{
		// Needs a full gauge and no active fever. The gauge is not spent here.
		if(_TotalFeverPoint < _MaxFeverPoint)
			return;
		
		if(_isFever)
			return;
		
		_isFever = true;

		SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.AddUseRageCount(); // 분노 상승 횟수
		SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.StageClear_Area4, 1);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.StartFever();
		_feverCheckCount = 0;
	}
	
	public void ResetFever(bool remainCheck = false)
	{
		// With remainCheck, the gauge is cleared only while fever is active; without it, the gauge
		// and UI are always cleared.
		if(remainCheck)
		{
			if(_isFever)
			{
				OffFever();
			}
		}
		else
			OffFever();
		
		_feverCheckCount = 0;
		_isFever = false;
	}

	protected void OffFever()
	{
		_TotalFeverPoint = 0f;

		if(_uiPlayerStateBar == null)
		{
			_uiPlayerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPlayerStateBar.GetDefaultName()) as UIPlayerStateBar;
		}

		if(_uiPlayerStateBar != null)
			_uiPlayerStateBar.UpdateFever(0f);
		
		if( _uiPVPHud == null )
		{
			_uiPVPHud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePVPHUD.GetDefaultName()) as UIModePVPHUD;
		}
		
		if( _uiPVPHud != null )
		{
			_uiPVPHud.UpdateFever(0f);
		}

		NetProxy.PlayerProxy.Fury(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, 0);

		if(_uiSkillBar == null)
		{
			_uiSkillBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillBar.GetDefaultName()) as UISkillBar;
		}

		if(_uiSkillBar != null)
			_uiSkillBar.EndFever();
	}

	public void UpdateFever(float feverValue)
	{
		if(_uiPlayerStateBar != null)
			_uiPlayerStateBar.UpdateFever(feverValue);
		
		if( _uiPVPHud != null )
		{
			_uiPVPHud.UpdateFever(feverValue);
		}
		
		// Network sends are limited to one per 0.3 seconds while the HUD updates on every call. A
		// skipped value is not sent later.
		if(Time.realtimeSinceStartup > _feverSendTime)
		{
			NetProxy.PlayerProxy.Fury(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, feverValue);
			_feverSendTime = Time.realtimeSinceStartup + .3f;
		}
	}
	
	public void Reset()
	{
		// _uiSkillBar keeps its cached reference, and _feverTickPoint drops to zero until Init
		// reloads it.
		_uiCtnCombo = null;
		_uiPlayerStateBar = null;
        _uiPVPHud = null;
		
		_currentComboTickTime = 0;
		_isFirst = false;
		_CurComboCount = 0;
		
		_feverTickPoint = 0f;
		_isFever = false;
		_TotalFeverPoint = 0f;
		_feverCheckCount = 0;
		
		_addMpCount = 0;
	}
	
	#endregion
}
