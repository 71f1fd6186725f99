/*
 * Shows a popup when the hero gains a normal or paragon level. It names the level and either the
 * feature that level unlocks or a greyed-out default message. Create builds the container and
 * calls Init, which fills in the text, restarts the particle effect and opens right away unless a
 * quest chapter start or end screen is up. In that case LateUpdate opens it once both screens are
 * gone. The OK button and the back key both close it. Closing destroys the particle, runs the
 * caller's callback and then removes the container.
 */
using System;
using System.Text;
using Constants;
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class UILevelUnlockPopup : UIContainerBase
{
	private Transform _container;
	private BTButton _imgBg;
	private PackedSprite _imgLine;
	private SpriteText _txtMassege;
	private SpriteText _txtLevel;
	private SpriteText _txtLevelUp;
	private SpriteText _txtNewFunsion;
	private UIButton _btnOk;
	private UIParticleController _uiLevelUnlockPopupParticle;
	private Action _closeCallback;

	public static string GetDefaultName()
	{
		return "UILevelUnlockPopup";
	}

	protected override void SetChild()
	{
		_container = transform.FindChild("_container");
		_imgBg = UIContainerRoot.FindChildComponent<BTButton>(_container, "_imgBg");
		_imgLine = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgLine");
		_txtMassege = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtMassege");
		_txtLevel = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtLevel");
		_txtLevelUp = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtLevelUp");
		_txtNewFunsion = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtNewFunsion");
		_btnOk = UIContainerRoot.AddInputDelegate<UIButton>(_container, "_btnOk", ClickOkButton);
		// The particle is spawned under the container at a fixed offset. It is registered in
		// _UnloadPathKeyParticle under the same key it was created with.
		_uiLevelUnlockPopupParticle = UIContainerRoot.CreateChild<UIParticleController>(_container, 567705, "UILevelUnlockPopupParticle", new Vector3(0f, 90f, -24f));
		_UnloadPathKeyParticle.Add(_uiLevelUnlockPopupParticle, 567705);
	}

	public static UILevelUnlockPopup Create(int level, LevelType levelType, Action closeCallback)
	{
		UILevelUnlockPopup uILevelUnlockPopup = Create<UILevelUnlockPopup>(GetDefaultName(), 351128);
		uILevelUnlockPopup.Init(level, levelType, closeCallback);
		return uILevelUnlockPopup;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickOk();
	}

	/// <summary>
	/// The level type picks the background input state, the line animation frame, the data table
	/// base key and the colour and format of the level text. Any value other than Paragon takes the
	/// normal branch.
	/// </summary>
	public void Init(int level, LevelType levelType, Action closeCallback)
	{
		var stringBuilder = new StringBuilder();
		int num = 0;
		switch (levelType)
		{
		case LevelType.Paragon:
			_imgBg.controlIsEnabled = false;
			_imgLine.PlayAnim("1");
			// The row key is the base plus the level, so a paragon level of 5 reads row 310210005.
			// If the row has no contents_text, num stays 0 and the default-message branch below
			// runs.
			if (SingletonGameObjectBase<DataTable>.Instance.HasData(310210000 + level, "contents_text"))
			{
				num = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(310210000 + level, "contents_text");
			}
			stringBuilder.Append("[#DE62F4]");
			var replace = new StringReplace(LocalizationUtil.GetMent(920208102), level.ToString());
			stringBuilder.Append(replace._NewText);
			_txtLevel.Text = stringBuilder.ToString();
			// Clearing the builder here keeps the text of one branch from carrying over into later
			// use.
			stringBuilder.Length = 0;
			break;
		case LevelType.Normal:
		default:
			_imgBg.controlIsEnabled = true;
			_imgLine.PlayAnim("0");
			if (SingletonGameObjectBase<DataTable>.Instance.HasData(310110000 + level, "contents_text"))
			{
				num = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(310110000 + level, "contents_text");
			}
			stringBuilder.Append("[#FFFFFF]");
			// The "N0" format adds group separators for the current culture and drops decimals.
			stringBuilder.Append(level.ToString("N0"));
			stringBuilder.Append("  ");
			stringBuilder.Append(LocalizationUtil.GetMent(920208002));
			_txtLevel.Text = stringBuilder.ToString();
			stringBuilder.Length = 0;
			break;
		}
		_closeCallback = closeCallback;
		_txtLevelUp.Text = LocalizationUtil.GetMent(920208001);
		// A positive contents_text value is used directly as a localization code for the unlock
		// message.
		if (num > 0)
		{
			_txtNewFunsion.gameObject.SetActive(true);
			_txtNewFunsion.Text = LocalizationUtil.GetMent(920208003);
			_txtMassege.Text = LocalizationUtil.GetMent(num);
		}
		else
		{
			_txtNewFunsion.gameObject.SetActive(false);
			_txtMassege.Text = LocalizationUtil.GetMent(920208005);
			_txtMassege.SetColor(new Color(0.5f, 0.5f, 0.5f));
		}
		_btnOk.Text = LocalizationUtil.GetMent(920208004);
		if ((bool)_uiLevelUnlockPopupParticle)
		{
			// Stopping before playing restarts the effect from the beginning, even if it is
			// already running.
			_uiLevelUnlockPopupParticle.Stop();
			_uiLevelUnlockPopupParticle.Play();
		}
		// When a chapter start or end screen exists, only the visual container is hidden. The
		// popup stays alive, and LateUpdate opens it later.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestChapterStart.GetDefaultName())
			|| SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestChapterEnd.GetDefaultName()))
		{
			_container.gameObject.SetActive(false);
		}
		else
		{
			Open();
		}
	}

	private void LateUpdate()
	{
		// This polls every frame. It calls Open only while the popup is not open and neither
		// chapter screen exists.
		if (!_isOpened && !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestChapterStart.GetDefaultName())
			&& !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestChapterEnd.GetDefaultName()))
		{
			Open();
		}
	}

	protected override void OpenProccess()
	{
		_container.gameObject.SetActive(true);
		// The panel starts at 80% scale and grows to full size over 0.2 s with an overshooting
		// ease. The click sound plays when the tween finishes.
		_container.localScale = new Vector3(0.8f, 0.8f, 1f);
		var item = HOTween.To(_container, 0.2f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))
			.Ease(EaseType.EaseOutBack)
			.OnComplete(OnCompleteOpen));
		// Adding the tween to _hotweenList hands it to the base class's tween bookkeeping.
		_hotweenList.Add(item);
	}

	public void OnCompleteOpen()
	{
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_vip);
	}

	protected void ClickOkButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Only a tap counts. Other pointers are detargeted before the popup closes.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickOk();
		}
	}

	private void OnClickOk()
	{
		UIContainerRoot.PlayClickAction(_btnOk.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		Close();
	}

	protected override void CloseProccess()
	{
		if (_uiLevelUnlockPopupParticle != null)
		{
			// The particle is destroyed before the callback runs, and the container is removed
			// last.
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_uiLevelUnlockPopupParticle.gameObject);
		}
		if (_closeCallback != null)
		{
			_closeCallback();
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
	}
}
