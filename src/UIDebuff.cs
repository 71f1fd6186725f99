/*
 * Floats a status-effect panel under an actor, showing the effect's name, icon and remaining time.
 * Create binds the actor through Setup. Update then polls the actor every frame and lets SetDebuff
 * map its current abnormal type to a data table code. Name, color and icon are redrawn only when
 * that code changes. While time remains, the panel follows the actor and blinks during the last
 * second. Once time runs out or the type has no mapping, Off hides it and clears the remembered
 * code.
 */
using UnityEngine;
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;

public class UIDebuff : UIContainerBase
{
	protected Actor _actor;
	protected Vector3 _offSet;
	/// <summary>
	/// Returns the actor's remaining abnormal time, or 0 when there is no actor or the time is not
	/// positive, so callers can treat 0 as no effect.
	/// </summary>
	protected float _curAbnormalTime
	{
		get
		{
			if (_actor != null && _actor._CurAbnormalTime > 0)
				return _actor._CurAbnormalTime;
			return 0;
		}
	}

	protected PackedSprite _imgBg;
	protected SimpleSprite _imgDebuff;
	protected SpriteText _txtDebuffName;
	protected SpriteText _txtDebuffTime;
	protected SpriteText _txtDebuffTimeValue;

	protected Constants.AbnormalType _curAbnormal;
	/// <summary>
	/// Table code currently displayed, 0 when hidden; comparing against it keeps SetDebuff from
	/// reloading text and icon every frame.
	/// </summary>
	protected int _setBuffCode;

    public static string GetDefaultName() { return "UIDebuff"; }

    protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

    public static UIDebuff Create(Actor actor)
    {
		UIDebuff ui = UIContainerBase.Create<UIDebuff>(GetDefaultName(), 351103, false);
		ui.Setup(actor);

		return ui;
    }

	protected override void SetChild()
	{
		base.SetChild();
		_imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");
		_imgDebuff = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgDebuff");
		_txtDebuffName = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtDebuffName");
		_txtDebuffTime = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtDebuffTime");
		_txtDebuffTimeValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtDebuffTimeValue");
		_imgBg.gameObject.SetActive(false);
	}

    public void Setup(Actor actor)
    {
		_actor = actor;
		// Pushes the panel down by the actor's height; UpdatePosition adds this to the actor's
		// world position before converting to UI coordinates.
		_offSet = new Vector3(0, -actor._Height, 0);
		_txtDebuffTime.Text = LocalizationUtil.GetMent(920405101);
		_setBuffCode = 0;
	}

	/// <summary>
	/// Expects _curAbnormal to be set by the caller; types not listed here leave debuffCode at 0,
	/// which hides the panel through Off.
	/// </summary>
	public void SetDebuff()
	{
		int debuffCode = 0;
		switch (_curAbnormal)
		{
			case Constants.AbnormalType.Slow: debuffCode = 330130003; break;
			case Constants.AbnormalType.Slow_Ice: debuffCode = 330130017; break;
			case Constants.AbnormalType.Slow_Tree: debuffCode = 330130018; break;
			case Constants.AbnormalType.Stun: debuffCode = 330130001; break;
			case Constants.AbnormalType.Sleep: debuffCode = 330130004; break;
			case Constants.AbnormalType.Fear: debuffCode = 330130007; break;
			case Constants.AbnormalType.Stone: debuffCode = 330130008; break;
			case Constants.AbnormalType.Frozen: debuffCode = 330130019; break;
			case Constants.AbnormalType.Magnet: debuffCode = 330130009; break;
		}

		if (debuffCode > 0)
		{
			// Runs only when the effect changes. Going from Slow to Stun, for example, switches
			// the text color, resets the background to full opacity, shows it, and loads name and
			// icon from the new code's table row.
			if (_setBuffCode != debuffCode)
			{
				switch (_curAbnormal)
				{
					// The three slow variants share one color, and Magnet uses the same color as
					// Stun.
					case Constants.AbnormalType.Slow: _txtDebuffName.SetColor(new Color(100f / 255f, 245f / 255f, 158f / 255f)); break;
					case Constants.AbnormalType.Slow_Ice: _txtDebuffName.SetColor(new Color(100f / 255f, 245f / 255f, 158f / 255f)); break;
					case Constants.AbnormalType.Slow_Tree: _txtDebuffName.SetColor(new Color(100f / 255f, 245f / 255f, 158f / 255f)); break;
					case Constants.AbnormalType.Stun: _txtDebuffName.SetColor(new Color(1f, 238f / 255f, 96f / 255f)); break;
					case Constants.AbnormalType.Sleep: _txtDebuffName.SetColor(new Color(203f / 255f, 157f / 255f, 1f)); break;
					case Constants.AbnormalType.Fear: _txtDebuffName.SetColor(new Color(1f, 104f / 255f, 30f / 255f)); break;
					case Constants.AbnormalType.Stone: _txtDebuffName.SetColor(new Color(215f / 255f, 211f / 255f, 177f / 255f)); break;
					case Constants.AbnormalType.Frozen: _txtDebuffName.SetColor(new Color(1f / 255f, 254f / 255f, 251f / 255f)); break;
					case Constants.AbnormalType.Magnet: _txtDebuffName.SetColor(new Color(1f, 238f / 255f, 96f / 255f)); break;
				}

				_imgBg.SetColor(new Color(1f, 1f, 1f, 1f));
				_imgBg.gameObject.SetActive(true);
				int nameCode = (int)DataTable.Instance.GetData(debuffCode, "name_code");
				_txtDebuffName.Text = LocalizationUtil.GetMent(nameCode);
				_txtDebuffTimeValue.Text = _curAbnormalTime.ToString("0.0");
                int icon = (int)DataTable.Instance.GetData(debuffCode, "icon_img_key");
                // A non-positive icon key leaves the previous icon in place.
                if (icon > 0)
                {
					ChangeSimpleSprite(_imgDebuff, icon, 60, 60);
				}

				_setBuffCode = debuffCode;
			}
		}
		else
		{
			Off();
		}
	}

	protected void UpdatePosition()
	{
		if (_actor == null)
			return;

        Vector3 pos = UIControlManager.PositionToUICoordinate(_actor.transform.position + _offSet, _UIConainerInfo._UILayer);
		transform.position = pos;
	}

	void Update()
	{
		// A positive time also means _actor is set, since the property returns 0 without one.
		if (_curAbnormalTime > 0)
		{
			_curAbnormal = _actor._CurrentAbnormal;
			SetDebuff();
			if (_setBuffCode > 0)
			{
                UpdatePosition();
                _txtDebuffTimeValue.Text = _curAbnormalTime.ToString("0.0");
				// If the time climbs back to 1 or more, the blinking tween from the last second is
				// stopped.
				if (_curAbnormalTime >= 1 && HOTween.IsTweening(_imgBg))
				{
					HOTween.Kill(_imgBg);
				}

				// In the final second, a 0.4 second linear fade from full to 0.3 alpha starts,
				// restarting on every loop without end. The IsTweening check keeps a new tween
				// from stacking every frame.
				if (!HOTween.IsTweening(_imgBg) && _curAbnormalTime < 1)
				{
					_imgBg.SetColor(new Color(1f, 1f, 1f, 1f));

					Tweener tween = HOTween.To(_imgBg, 0.4f, new TweenParms().Prop("Color", new PlugColor(new Color(1f, 1f, 1f, 0.3f))).Ease(EaseType.Linear).Loops(-1, LoopType.Restart));
					_hotweenList.Add(tween);
				}
			}
		}
		else
		{
			Off();
		}
	}

    /// <summary>
    /// Clearing _setBuffCode makes the next SetDebuff call redraw, even if the same effect returns.
    /// </summary>
    protected void Off()
    {
		HOTween.Kill(_imgBg);
		_imgBg.gameObject.SetActive(false);
		_setBuffCode = 0;
	}
}
