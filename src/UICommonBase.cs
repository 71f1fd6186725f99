/*
 * Builds the shared top bar for a full-screen menu: a back button, a title text and up to four
 * currency counters, all placed under the menu's own object. Create or CreateFromCode loads the
 * prefab, runs Setup or SetupCode, and adds the bar to UIControlManager's property list, so
 * IRefreshProperty can reach it; Close removes it from that list. Setup parents the bar, fills the
 * title, builds a counter for each requested slot and then refreshes their values. The counter
 * fields are also layout state, because GetPropertyPosition checks which counters already exist.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UICommonBase : UIContainerRoot, IUIProperty
{
	protected const float _FourthPropertyWhenTitlePositionX = -385f;

	/// <summary>
	/// Full-screen button behind the bar; DefaultSetting sizes and rescales it.
	/// </summary>
	protected UIButton _btnBg;
	protected Transform _upperCenterContainer;
	public UIButton _btnPre;
	protected BTButton _btnTitleBg;
	protected PackedSprite _imgTitleBg;
	protected SpriteText _txtTitle;

	/// <summary>
	/// Its ToString is the key used to find the parent container and to close it when no close
	/// action is set.
	/// </summary>
	protected UIConstants.TitleUI _curUI;
	/// <summary>
	/// When set, a back tap runs this instead of closing the container named after _curUI.
	/// </summary>
	protected System.Action _closeAction;

	/// <summary>
	/// Each counter field stays null until SetProperty creates it for a slot, and the null checks
	/// in RefreshProperty and PlayPropertyAnim depend on that.
	/// </summary>
	protected UIBtnTitleHeroCoin _heroCoin;
	protected UIBtnTitleGem _gem;
	protected UIBtnTitleGold _gold;
	protected UIBtnTitleStamina _stamina;
	protected UIBtnTitleGs _gs;
	protected UIBtnTitlePowder _powder;
	protected UIBtnTitleSoulStone _soulstone;
	protected UIBtnTitlePremiumPowder _premiumPowder;
	protected UIBtnTitleStageInstant _stageInstant;
	protected UIBtnTitleAsyncLeagueCoin _asyncLeagueCoin;
	protected UIBtnTitleSyncCoin _syncCoin;

	/// <summary>
	/// Stays null if no registered container or scene object matches _curUI; the bar is then left
	/// unparented and unpositioned.
	/// </summary>
	protected GameObject _parentUIObj;
	public static UICommonBase Create(UIConstants.TitleUI curUI, UIConstants.Property lastFirst = UIConstants.Property.None, UIConstants.Property lastSecond = UIConstants.Property.None, UIConstants.Property lastThird = UIConstants.Property.None, UIConstants.Property lastFourth = UIConstants.Property.None, System.Action closeAction = null)
	{
		// Both factories load the same prefab resource and differ only in where the title comes
		// from.
		GameObject go = ResourceManager.Instance.LoadResource(351038) as GameObject;
		UICommonBase cs = go.GetComponent<UICommonBase>();
		cs.Setup(curUI, lastFirst, lastSecond, lastThird, lastFourth, closeAction);
		// Close removes the bar from this list again.
		UIControlManager.Instance.AddPropertyList(cs);
		return cs;
	}

	public static UICommonBase CreateFromCode(UIConstants.TitleUI curUI, int titleCode, UIConstants.Property lastFirst, UIConstants.Property lastSecond, UIConstants.Property lastThird, UIConstants.Property lastFourth, System.Action closeAction)
	{
		GameObject go = ResourceManager.Instance.LoadResource(351038) as GameObject;
		UICommonBase cs = go.GetComponent<UICommonBase>();
		// The title comes from titleCode here, while curUI still chooses the parent and the
		// default close target.
		cs.SetupCode(curUI, titleCode, lastFirst, lastSecond, lastThird, lastFourth, closeAction);
		UIControlManager.Instance.AddPropertyList(cs);
		return cs;
	}

	public static string GetDefaultName()
	{
		return "UICommonBase";
	}

	private void Awake()
	{
		// Setup and DefaultSetting use _btnBg, _upperCenterContainer and _txtTitle, so these
		// lookups must have run first.
		SetChild();
	}
	public override void Close()
	{
		base.Close();
		UIControlManager.Instance.RemovePropertyList(this);
	}
	private void SetChild()
	{
		_btnBg = FindChildComponent<UIButton>(transform, "_btnBg");
		_upperCenterContainer = transform.FindChild("_upperCenterContainer");
		// The back button is the only child wired to input; taps go to OnClickPre.
		_btnPre = AddInputDelegate<UIButton>(_upperCenterContainer, "_btnPre", new EZInputDelegate(OnClickPre));
		_btnTitleBg = FindChildComponent<BTButton>(_upperCenterContainer, "_btnTitleBg");
		_imgTitleBg = FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgTitleBg");
		// The title text is looked up under the title image, not directly under the container.
		_txtTitle = FindChildComponent<SpriteText>(_imgTitleBg.transform, "_txtTitle");
	}
	// Setup 함수는 상위에서 명시적으롤 실행 시켜야합니다.
	public void Setup(UIConstants.TitleUI curUI, UIConstants.Property lastFirst, UIConstants.Property lastSecond, UIConstants.Property lastThird, UIConstants.Property lastFourth, System.Action closeAction)
	{
		// Order matters: DefaultSetting must set _parentUIObj before SetProperty passes it to the
		// counters, the counters must exist before RefreshProperty, and Open runs last.
		_closeAction = closeAction;
		_curUI = curUI;
		DefaultSetting();
		// The TitleUI value itself is the table key for the title, so a value of zero or below
		// gives an empty title.
		SetTitle((int)_curUI);
		SetProperty(lastFirst, 1);
		SetProperty(lastSecond, 2);
		SetProperty(lastThird, 3);
		SetProperty(lastFourth, 4);
		RefreshProperty();
		Open();
	}
	public void SetupCode(UIConstants.TitleUI curUI, int titleCode, UIConstants.Property lastFirst, UIConstants.Property lastSecond, UIConstants.Property lastThird, UIConstants.Property lastFourth, System.Action closeAction)
	{
		_closeAction = closeAction;
		_curUI = curUI;
		DefaultSetting();
		SetTitle(titleCode);
		SetProperty(lastFirst, 1);
		SetProperty(lastSecond, 2);
		SetProperty(lastThird, 3);
		SetProperty(lastFourth, 4);
		RefreshProperty();
		Open();
	}
	// 부모 UI가 생성 된 후에 하십시오. 부모 UI의 Setup이 종료 된 후에 DefaultSetting을 실행 해야합니다.
	private void DefaultSetting()
	{
		// Uses the container registered under the menu's name first, and otherwise a scene object
		// with exactly that name.
		UIContainerBase curUIBase = UIControlManager.Instance.GetUIContainerBase(_curUI.ToString());
		if (curUIBase != null)
		{
			_parentUIObj = curUIBase.gameObject;
		}
		else
		{
			_parentUIObj = GameObject.Find(_curUI.ToString());
		}

		if (_parentUIObj != null)
		{
			this.transform.parent = _parentUIObj.transform;
			transform.localScale = new Vector3(1f, 1f, 1f);
			transform.localPosition = new Vector3(0f, 0f, 0f);

			// Sized two units beyond the screen width and height.
			_btnBg.SetSize(ClientInfo.Instance._ScreenWidth+2, ClientInfo.Instance._ScreenHeight+2);
			Vector3 parentScale = _parentUIObj.transform.localScale;
			// Dividing by the parent's scale cancels it, so the background keeps screen size; for
			// example, a parent scale of 0.5 gives the background a scale of 2.
			_btnBg.transform.localScale = new Vector3(1f / parentScale.x, 1f / parentScale.y, 1f / parentScale.z);
			SetAnchorPosition(_btnBg.transform, UIConstants.Anchor.Middle_Center);

			SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
			// Keeps the anchored x and y and sets only z to -500.
			_upperCenterContainer.localPosition = new Vector3(_upperCenterContainer.localPosition.x, _upperCenterContainer.localPosition.y, -500);
		}
	}
	#region interface IUIProperty
	/// <summary>
	/// Forwards to RefreshProperty for callers that hold the bar as an IUIProperty.
	/// </summary>
	public void IRefreshProperty()
	{
		RefreshProperty();
	}
	#endregion
	#region Common Method
	public void RefreshProperty()
	{
		// Only counters created by SetProperty are refreshed; slots left at None are skipped.
		if (_heroCoin != null)
		{
			_heroCoin.Refresh();
		}
		if (_gem != null)
		{
			_gem.Refresh();
		}
		if (_gold != null)
		{
			_gold.Refresh();
		}
		if (_stamina != null)
		{
			_stamina.Refresh();
		}
		if (_gs != null)
		{
			_gs.Refresh();
		}
		if (_powder != null)
		{
			_powder.Refresh();
		}
		if (_soulstone != null)
		{
			_soulstone.Refresh();
		}
		if (_premiumPowder != null)
		{
			_premiumPowder.Refresh();
		}
		if (_stageInstant != null)
		{
			_stageInstant.Refresh();
		}
		if (_asyncLeagueCoin != null)
		{
			_asyncLeagueCoin.Refresh();
		}
		if (_syncCoin != null)
		{
			_syncCoin.Refresh();
		}
	}

	public void SetTitle(int titleCode, string column = "description")
	{
		// With the default column the text comes from GetMent, with "title" it comes from GetName,
		// and any other column is read raw from the data table and cast to string. Missing data or
		// a code of zero or below clears the title, so no old text is left behind.
		if (titleCode > 0)
		{
			if (OBTARIX.DataTable.Instance.HasData(titleCode, column))
			{
				if (column.CompareTo("description") == 0)
				{
					_txtTitle.Text = LocalizationUtil.GetMent(titleCode);
				}
				else if (column.CompareTo("title") == 0)
				{
					_txtTitle.Text = LocalizationUtil.GetName(titleCode);
				}
				else
				{
					_txtTitle.Text = (string)OBTARIX.DataTable.Instance.GetData(titleCode, column);
				}
			}
			else
			{
				_txtTitle.Text = string.Empty;
			}
		}
		else
		{
			_txtTitle.Text = string.Empty;
		}
	}

	public void SetProperty(UIConstants.Property property, int index)
	{
		// The position is computed first and reads the counters made by earlier slots, so the
		// order of the slots affects the layout.
		Vector3 pos = GetPropertyPosition(property, index);
		switch (property)
		{
			case UIConstants.Property.HeroCoin:
				// Every counter is created under the upper container; most also receive the parent
				// UI object, but the soul stone, async league coin and sync coin counters do not.
				_heroCoin = UIBtnTitleHeroCoin.Create(_upperCenterContainer, pos, _parentUIObj);
				break;
			case UIConstants.Property.Gem:
				_gem = UIBtnTitleGem.Create(_upperCenterContainer, pos, _parentUIObj);
				break;
			case UIConstants.Property.Gold:
				_gold = UIBtnTitleGold.Create(_upperCenterContainer, pos, _parentUIObj);
				break;
			case UIConstants.Property.Stamina:
				_stamina = UIBtnTitleStamina.Create(_upperCenterContainer, pos, _parentUIObj);
				break;
			case UIConstants.Property.Gs:
				_gs = UIBtnTitleGs.Create(_upperCenterContainer, pos, _parentUIObj);
				break;
			case UIConstants.Property.Powder:
				_powder = UIBtnTitlePowder.Create(_upperCenterContainer, pos, _parentUIObj);
				break;
			case UIConstants.Property.SoulStone:
				_soulstone = UIBtnTitleSoulStone.Create(_upperCenterContainer, pos);
				break;
			case UIConstants.Property.PremiumPowder:
				_premiumPowder = UIBtnTitlePremiumPowder.Create(_upperCenterContainer, pos, _parentUIObj);
				break;
			case UIConstants.Property.StageInstant:
				_stageInstant = UIBtnTitleStageInstant.Create(_upperCenterContainer, pos, _parentUIObj);
				break;
			case UIConstants.Property.AsyncLeagueCoin:
				_asyncLeagueCoin = UIBtnTitleAsyncLeagueCoin.Create(_upperCenterContainer, pos);
				break;
			case UIConstants.Property.SyncCoin:
				_syncCoin = UIBtnTitleSyncCoin.Create(_upperCenterContainer, pos);
				break;
			// None and any unlisted value create nothing, which leaves the slot empty.
			default:
				break;
		}
	}

	public Vector3 GetPropertyPosition(UIConstants.Property property, int index)
	{
		// Slot 1 sits furthest right at x 525 and later slots move left, all at y -35 and z -10;
		// an index outside 1 to 4 returns the zero vector.
		Vector3 vec = new Vector3(0, 0, 0);
		switch (index)
		{
			case 1:
				vec = new Vector3(525, -35, -10);
				break;
			case 2:
				switch (property)
				{
					// Stamina in slot 2 sits at x 279 instead of 312.
					case UIConstants.Property.Stamina:
						vec = new Vector3(279, -35, -10);
						break;
					default:
						vec = new Vector3(312, -35, -10);
						break;
				}
				break;
			case 3:
				switch (property)
				{
					case UIConstants.Property.Stamina:
					case UIConstants.Property.Gs:
						vec = new Vector3(80, -35, -10);
						break;
					case UIConstants.Property.Gem:
						// Gem in slot 3 gets x 64 only when the stamina and stage instant counters
						// were already made by earlier slots.
						if (_stamina != null && _stageInstant != null)
						{
							vec = new Vector3(64, -35, -10);
						}
						break;
					case UIConstants.Property.Gold:
						vec = new Vector3(87, -35, -10);
						break;
					default:
						vec = new Vector3(120, -35, -10);
						break;
				}
				break;
			case 4:
				switch (property)
				{
					case UIConstants.Property.Gs:
						// Gs in slot 4 gets x -124 only when the stamina, stage instant and gem
						// counters all exist, so slots 1 to 3 have to be filled first.
						if (_stamina != null && _stageInstant != null && _gem != null)
						{
							vec = new Vector3(-124, -35, -10);
						}
						break;
					default:
						vec = new Vector3(-108, -35, -10);
						break;
				}
				break;
		}
		return vec;
	}

	protected void OnClickPre(ref POINTER_INFO ptr)
	{
		// Only taps act; other pointer events are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Clears the targeting of all other pointers before the close action runs.
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.button_basic, 1f);
			// Exactly one of the custom action or the container close runs.
			if (_closeAction != null)
			{
				_closeAction();
			}
			else
			{
				UIControlManager.Instance.CloseUIContainer(_curUI.ToString());
			}
		}
	}

	/// <summary>
	/// Takes effect on the next tap, because _closeAction is read only in OnClickPre.
	/// </summary>
	public void SetCloseAction(System.Action closeAction)
	{
		_closeAction = closeAction;
	}

	public void SetTitleBg(bool isOn)
	{
		if (_btnTitleBg != null)
		{
			_btnTitleBg.gameObject.SetActive(isOn);
		}
	}
	public void SetBackground(bool isOn)
	{
		if (_btnBg != null)
		{
			_btnBg.gameObject.SetActive(isOn);
		}
	}
	public void SetLayer(string layerName)
	{
		// NameToLayer returns -1 for an unknown layer name.
		GameUtil.SetTransformChildrenLayer(this.transform, LayerMask.NameToLayer(layerName));
	}
	public void PlayPropertyAnim(bool playGem, bool playGold, bool playCoin, bool playStamina, bool playPowder, bool playPremiumPowder, bool playAsyncLeagueCoin, bool playSyncCoin)
	{
		// Each flag plays only if its counter exists, using the Unity object truth test.
		if (playGem && _gem)		_gem.PlayAnim();
		if (playGold && _gold)		_gold.PlayAnim();
		if (playCoin && _heroCoin)	_heroCoin.PlayAnim();
		if (playStamina && _stamina)_stamina.PlayAnim();
		if (playPowder && _powder)	_powder.PlayAnim();
		if (playPremiumPowder && _premiumPowder) _premiumPowder.PlayAnim();
	}

	public void ReSetupProperty(UIConstants.Property lastFirst, UIConstants.Property lastSecond = UIConstants.Property.None, UIConstants.Property lastThird = UIConstants.Property.None, UIConstants.Property lastFourth = UIConstants.Property.None)
	{
		// Destroys the counters cleared here and nulls their fields, so the position checks in
		// GetPropertyPosition start from the new slots.
		if (_heroCoin != null)
		{
			ResourceManager.Instance.DestroyObject(_heroCoin.gameObject);
			_heroCoin = null;
		}
		if (_gem != null)
		{
			ResourceManager.Instance.DestroyObject(_gem.gameObject);
			_gem = null;
		}
		if (_gold != null)
		{
			ResourceManager.Instance.DestroyObject(_gold.gameObject);
			_gold = null;
		}
		if (_stamina != null)
		{
			ResourceManager.Instance.DestroyObject(_stamina.gameObject);
			_stamina = null;
		}
		if (_gs != null)
		{
			ResourceManager.Instance.DestroyObject(_gs.gameObject);
			_gs = null;
		}
		if (_powder != null)
		{
			ResourceManager.Instance.DestroyObject(_powder.gameObject);
			_powder = null;
		}
		if (_premiumPowder != null)
		{
			ResourceManager.Instance.DestroyObject(_premiumPowder.gameObject);
			_premiumPowder = null;
		}
		// Rebuilds the slots in the same order as Setup and keeps the parent and title set
		// earlier.
		SetProperty(lastFirst, 1);
		SetProperty(lastSecond, 2);
		SetProperty(lastThird, 3);
		SetProperty(lastFourth, 4);
	}
	#endregion
}
