/*
 * Shows one alert entry as a tappable button. Init wires the tap handler and caches the label and
 * icon found under the child named UIBtnAlert. Setup fills them from the alert type's data, and a
 * tap passes the stored type to AlertManager. Init must run before Setup or Clear, since both use
 * the cached fields.
 */
using UnityEngine;
using System;

public class UIBtnAlert : UIContainerRoot
{
	protected SimpleSprite _imgAlertIcon;
	protected SpriteText _textMent;

	protected Constants.AlertType _alertType;

    protected UICtnAlert _alertContainer;

    public void Init(UICtnAlert alertContainer)
	{
        _alertContainer = alertContainer;

        UIContainerRoot.AddInputDelegate<UIButton>(transform, "UIBtnAlert", OnClickBtn);
        
        _textMent = UIContainerRoot.FindChildComponent<SpriteText>(transform.FindChild("UIBtnAlert"), "_textMent");
		_imgAlertIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(transform.FindChild("UIBtnAlert"), "_imgAlertIcon");
	}

	public void Setup(Constants.AlertType alertType)
	{
        _alertType = alertType;
		// The alert type's integer value is the lookup code for both the localized text and the
		// data table row that holds the icon key.
		_textMent.Text = LocalizationUtil.FindDescription((int)_alertType);
		GameUtil.AutoChangeSpriteText(_textMent as SpriteText, 240f, 27f, 14f);
		ChangeSimpleSprite(_imgAlertIcon, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)_alertType, "icon_img_key"), 83, 76);
        PlayClickAction(transform.FindChild("UIBtnAlert"));
	}

	public void Clear()
	{
		_alertType = Constants.AlertType.None;
		_textMent.Text = String.Empty;
		_imgAlertIcon.SetTexture(null);
	}

	private void OnClickBtn(ref POINTER_INFO ptr)
	{
		// Only taps act; press, release and other pointer events are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic);

			SingletonGameObjectBase<AlertManager>.Instance.Action(_alertType);
		}
	}
}
