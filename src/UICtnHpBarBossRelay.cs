/*
 * Shows HP for relay bosses as a simpler five-segment gauge with no trailing effect bar and no
 * armor. Setup keeps at most two bars on screen by destroying the oldest when two already exist.
 * It then adds the new bar to a static list whose order sets each bar's vertical offset. Refresh
 * converts HP into a 0–5 segment value, and UpdateProgress recolors and renumbers the gauge when
 * the segment changes, calling itself once to set the fill.
 */
using OBTARIX;
using System.Collections.Generic;
using UnityEngine;

public class UICtnHpBarBossRelay : UICtnHpBarBase
{
	private const float OffsetY = -35f;
	private const float OffsetYChatIcon = -40f;
	private const int HealthBarCount = 5;
	private const int MaxViewHpBar = 2;
	private Transform _upperCenterContainer;
	private PackedSprite _imgBarBg;
	private PackedSprite _imgNumber;
	private PackedSprite _imgPrefix;
	private PackedSprite _barHpBg;
	private UIProgressBar _barHp;
	private SpriteText _txtName;
	private float _targetProgress;
	private float _currentProgress;
	private int _remainHealth = 0;

	private Color _Gauge1 = new Color(0.498f, 1f, 0f);
	private Color _Gauge2 = new Color(1f, 0.8078f, 0f);
	private Color _Gauge3 = new Color(1f, 0.2118f, 0.2118f);

	/// <summary>
	/// Shared by every relay bar in creation order; index 0 is the oldest, the one Setup removes
	/// first.
	/// </summary>
	private static List<UICtnHpBarBossRelay> _hpBarList = new List<UICtnHpBarBossRelay>();

	public static string GetDefaultName()
	{
		return "UICtnHpBarBossRelay";
	}

	public static UICtnHpBarBossRelay Create(Actor actor)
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
		UICtnHpBarBossRelay uICtnHpBarBoss = UIContainerBase.Create<UICtnHpBarBossRelay>(strName, 351245, false, null);
		uICtnHpBarBoss.Setup(actor);
		return uICtnHpBarBoss;
	}

	protected override void SetFixedVisible()
	{
		_isFixedVisible = true;
	}

	protected override void SetChild()
	{
		_upperCenterContainer = transform.FindChild("_upperCenterContainer");
		_imgBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgBarBg");
		_imgNumber = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgNumber");
		_imgPrefix = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgPrefix");
		_barHpBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_barHpBg");
		_barHp = UIContainerRoot.FindChildComponent<UIProgressBar>(_barHpBg.transform, "_barHp");
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_imgBarBg.transform, "_txtName");
	}

	/// <summary>
	/// Unlike the boss bar, the name always uses the easy data code, whatever the mode.
	/// </summary>
	public void Setup(Actor actor)
	{
		// With two bars already shown, the oldest is handed to UIControlManager for destruction
		// before this one is set up.
		if (2 <= _hpBarList.Count)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_hpBarList[0]._name, null);  
		}
		SetVisibleOption();
		UIContainerBase.SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
		_actor = actor;
		_targetProgress = 5f;
		_currentProgress = 5f;
		_remainHealth = 5;
		_uiProgressBar = _barHp;
		int data = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(actor._ObjectCode, "easy_data_code");
		string message = LocalizationUtil.FindName(data);
		if (0 < actor._DefaultBuffCode)
		{
			string message2 = LocalizationUtil.FindName(actor._DefaultBuffCode);
			message = message2 + " " + message;
		}
		_txtName.Text = message;
		_imgNumber.PlayAnim(_remainHealth.ToString());
		_barHp.Value = 1f;
		// Refresh runs before the bar joins _hpBarList, so Reposition gets the count of the bars
		// already there.
		Refresh();
		Reposition(_hpBarList.Count);
		_hpBarList.Add(this);
	}

	protected override void LateUpdate()
	{
	}

	public override void Refresh()
	{
		// Skipped while the actor is null or dead, leaving the last display in place.
		if (!(null == _actor) && !_actor._IsDie)
		{
			if (!IsVisible)
			{
				IsVisible = true;
			}
			// Example: 2700 of 5000 HP gives 2.7, segment 2 filled to 0.7.
			_targetProgress = _actor._CurrentHp / _actor._MaxHp * 5f;
			_currentProgress = _targetProgress;
			UpdateProgress();
		}
	}

	protected void CalculateProgress(float deltaTime)
	{
	}

	/// <summary>
	/// On a segment change the first pass recolors and shows the segment index plus one, or "5"
	/// when full, then calls itself; the second pass lands in the else branch and sets the fill.
	/// For 2.7 it shows "3" in _Gauge2 and fills to 0.7.
	/// </summary>
	protected void UpdateProgress()
	{
		int num = (int)Mathf.Clamp(_currentProgress, 0f, 5f);
		if (_remainHealth != num)
		{
			_remainHealth = num;
			string animationName;
			int remainHealth;
			switch (_remainHealth)
			{
			case 0:
				_barHp.SetColor(_Gauge3);
				_barHpBg.SetColor(_Gauge3);
				break;
			case 1:
			case 2:
				_barHp.SetColor(_Gauge2);
				_barHpBg.SetColor(_Gauge2);
				break;
			case 3:
			case 4:
			case 5:
				_barHp.SetColor(_Gauge1);
				_barHpBg.SetColor(_Gauge1);
				break;
			default:
				_barHp.SetColor(_Gauge1);
				_barHpBg.SetColor(_Gauge1);
				break;
			}
			if (_remainHealth > 0)
			{
				_imgNumber.gameObject.SetActive(true);
				string text;
				if (_remainHealth == 5)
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
			_barHp.Value = 1f;
			_targetProgress = _actor._CurrentHp / _actor._MaxHp * 5f;
			UpdateProgress();
		}
		else
		{
			// At 5 the fraction would be 0, so a full gauge is forced to 1.
			_barHp.Value = (_remainHealth >= 5) ? 1f : _currentProgress - (float)_remainHealth;
		}
	}

	/// <summary>
	/// Re-anchors to the upper center, then moves down 40 plus 35 per index from that position:
	/// index 0 by 40, index 1 by 75.
	/// </summary>
	protected void Reposition(int index)
	{
		UIContainerBase.SetAnchorPosition(_upperCenterContainer.transform, UIConstants.Anchor.Upper_Center);
		Vector3 localPosition = _upperCenterContainer.transform.localPosition;
		_upperCenterContainer.transform.localPosition = new Vector3(localPosition.x, localPosition.y + (float)index * -35f + -40f, localPosition.z);
	}

	protected override void DestroyContainerProccess()
	{
		_hpBarList.Remove(this);
		for (int i = 0; i < _hpBarList.Count; i++)
		{
			_hpBarList[i].Reposition(i);
		}
	}

	/// <summary>
	/// Destroys every remaining relay bar, skipping null entries, and empties the list.
	/// </summary>
	public static void Clear()
	{
		for (int i = 0; i < _hpBarList.Count; i++)
		{
			if (_hpBarList[i] != null)
			{
				_hpBarList[i].DestroyContainer();
			}
		}
		_hpBarList.Clear();
	}
}
