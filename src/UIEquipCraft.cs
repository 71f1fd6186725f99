/*
 * Lists equipment craft recipes for the hero's class, one button per recipe, in level brackets of
 * ten that the arrows step through. Setup records the class and season, prepares the item
 * manager's craft controller, then jumps to the bracket of the hero's current level. Each bracket
 * change fetches the recipe list, resizes the button pool to match and sets up each button with
 * its index and entry. Refresh calls made while hidden are held until the object is enabled again,
 * and closing releases the craft controller and any open item tooltip.
 */
using System.Collections.Generic;
using System.Text;

public class UIEquipCraft : UIContainerBase
{
	protected BTButton _btnOutBg;
	protected BTButton _btnInBg;

	protected SpriteText _txtTip;

	protected BTButton _btLevel;
	protected UIButton _btnLeft;
	protected SpriteText _txtLv;
	protected UIButton _btnRight;

	protected BTButton _btNpcBg;
	protected BTButton _btTxtBg;
	protected SpriteText _txtMent;

	protected UICommonBase _uiTitle;

	/// <summary>
	/// Hero class used as the recipe filter; Setup sets it before the first lookup.
	/// </summary>
	protected int _ClassCode;
	/// <summary>
	/// Bracket currently shown; SetEquipCraft only rebuilds when the clamped level differs from it.
	/// </summary>
	protected int _Level;

	/// <summary>
	/// Pooled buttons that BalanceBtnEquipCraft keeps the same length as _craftList; button i shows
	/// entry i.
	/// </summary>
	protected List<UIBtnEquipCraft> _btnList;

	protected List<EquipCraftInfo> _craftList;
	protected int _SeasonCode;

	/// <summary>
	/// Set when Refresh is called while the object is inactive; OnEnable consumes it.
	/// </summary>
	protected bool _isRefresh;

	public static string GetDefaultName()
	{
		return "UIEquipCraft";
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void _Awake()
	{
		BackStepUI();
	}

	protected override void CloseProccess()
	{
		// Releases the craft controller that Setup populated, then closes the tooltip and destroys
		// the container.
		SingletonBase<ItemManager>.Instance.ReleaseEquipCraftController();
		CloseToolTip();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIEquipCraft Create(int seasonCode = 0)
	{
		UIEquipCraft uIEquipCraft = UIContainerBase.Create<UIEquipCraft>(GetDefaultName(), 4319);
		uIEquipCraft.Setup(seasonCode);
		return uIEquipCraft;
	}

	protected override void SetChild()
	{
		base.SetChild();
		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(base.transform, "_btnOutBg");
		_btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtTip");
		_btLevel = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btLevel");
		_btnLeft = UIContainerRoot.SetInputDelegate<UIButton>(_btLevel.transform, "_btnLeft", OnClickLeft);
		_txtLv = UIContainerRoot.FindChildComponent<SpriteText>(_btLevel.transform, "_txtLv");
		_btnRight = UIContainerRoot.SetInputDelegate<UIButton>(_btLevel.transform, "_btnRight", OnClickRight);
		_btNpcBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btNpcBg");
		_btTxtBg = UIContainerRoot.FindChildComponent<BTButton>(_btNpcBg.transform, "_btTxtBg");
		_txtMent = UIContainerRoot.FindChildComponent<SpriteText>(_btTxtBg.transform, "_txtMent");
	}

	public void Setup(int seasonCode)
	{
		if (_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipCraft);
		}
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(LocalizationUtil.GetMent(920278703));
		stringBuilder.Append("\n");
		stringBuilder.Append(LocalizationUtil.GetMent(920278704));
		_txtTip.Text = stringBuilder.ToString();
		stringBuilder.Length = 0;
		_txtMent.Text = LocalizationUtil.GetMent(920278810);
		_SeasonCode = seasonCode;
		// The class code must be set before SetEquipCraft, which filters recipes by it.
		_ClassCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
		// The recipe code list is built before SetEquipCraft performs the first lookup.
		SingletonBase<ItemManager>.Instance._EquipCraftController.SetCraftCodeList();
		SetEquipCraft(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value);
		Open();
	}

	protected void OnClickLeft(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			// Steps one bracket down. SetEquipCraft clamps the value, so from 10 the level stays
			// at 10 and nothing is rebuilt.
			SetEquipCraft(_Level - 10);
		}
	}

	protected void OnClickRight(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			// From the top bracket, the request is clamped back to the max level.
			SetEquipCraft(_Level + 10);
		}
	}

	public void SetEquipCraft(int level)
	{
		// Clamps, then snaps. Above the max gives the max itself, unrounded; above 10 floors to a
		// multiple of ten; anything else becomes 10. With a max of 55, the right arrow from 50
		// asks for 60 and lands on 55, and the left arrow from 55 asks for 45 and lands on 40.
		if (level > SingletonBase<ItemManager>.Instance._EquipCraftController._MaxLevel)
		{
			level = SingletonBase<ItemManager>.Instance._EquipCraftController._MaxLevel;
		}
		else if (level > 10)
		{
			level = level / 10 * 10;
		}
		else
		{
			level = 10;
		}
		// The same bracket does nothing, so repeated arrow taps at a limit skip the lookup and
		// rebuild.
		if (_Level != level)
		{
			_Level = level;
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("Lv ");
			stringBuilder.Append(_Level);
			_txtLv.Text = stringBuilder.ToString();
			stringBuilder.Length = 0;
			_craftList = SingletonBase<ItemManager>.Instance._EquipCraftController.GetEquipCraftInfoList(_ClassCode, _Level, _SeasonCode);
			// Must run before the setup loop so _btnList holds exactly one button per entry.
			BalanceBtnEquipCraft();
			if (_craftList != null && _craftList.Count > 0)
			{
				int count = _craftList.Count;
				for (int i = 0; i < count; i++)
				{
					_btnList[i].Setup(this, i, _craftList[i]);
				}
			}
		}
	}

	/// <summary>
	/// Resizes _btnList to one button per craft entry. Extra buttons are destroyed and dropped from the
	/// list, and new ones are created under _btnInBg. An empty or null craft list clears the list.
	/// </summary>
	public void BalanceBtnEquipCraft()
	{
		if (_btnList == null)
		{
			_btnList = new List<UIBtnEquipCraft>();
		}
		if (_craftList != null && _craftList.Count > 0)
		{
			int count = _btnList.Count;
			int count2 = _craftList.Count;
			if (count != count2)
			{
				if (count > count2)
				{
					for (int i = 0; i < count - count2; i++)
					{
						if (_btnList.Count > 0)
						{
							// Trims from the end, destroying the GameObject and dropping its
							// reference together.
							Destroy(_btnList[_btnList.Count - 1].gameObject);
							_btnList.RemoveAt(_btnList.Count - 1);
						}
					}
				}
				else if (count < count2)
				{
					for (int j = 0; j < count2 - count; j++)
					{
						// New buttons are parented under _btnInBg; SetEquipCraft sets them up
						// afterwards.
						_btnList.Add(UIBtnEquipCraft.Create(_btnInBg.transform));
					}
				}
			}
		}
		else
		{
			// A null or empty craft list destroys every pooled button.
			for (int k = 0; k < _btnList.Count; k++)
			{
				Destroy(_btnList[k].gameObject);
			}
			_btnList.Clear();
		}
	}

	public void SetToolTip(int targetCode)
	{
		SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(eUI_TYPE.EQUIP_CRAFT, targetCode, 0, 0);
	}

	/// <summary>
	/// Static, so other code can close the tooltip without a reference. It does nothing unless a
	/// container is registered under the default name.
	/// </summary>
	public static void CallCloseToolTip()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UIEquipCraft uIEquipCraft = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipCraft.GetDefaultName()) as UIEquipCraft;
			if (uIEquipCraft != null)
			{
				uIEquipCraft.CloseToolTip();
			}
		}
	}

	public void CloseToolTip()
	{
		SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();
	}

	private void OnEnable()
	{
		if (_isRefresh)
		{
			Refresh();
			_isRefresh = false;
		}
	}

	public override void Refresh()
	{
		// Buttons are refreshed only while visible. Otherwise the request is recorded and replayed
		// from OnEnable, which then clears the flag.
		if (base.gameObject.activeInHierarchy)
		{
			if (_btnList != null && _btnList.Count > 0)
			{
				int count = _btnList.Count;
				for (int i = 0; i < count; i++)
				{
					_btnList[i].Refresh();
				}
			}
		}
		else
		{
			_isRefresh = true;
		}
	}
}
