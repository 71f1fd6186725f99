/*
 * Shows a popup announcing the player's current VIP level with digit sprites, localized text, a
 * particle effect and a sound. Create reuses the registered instance if there is one, otherwise
 * builds a new container, and calls Setup in both cases, so a repeat call redraws the popup and
 * replays the effect. The Done button and the back input both close it through the same
 * OnClickDone path, and closing destroys the container.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class UIVipSystemPopup : UIContainerBase
{
	protected BTButton		_btnBg;
	protected PackedSprite		_imgTitle;
	protected PackedSprite			_imgVipLv0;
	protected PackedSprite			_imgVipLv1;
	protected SpriteText		_txtVipDescription;
	protected SpriteText		_txtVipLvGet;
	protected UIButton		_btnDone;
	protected SpriteText			_txtDone;
	protected UIParticleController _effect;

	public static string GetDefaultName()
	{
		string name = "UIVipSystemPopup";
		return name;
	}

	public static UIVipSystemPopup Create()
	{
		UIVipSystemPopup thisClass = null;
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIVipSystemPopup.GetDefaultName()))
        {
            thisClass = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVipSystemPopup.GetDefaultName()) as UIVipSystemPopup;
        }
        else
        {
            thisClass = UIContainerBase.Create<UIVipSystemPopup>(UIVipSystemPopup.GetDefaultName(), 351198, false);
        }
		
		thisClass.Setup();

		return thisClass;
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = true;
	}

	/// <summary>
	/// Back input behaves exactly like tapping Done.
	/// </summary>
	public override void OnInputBack()
	{
		OnClickDone();
	}

	protected override void _Awake()
	{
		Open();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		this._btnBg = FindChildComponent<BTButton>(this.transform, "_btnBg");
		this._imgTitle = FindChildComponent<PackedSprite>(this._btnBg.transform, "_imgTitle");
		this._imgVipLv0 = FindChildComponent<PackedSprite>(this._imgTitle.transform, "_imgVipLv0");
		this._imgVipLv1 = FindChildComponent<PackedSprite>(this._imgTitle.transform, "_imgVipLv1");
		this._txtVipDescription = FindChildComponent<SpriteText>(this._imgTitle.transform, "_txtVipDescription");
		this._txtVipLvGet = FindChildComponent<SpriteText>(this._imgTitle.transform, "_txtVipLvGet");
		this._btnDone = AddInputDelegate<UIButton>(this._btnBg.transform, "_btnDone", OnClickDone);
		this._txtDone = FindChildComponent<SpriteText>(this._btnDone.transform, "_txtDone");
	}

	public void Setup()
	{
		int vipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;

		string vipLevelMent = LocalizationUtil.GetMent(920264101);
		List<string> vipLevelMap = new List<string>();
		vipLevelMap.Add(vipLevel.ToString());

		Constants.StringReplace strReplacer = new Constants.StringReplace(vipLevelMent, vipLevelMap.ToArray());
		this._txtVipLvGet.Text = strReplacer._NewText;
		this._txtVipDescription.Text = LocalizationUtil.GetMent(920264102);
		this._txtDone.Text = LocalizationUtil.GetMent(920264103);

        // Levels of 10 and above use two sprites, tens and units, at x -50 and 50. Lower levels
        // use one centred sprite. Example: level 12 plays 1 and 2, while level 7 plays 7 at x 0
        // with the second sprite hidden.
        int tenthPlace = vipLevel / 10;

        if (tenthPlace > 0)
        {
            this._imgVipLv0.gameObject.SetActive(true);
            this._imgVipLv0.transform.localPosition = new Vector3(-50, -135, 0);
            ((AutoSpriteBase)this._imgVipLv0).PlayAnim(tenthPlace.ToString());
            this._imgVipLv1.gameObject.SetActive(true);
            ((AutoSpriteBase)this._imgVipLv1).PlayAnim((vipLevel % 10).ToString());
            this._imgVipLv1.transform.localPosition = new Vector3(50, -135, 0);
        }
        else
        {
            this._imgVipLv0.gameObject.SetActive(true);
            this._imgVipLv0.transform.localPosition = new Vector3(0, -135, 0);
            ((AutoSpriteBase)this._imgVipLv0).PlayAnim((vipLevel % 10).ToString());
            this._imgVipLv1.gameObject.SetActive(false);
        }

        // Started on every Setup, so a reused popup replays the effect and sound.
        DisplayEffect(true);

        PlayUISound(UIConstants.UISound.effect_vip);
    }

	/// <summary>
	/// Detargets other inputs for this pointer, then takes the shared close path.
	/// </summary>
	private void OnClickDone(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickDone();
		}
	}

	private void OnClickDone()
	{
		PlayClickAction(this._btnDone.transform);
		PlayUISound(UIConstants.UISound.button_return);
		Close();
	}

	/// <summary>
	/// Showing creates the effect on first use, turns it -90 degrees about Y, activates it and
	/// plays it. Hiding only deactivates it.
	/// </summary>
	public void DisplayEffect(bool isShow)
	{
		if(isShow)
		{
			if(this._effect == null)
			{
				CreateEffect();
			}

			if(this._effect != null)
			{
				this._effect.transform.localEulerAngles = new Vector3(0, -90, 0);
				this._effect.gameObject.SetActive(true);
				this._effect.Play();
			}
		}
		else
		{
			if(this._effect != null)
			{
				this._effect.gameObject.SetActive(false);
			}	
		}

	}

	
	/// <summary>
	/// Created only once, then registered in _UnloadPathKeyParticle under the same resource id it
	/// was created from.
	/// </summary>
	public void CreateEffect()
	{
		if(this._effect == null)
		{
			this._effect = CreateChild<UIParticleController>(transform, 567748, "UIVipSystemPopupEffect", new Vector3(0,50f,-10f));
			_UnloadPathKeyParticle.Add(this._effect, 567748);
		}
	}
}
