/*
 * Shows a short item-pickup notice with the item name tinted by grade and an "obtained" label
 * placed beside it. SetChild finds the texts, _Start swaps the background sprite, and Init reads a
 * RootPopupInfo, destroying the popup if the info is of another type.
 */
using UnityEngine;
using Constants;

public class UIRootingPopup : UIUppercenterPopupBase
{
	private SpriteText _uiSpriteTextItemName;

	private SpriteText _uiSpriteTextGet;

	private SimpleSprite _uiSimpleSpriteBg;

	protected override void SetChild()
	{
		_container = base.transform.Find("Container");
		_uiSpriteTextItemName = UIContainerRoot.FindChildComponent<SpriteText>(_container, "UISpriteTextItemName");
		_uiSpriteTextGet = UIContainerRoot.FindChildComponent<SpriteText>(_container, "UISpriteTextGet");
		_uiSimpleSpriteBg = UIContainerRoot.FindChildComponent<SimpleSprite>(_container, "UISimpleSpriteBg");
	}

	protected override void _Start()
	{
		ChangeSimpleSprite(_uiSimpleSpriteBg, 150051, 818, 177);
	}

	protected override void Init()
	{
		RootPopupInfo rootPopupInfo = _popupInfo as RootPopupInfo;
		if (rootPopupInfo == null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
			return;
		}
		// Equals 1/255 and scales 0–255 channel values into Unity's 0–1 color range. Grades
		// outside 1–4 keep the text's existing color.
		float num = 0.003921569f;
		switch (rootPopupInfo._Grade)
		{
		case 1:
			_uiSpriteTextItemName.Color = new Color(221f * num, 235f * num, 246f * num);
			break;
		case 2:
			_uiSpriteTextItemName.Color = new Color(149f * num, 244f * num, 69f * num);
			break;
		case 3:
			_uiSpriteTextItemName.Color = new Color(60f * num, 162f * num, 241f * num);
			break;
		case 4:
			_uiSpriteTextItemName.Color = new Color(241f * num, 139f * num, 77f * num);
			break;
		}
		_uiSpriteTextItemName.Text = rootPopupInfo._ItemName + " X" + rootPopupInfo._Amount;
		_uiSpriteTextGet.Text = LocalizationUtil.GetMent(920401001);
		float totalWidth = _uiSpriteTextItemName.TotalWidth;
		float totalWidth2 = _uiSpriteTextGet.TotalWidth;
		float lineWidth = totalWidth + totalWidth2;
		// Each text is offset by half the other's width. For example, a name 200 wide and a label
		// 100 wide give the name x = -50 and the label x = 100.
		float x = (0f - lineWidth + totalWidth) * 0.5f;
		_uiSpriteTextItemName.transform.localPosition = new Vector3(x, _uiSpriteTextItemName.transform.localPosition.y, _uiSpriteTextItemName.transform.localPosition.z);
		x = (lineWidth - totalWidth2) * 0.5f;
		_uiSpriteTextGet.transform.localPosition = new Vector3(x, _uiSpriteTextGet.transform.localPosition.y, _uiSpriteTextGet.transform.localPosition.z);
	}
}
