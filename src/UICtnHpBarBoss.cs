/*
 * Shows a boss's HP as a five-segment gauge at the upper center of the screen, with an armor bar
 * and a delayed effect bar that trails HP loss. Create builds the container and calls Setup. Setup
 * resets the gauge to full, fills in the name, calls Refresh, then adds the bar to a static list
 * that decides its vertical slot. Refresh turns HP into a 0–5 segment value, drives the effect
 * tween and calls UpdateProgress. UpdateProgress recolors and renumbers the gauge when the segment
 * changes, then calls itself once to set the fill. Removing a bar repositions every remaining one
 * so the stack has no gaps.
 */
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;
using UnityEngine;

public class UICtnHpBarBoss : UICtnHpBarBase
{
	/// <summary>
	/// Vertical spacing between stacked boss bars; Reposition multiplies it by the bar's index in
	/// _hpBarList.
	/// </summary>
	protected const float _offsetY = -80f;

	/// <summary>
	/// Seconds the effect bar's tween takes in UpdateEffectBar to catch up to the new HP.
	/// </summary>
	public float _gaugeDelay = 1.2f;

	/// <summary>
	/// HP in segment units, CurrentHp / MaxHp * 5, so 0 to 5 while HP stays within MaxHp; the
	/// integer part picks the segment and the fraction is the fill.
	/// </summary>
	private float _targetProgress;

	private float _currentProgress;

	/// <summary>
	/// Segment value the effect bar is heading to; OnCompleteEffectBar sets it to _currentProgress
	/// once the tween ends.
	/// </summary>
	private float _effectTargetValue;

	private ShakeSupporter _shakeSupporter;

	protected const int _healthbarCount = 5;

	/// <summary>
	/// Segment index shown last, 0 to 5; UpdateProgress compares it with the floor of
	/// _currentProgress to detect a segment change.
	/// </summary>
	protected int _remainHealth = 0;

	protected Transform _upperCenterContainer;

	/// <summary>
	/// Shared by every boss bar; the order in this list is the stacking order used by Reposition.
	/// </summary>
	protected static List<UICtnHpBarBoss> _hpBarList = new List<UICtnHpBarBoss>();

	protected PackedSprite _imgBarBg;

	protected PackedSprite _imgNumber;

	protected PackedSprite _imgPrefix;

	protected UIProgressBar _barBossBg;

	protected UIProgressBar _barBossEffect;

	protected UIProgressBar _barBoss;

	protected SpriteText _txtBoss;

	protected UIParticleController _particle_glow_small;

	protected UIParticleController _particle_glow_big;

	protected Animation _gaugeAni;

	protected PackedSprite _imgArmorBarBg;

	protected UIProgressBar _progressArmor;

	/// <summary>
	/// _Gauge1 colors segments 3 to 5, _Gauge2 segments 1 and 2, and _Gauge3 segment 0; each Effect
	/// color goes on the trailing bar.
	/// </summary>
	public Color _Gauge1 = new Color(0.498f, 1f, 0f);

	public Color _Gauge1Effect = new Color(0.9608f, 1f, 0.2549f);

	public Color _Gauge2 = new Color(1f, 0.8078f, 0f);

	public Color _Gauge2Effect = new Color(0.9608f, 1f, 0.2549f);

	public Color _Gauge3 = new Color(1f, 0.2118f, 0.2118f);

	public Color _Gauge3Effect = new Color(0.9608f, 1f, 0.2549f);

	/// <summary>
	/// Last armor ratio a tween was started for; starting at -1 makes the first UpdateArmorProgress
	/// call tween to any non-negative ratio.
	/// </summary>
	protected float _progressTargetVal = -1f;

	public static string GetDefaultName()
	{
		return "UICtnHpBarBoss";
	}

	protected override void SetFixedVisible()
	{
		_isFixedVisible = true;
	}

	protected override void SetChild()
	{
		// Lookups follow the prefab nesting, where _barBoss lives under _barBossEffect, which
		// lives under _barBossBg, so each parent must be found first; _gaugeAni is the Animation
		// on _imgBarBg that plays gauge_boss_small and gauge_boss_big.
		_upperCenterContainer = transform.FindChild("_upperCenterContainer");
		_imgBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgBarBg");
		_imgNumber = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgNumber");
		_imgPrefix = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgPrefix");
		_barBossBg = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgBarBg.transform, "_barBossBg");
		_barBossEffect = UIContainerRoot.FindChildComponent<UIProgressBar>(_barBossBg.transform, "_barBossEffect");
		_barBoss = UIContainerRoot.FindChildComponent<UIProgressBar>(_barBossEffect.transform, "_barBoss");
		_txtBoss = UIContainerRoot.FindChildComponent<SpriteText>(_imgBarBg.transform, "_txtBoss");
		_gaugeAni = _imgBarBg.GetComponent<Animation>();
		_imgArmorBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgArmorBarBg");
		_progressArmor = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgArmorBarBg.transform, "_progressArmor");
	}

	/// <summary>
	/// Must run before Refresh can work, since it assigns _actor and sets _remainHealth to 5 so
	/// UpdateProgress starts from a full gauge. The slot index is the list count before this bar is
	/// added, so the first boss gets index 0.
	/// </summary>
	public void Setup(Actor actor)
	{
		SetVisibleOption();
		DisplayBigEffect(false);
		DisplaySmallEffect(false);
		UIContainerBase.SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
		_actor = actor;
		_targetProgress = 5f;
		_currentProgress = 5f;
		_remainHealth = _healthbarCount;
		_uiProgressBar = _barBoss;
		// The name comes from the data table's easy code, replaced by the hard code in hard mode;
		// a default buff's name is put in front with a space.
		int data = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(actor._ObjectCode, "easy_data_code"); 
		if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
		{
			data = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(actor._ObjectCode, "hard_data_code");
		}
		string message = LocalizationUtil.FindName(data);
		_txtBoss.Text = message;
		if (actor._DefaultBuffCode > 0)
		{
			string message2 = LocalizationUtil.FindName(actor._DefaultBuffCode);
			_txtBoss.Text = message2 + " " + message;
		}
		_imgNumber.PlayAnim(_remainHealth.ToString());
		_barBoss.Value = 1f;
		_barBossEffect.Value = 1f;
		_barBossBg.Value = 1f;
		Refresh();
		Reposition(_hpBarList.Count);
		_hpBarList.Add(this);
		// Shake relies on this component, so it cannot be used before Setup.
		_shakeSupporter = base.gameObject.AddComponent<ShakeSupporter>();
		_barBossEffect.SetColor(new Color(0.9608f, 1f, 0.2549f));
	}

	/// <summary>
	/// Returns null for a missing actor or one whose _ObjectCode is 0. The container name joins the
	/// default name, the actor's unique code and the current bar count.
	/// </summary>
	public static UICtnHpBarBoss Create(Actor actor)
	{
		if (null == actor)
		{
			return null;
		}
		if (actor._ObjectCode == 0)
		{
			return null;
		}
		string strName = GetDefaultName() + "_" + actor._UniqueCode + "_" + _hpBarList.Count;
		UICtnHpBarBoss uICtnHpBarBoss = UIContainerBase.Create<UICtnHpBarBoss>(strName, 351089, false, null);
		uICtnHpBarBoss.Setup(actor);
		return uICtnHpBarBoss;
	}

	/// <summary>
	/// Overrides the base LateUpdate with nothing, so this bar changes only through Refresh.
	/// </summary>
	protected override void LateUpdate()
	{
	}

	public override void Refresh()
	{
		// Does nothing while _actor is null or dead, so a killed boss keeps its last display.
		if (!(null == _actor) && !_actor._IsDie)
		{
			if (!IsVisible)
			{
				IsVisible = true;
			}
			// Example: 3400 of 5000 HP gives 0.68 * 5 = 3.4, segment 3 with a 0.4 fill.
			_targetProgress = _actor._CurrentHp / _actor._MaxHp * (float)_healthbarCount;
			// On loss or no change the effect bar tweens down to the new fill, leaving a trailing
			// strip; on healing the tween is stopped and both bars jump straight to the new fill.
			if (_targetProgress <= _currentProgress)
			{
				UpdateEffectBar(_currentProgress, _targetProgress);
			}
			else
			{
				HOTween.Kill(_barBossEffect);
				int num = (int)Mathf.Clamp(_targetProgress, 0f, _healthbarCount);
				_barBoss.Value = _targetProgress - (float)num;
				_barBossEffect.Value = _targetProgress - (float)num;
			}
			_effectTargetValue = _targetProgress;
			_currentProgress = _targetProgress;
			UpdateProgress();
			UpdateArmorProgress();
		}
	}

	protected void CalculateProgress(float deltaTime)
	{
	}

	/// <summary>
	/// Runs twice when a segment boundary is crossed. The first pass sees the new floor differ from
	/// _remainHealth, updates color, number and bars, then calls itself; the second pass finds them
	/// equal and sets the _barBoss fill. Example: going from 4.2 to 3.4, the first pass shows "4"
	/// and tweens the effect bar to 0.4, and the second sets _barBoss to 0.4.
	/// </summary>
	protected void UpdateProgress()
	{
		int num = (int)Mathf.Clamp(_currentProgress, 0f, _healthbarCount);
		if (_remainHealth == num)
		{
			_gaugeAni.Play("gauge_boss_small");
			// At exactly 5 the fraction is 0, so a full gauge is forced to 1 instead.
			if (_remainHealth == _healthbarCount)
			{
				_barBoss.Value = 1f;
			}
			else
			{
				_barBoss.Value = Mathf.Min(1f, _currentProgress - (float)_remainHealth);
			}
		}
		else
		{
			// True when the segment went up, that is when HP was regained across a boundary.
			bool flag = false;
			if (num > _remainHealth)
			{
				flag = true;
			}
			_remainHealth = num;
			string animationName;
			int remainHealth;
			switch (_remainHealth)
			{
			case 0:
				_barBoss.SetColor(_Gauge3);
				_barBossBg.SetColor(_Gauge3);
				_barBossEffect.SetColor(_Gauge3Effect);
				break;
			case 1:
			case 2:
				_barBoss.SetColor(_Gauge2);
				_barBossBg.SetColor(_Gauge2);
				_barBossEffect.SetColor(_Gauge2Effect);
				break;
			case 3:
			case 4:
			case 5:
				_barBoss.SetColor(_Gauge1);
				_barBossBg.SetColor(_Gauge1);
				_barBossEffect.SetColor(_Gauge1Effect);
				break;
			default:
				_barBoss.SetColor(_Gauge1);
				_barBossBg.SetColor(_Gauge1);
				_barBossEffect.SetColor(_Gauge1Effect);
				break;
			}
			// The number shown is one above the segment index, except at 5 where it stays "5"; at
			// segment 0 the number and prefix are hidden.
			if (_remainHealth > 0)
			{
				_imgNumber.gameObject.SetActive(true);
				string text;
				if (_remainHealth == _healthbarCount)
				{
					text = "5";
				}
				else
				{
					remainHealth = _remainHealth + 1;
					text = remainHealth.ToString();
				}
				animationName = text;
				_imgNumber.PlayAnim(animationName);
				_imgPrefix.gameObject.SetActive(true);
			}
			else
			{
				_imgNumber.gameObject.SetActive(false);
				_imgPrefix.gameObject.SetActive(false);
			}
			_gaugeAni.Play("gauge_boss_big");
			_targetProgress = _actor._CurrentHp / _actor._MaxHp * (float)_healthbarCount;
			// Going down, both bars refill to 1 for the new segment and the effect bar tweens to
			// the fraction of _effectTargetValue.
			if (!flag)
			{
				_barBoss.Value = 1f;
				_barBossEffect.Value = 1f;
				UpdateEffectBar(_currentProgress, _effectTargetValue);
			}
			else
			{
				// Going up, any running effect tween is stopped; a full gauge is pinned to exactly
				// 5, otherwise both bars take the new fraction at once.
				HOTween.Kill(_barBossEffect);
				if (_remainHealth == _healthbarCount)
				{
					_barBoss.Value = 1f;
					_barBossEffect.Value = 1f;
					_targetProgress = (_currentProgress = _healthbarCount);
				}
				else
				{
					num = (int)Mathf.Clamp(_targetProgress, 0f, _healthbarCount);
					_barBoss.Value = _targetProgress - (float)num;
					_barBossEffect.Value = _targetProgress - (float)num;
				}
				_effectTargetValue = _targetProgress;
			}
			UpdateProgress();
		}
		// Runs after each pass, so the small glow is created on the first update and replayed on
		// later ones.
		DisplaySmallEffect(true);
	}

	/// <summary>
	/// Hides the armor bar when the armor maximum is zero or less. Otherwise it tweens
	/// _progressArmor to Cur / Max only when that ratio changed, with an ease-out curve: over 0.3
	/// seconds when armor is full, 0.5 seconds otherwise.
	/// </summary>
	public void UpdateArmorProgress()
	{
		if (_actor.armor.Max <= 0f)
		{
			_imgArmorBarBg.gameObject.SetActive(false);
			return;
		}
		float armorRatio = _actor.armor.Cur / _actor.armor.Max;
		if (_progressTargetVal != armorRatio)
		{
			float duration;
			if (_actor.armor.Cur == _actor.armor.Max)
			{
				duration = 0.3f;
				_progressTargetVal = 1f;
			}
			else
			{
				duration = 0.5f;
				_progressTargetVal = _actor.armor.Cur / _actor.armor.Max;
			}
			// Killing tweens on _progressArmor first keeps an older tween from fighting the new
			// one over the same Value; the new tween is kept in _hotweenList.
			HOTween.Kill(_progressArmor);
			Tweener item = HOTween.To(_progressArmor, duration, new TweenParms().Prop("Value", _progressTargetVal).Ease(EaseType.EaseOutExpo));
			_hotweenList.Add(item);
		}
	}

	/// <summary>
	/// Only the fractional part of targetValue is tweened, because each bar shows one segment; for
	/// 3.4 the effect bar goes to 0.4 over _gaugeDelay seconds.
	/// </summary>
	protected void UpdateEffectBar(float curValue, float targetValue)
	{
		HOTween.Kill(_barBossEffect);
		int num = (int)Mathf.Clamp(targetValue, 0f, _healthbarCount);
		Tweener item = HOTween.To(_barBossEffect, _gaugeDelay, new TweenParms().Prop("Value", targetValue - (float)num).OnComplete(OnCompleteEffectBar));
		_hotweenList.Add(item);
	}

	/// <summary>
	/// Once the trailing bar has caught up, the effect target is brought in line with the HP shown.
	/// </summary>
	protected void OnCompleteEffectBar()
	{
		_effectTargetValue = _currentProgress;
	}

	/// <summary>
	/// Places the bar at y = -330 + index * -80, keeping x and z: index 0 sits at -330 and index 2
	/// at -490.
	/// </summary>
	protected void Reposition(int index)
	{
		_upperCenterContainer.transform.localPosition = new Vector3(_upperCenterContainer.transform.localPosition.x, -330f + (float)index * _offsetY, _upperCenterContainer.transform.localPosition.z);
	}

	/// <summary>
	/// Reassigns indices after removal so the remaining bars close up; a bar at index 2 moves to
	/// index 1 when the one at 1 goes.
	/// </summary>
	protected override void DestroyContainerProccess()
	{
		_hpBarList.Remove(this);
		for (int i = 0; i < _hpBarList.Count; i++)
		{
			_hpBarList[i].Reposition(i);
		}
	}

	/// <summary>
	/// Shakes the bar on the Y axis through the ShakeSupporter added in Setup; shakeTick and
	/// shakeType pass through unchanged.
	/// </summary>
	public void Shake(float totalShakeTime, float maxShakeDelta, float shakeTick = 0.1f, ShakeSupporter.ShakeType shakeType = ShakeSupporter.ShakeType.Constant)
	{
		_shakeSupporter.ShakeStart(totalShakeTime, maxShakeDelta, shakeTick, shakeType, ShakeSupporter.VerticalAxis.Y);
	}

	/// <summary>
	/// The glow is created only on the first show; hiding just deactivates it and does nothing if
	/// it was never made.
	/// </summary>
	public void DisplayBigEffect(bool isShow)
	{
		if (isShow)
		{
			if (_particle_glow_big == null)
			{
				CreateBigEffect();
			}
			_particle_glow_big.gameObject.SetActive(true);
			_particle_glow_big.Play();
		}
		else if (_particle_glow_big != null)
		{
			_particle_glow_big.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The particle is made as a child of _imgBarBg and registered in _UnloadPathKeyParticle under
	/// the same key it was created from. It then gets unit scale and a 180-degree turn about Y.
	/// </summary>
	public void CreateBigEffect()
	{
		if (_particle_glow_big == null)
		{
			_particle_glow_big = UIContainerRoot.CreateChild<UIParticleController>(_imgBarBg.transform, 567720, "UIHpBarBossBig", new Vector3(0f, -2f, -54f));
			if (null != _particle_glow_big)
			{
				_UnloadPathKeyParticle.Add(_particle_glow_big, 567720);
			}
			_particle_glow_big.transform.localScale = new Vector3(1f, 1f, 1f);
			_particle_glow_big.transform.localEulerAngles = new Vector3(0f, -180f, 0f);
		}
	}

	/// <summary>
	/// Same lazy create-then-play pattern as DisplayBigEffect, for the small glow that
	/// UpdateProgress shows after each update.
	/// </summary>
	public void DisplaySmallEffect(bool isShow)
	{
		if (isShow)
		{
			if (_particle_glow_small == null)
			{
				CreateSmallEffect();
			}
			_particle_glow_small.gameObject.SetActive(true);
			_particle_glow_small.Play();
		}
		else if (_particle_glow_small != null)
		{
			_particle_glow_small.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Matches CreateBigEffect, using the small glow's own key and name.
	/// </summary>
	public void CreateSmallEffect()
	{
		if (_particle_glow_small == null)
		{
			_particle_glow_small = UIContainerRoot.CreateChild<UIParticleController>(_imgBarBg.transform, 567721, "UIHpBarBossSmall", new Vector3(0f, -2f, -54f));
			if (null != _particle_glow_small)
			{
				_UnloadPathKeyParticle.Add(_particle_glow_small, 567721);
			}
			_particle_glow_small.transform.localScale = new Vector3(1f, 1f, 1f);
			_particle_glow_small.transform.localEulerAngles = new Vector3(0f, -180f, 0f);
		}
	}
}
