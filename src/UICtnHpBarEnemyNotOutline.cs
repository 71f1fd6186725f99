/*
 * HP bar for ordinary enemies and escort NPCs, placed through the base class's Setup and position
 * update. Setup gives escort NPCs a fixed-size bar. For object codes that match the checks below
 * and carry a default buff, it shows a name built from the buff and the enemy, and keeps the bar
 * always on.
 */
using OBTARIX;
using UnityEngine;

public class UICtnHpBarEnemyNotOutline : UICtnHpBarBase
{
	private const float EscortNpcHpBarWidth = 108f;

	private const float EscortNpcHpBarHeight = 12f;

	protected SpriteText _uiTextName;

	/// <summary>
	/// Set only when the buffed name is shown; LateUpdate then bypasses the base LateUpdate and
	/// only keeps the position current.
	/// </summary>
	protected bool _alwaysOn;

	public static string GetDefaultName()
	{
		return "UICtnHpBarEnemyNotOutline";
	}

	protected override void SetFixedVisible()
	{
		_isFixedVisible = false;
	}

	protected override void SetChild()
	{
		_uiPackedSpriteProgressBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "UIPackedSpriteEnemyNotOutline");
		_uiTextName = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_uiTextName");
		_uiTextName.Text = string.Empty;
		_uiTextName.gameObject.SetActive(false);
		_uiProgressBar = UIContainerRoot.FindChildComponent<UIProgressBar>(_uiPackedSpriteProgressBarBg.transform, "UIProgressBarEnemyNotOutline");
	}

	public override void Setup(Actor actor, Vector3 offSet, float ratio)
	{
		base.Setup(actor, offSet);
		// num is the code's last three digits and num2 the code divided by 1000, rounded by
		// Convert.ToInt32; for 123101 they are 101 and 123.
		int num = actor._ObjectCode % 1000;
		int num2 = System.Convert.ToInt32(actor._ObjectCode * 0.001);
		// Escort NPCs get a fixed 108 by 12 bar and the vertical offset from EscortNpcUtil,
		// replacing the offSet.y passed in.
		if (actor is EscortNpc)
		{
			SetEscortNpcHpBar();
		}
		if (num == 101 || num2 == 480102)
		{
			_uiTextName.gameObject.SetActive(true);
			// The label is activated for matching codes even without a buff, but its text stays
			// empty unless the actor has a default buff.
			if (actor._DefaultBuffCode > 0)
			{
				int data;
				if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
				{
					data = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(actor._ObjectCode, "hard_data_code");
				}
				else
				{
					data = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(actor._ObjectCode, "easy_data_code");
				}
				string text = LocalizationUtil.FindName(data);
				string message = LocalizationUtil.FindName(actor._DefaultBuffCode);
				_uiTextName.Text = message + " " + text;
				_alwaysOn = true;
			}
		}
		// ratio scales the bar background uniformly, after any escort resize.
		_uiPackedSpriteProgressBarBg.transform.localScale = Vector3.one * ratio;
	}

	private void SetEscortNpcHpBar()
	{
		_offSet.y = EscortNpcUtil._EscortOffset;
		if ((bool)_uiPackedSpriteProgressBarBg)
		{
			_uiPackedSpriteProgressBarBg.SetSize(108f, 12f);
		}
		if ((bool)_uiProgressBar)
		{
			_uiProgressBar.SetSize(108f, 12f);
		}
	}

	public static UICtnHpBarEnemyNotOutline Create(Actor actor, Vector3 offSet, float ratio)
	{
		if (null == actor)
		{
			return null;
		}
		string strName = GetDefaultName() + actor._UniqueCode;
		UICtnHpBarEnemyNotOutline uICtnHpBarEnemyNotOutline = UIContainerBase.Create<UICtnHpBarEnemyNotOutline>(strName, 351090, false, null);
		uICtnHpBarEnemyNotOutline.Setup(actor, offSet, ratio);
		return uICtnHpBarEnemyNotOutline;
	}

	protected override void LateUpdate()
	{
		if (!_alwaysOn)
		{
			base.LateUpdate();
		}
		else
		{
			UpdatePosition();
		}
	}
}
