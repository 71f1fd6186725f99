/*
 * Shows an upgrade popup for one equipment item, with four actions: compose, evolve, reinforce and
 * option change. Create loads the prefab and calls Setup, which parents the popup, fills the
 * labels, adds lock overlays for actions above the hero's level and then calls SetEquips.
 * SetEquips is the single redraw path: it fills the name, item slot, compose bar and status, then
 * SetBtnState enables or disables each action button from the item's table data. The action
 * handlers close the popup through the parent's UICharacterState and start the chosen content
 * through ContentsExcuteManager. Refresh re-reads the item from ItemManager and redraws, and while
 * the object is inactive it defers that work to OnEnable.
 */
using UnityEngine;
using System;

public class UIBtnUpgradePopup : UIContainerRoot {
	private BTButton _btnBg;
	private SpriteText _txtTitle;
	private UIButton _btnClose;

	private BTButton _btInBg;
	private PackedSprite _imgStatusBg;
	private SpriteText _txtStatus;
	private SpriteText _txtMaxStatus;
	private SpriteText _txtStatusValue;
	private SpriteText _txtMaxStatusValue;

	private PackedSprite _imgComposeBarBg;
	private UIProgressBar _barCompose;
	private SpriteText _txtBarCompose;
	private PackedSprite _imgMaxBg;

	private PackedSprite _imgItemBg;
	private PackedSprite _imgComposeLvBg;
	private SpriteText _txtComposeLv;
	private PackedSprite _imgNameBg;
	private SpriteText _txtName;

	private PackedSprite _imgComposeBg;
	private SpriteText _txtComposeMent;
	private UIButton _btnCompose;
	private SpriteText _txtCompose;

	private PackedSprite _imgEvolveBg;
	private SpriteText _txtEvolveMent;
	private UIButton _btnEvolution;
	private SpriteText _txtEvolution;

	private PackedSprite _imgOptionChangeBg;
	private SpriteText _txtOptionChangeMent;
	private UIButton _btnOptionChange;
	private SpriteText _txtOptionChange;

	private PackedSprite _imgReinforceBg;
	private SpriteText _txtReinforceMent;
	private UIButton _btnReinforce;
	private SpriteText _txtReinforce;

	/// <summary>
	/// Optional target bar: SetEquips checks it for null before each use, so the popup still draws
	/// when it is not set.
	/// </summary>
	protected UIProgressBar _barTargetCompose;

	/// <summary>
	/// The item that every button state and click handler reads; Setup sets it and Refresh may
	/// replace it.
	/// </summary>
	protected EquipmentItem _curEquips;
	/// <summary>
	/// Marks a redraw that could not run yet; OnEnable runs Refresh when it is set and then clears
	/// it.
	/// </summary>
	protected bool _isRefresh = false;

	/// <summary>
	/// The Transform passed to Setup; CloseUpgradePopup expects a UICharacterState component on it.
	/// </summary>
	protected Transform _parent = null;

	protected int _itemSeq;

	/// <summary>
	/// A one-shot serial set by ChangeTargetSeq; Refresh uses it for one lookup and then clears it.
	/// </summary>
	private string _itemSerial;

	private UIItem _uiItem = null;
	private Transform _slotItem;

	/// <summary>
	/// Ment label colours for enabled and disabled buttons, written as 8-bit channel values divided
	/// by 255.
	/// </summary>
	private Color _enableMentColor = new Color(234.0f / 255.0f, 211.0f / 255.0f, 167.0f / 255.0f );
	private Color _disableMentColor = new Color(1, 44.0f / 255.0f, 52.0f / 255.0f);

	private static readonly Color _composeLvColor = new Color(255/255.0f, 216.0f/255.0f, 0.0f/255.0f);
	public static string GetDefaultName()
	{
		return "UIBtnUpgradePopup";
	}

	/// <summary>
	/// Setup depends on the child references that SetChild gathers in Awake, so the loaded object
	/// must have run Awake before Setup is called.
	/// </summary>
	public static UIBtnUpgradePopup Create(Transform target, EquipmentItem equips)
	{
		GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351029, null, true) as GameObject;
		UIBtnUpgradePopup comp = go.GetComponent<UIBtnUpgradePopup>();
		comp.Setup(target, equips);
		return comp;
	}

	void Awake()
	{
		SetChild();
	}

	/// <summary>
	/// Each lookup searches under the parent found just before it, so the lines follow the prefab
	/// hierarchy and a parent has to be found before its children.
	/// </summary>
	protected void SetChild()
    {
		_btnBg		= FindChildComponent< BTButton >( transform, "_btnBg" );
		_txtTitle	= FindChildComponent< SpriteText >( _btnBg.transform, "_txtTitle" );
		_btnClose	= AddInputDelegate<UIButton>( _btnBg.transform, "_btnClose", OnClickClose );

		_btInBg = FindChildComponent<BTButton>(_btnBg.transform, "_btInBg");
		_imgStatusBg = FindChildComponent< PackedSprite >( _btInBg.transform, "_imgStatusBg" );
		_txtStatus	= FindChildComponent< SpriteText >( _imgStatusBg.transform, "_txtStatus" );
		_txtMaxStatus = FindChildComponent<SpriteText>(_imgStatusBg.transform, "_txtMaxStatus");
		_txtStatusValue	= FindChildComponent< SpriteText >( _imgStatusBg.transform, "_txtStatusValue" );
		_txtMaxStatusValue = FindChildComponent<SpriteText>(_imgStatusBg.transform, "_txtMaxStatusValue");

		_imgComposeBarBg = FindChildComponent<PackedSprite>(_btInBg.transform, "_imgComposeBarBg");
		_barCompose = FindChildComponent<UIProgressBar>(_imgComposeBarBg.transform, "_barCompose");
		_txtBarCompose = FindChildComponent<SpriteText>(_barCompose.transform, "_txtBarCompose");
		_imgMaxBg = FindChildComponent<PackedSprite>(_barCompose.transform, "_imgMaxBg");

		_imgItemBg	= FindChildComponent< PackedSprite >( _btInBg.transform, "_imgItemBg" );
		_imgComposeLvBg = FindChildComponent<PackedSprite>(_imgItemBg.transform, "_imgComposeLvBg");
		_txtComposeLv = FindChildComponent<SpriteText>(_imgComposeLvBg.transform, "_txtComposeLv");
		// A plain Transform with no component; Setup uses it as the parent of the UIItem slot.
		_slotItem = _imgItemBg.transform.FindChild("_slotItem");
		_imgNameBg = FindChildComponent<PackedSprite>(_btInBg.transform, "_imgNameBg");
		_txtName = FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");

		_imgComposeBg = FindChildComponent<PackedSprite>( _btInBg.transform, "_imgComposeBg" );
		_txtComposeMent = FindChildComponent< SpriteText >( _imgComposeBg.transform, "_txtComposeMent" );
		_btnCompose = AddInputDelegate<UIButton>( _imgComposeBg.transform, "_btnCompose", OnClickCompose );
		_txtCompose	= FindChildComponent< SpriteText >( _btnCompose.transform, "_txtCompose" );

		_imgEvolveBg = FindChildComponent<PackedSprite>(_btInBg.transform, "_imgEvolveBg");
		_txtEvolveMent = FindChildComponent<SpriteText>(_imgEvolveBg.transform, "_txtEvolveMent");
		_btnEvolution = AddInputDelegate<UIButton>(_imgEvolveBg.transform, "_btnEvolution", OnClickEvolution);
		_txtEvolution = FindChildComponent<SpriteText>(_btnEvolution.transform, "_txtEvolution");

		_imgOptionChangeBg = FindChildComponent<PackedSprite>(_btInBg.transform, "_imgOptionChangeBg");
		_txtOptionChangeMent = FindChildComponent<SpriteText>(_imgOptionChangeBg.transform, "_txtOptionChangeMent");
		_btnOptionChange = AddInputDelegate<UIButton>(_imgOptionChangeBg.transform, "_btnOptionChange", OnClickOptionChange);
		_txtOptionChange = FindChildComponent<SpriteText>(_btnOptionChange.transform, "_txtOptionChange");

		_imgReinforceBg = FindChildComponent<PackedSprite>(_btInBg.transform, "_imgReinforceBg");
		_txtReinforceMent = FindChildComponent<SpriteText>(_imgReinforceBg.transform, "_txtReinforceMent");
		_btnReinforce = AddInputDelegate<UIButton>(_imgReinforceBg.transform, "_btnReinforce", OnClickReinforce);
		_txtReinforce = FindChildComponent<SpriteText>(_btnReinforce.transform, "_txtReinforce");
	}

	public void Setup(Transform target, EquipmentItem equips)
	{
		transform.parent = target;
		transform.localScale = new Vector3(1f, 1f, 1f);
		transform.localPosition = new Vector3(0f, 0f, -1500f);

		// The item slot is created on the first Setup only and reused when Setup runs again.
		if (_uiItem == null)
		{
			_uiItem = UIItem.Create(_slotItem, Vector2.zero, 1f);
		}

		_parent = target;

		//스트링 값을 보여줌
		_txtCompose.Text = LocalizationUtil.GetMent(920248102); //~합성~
		_txtEvolution.Text = LocalizationUtil.GetMent(920248103); //~승급~
		_txtReinforce.Text = LocalizationUtil.GetMent(920248104); //~강화~
		_txtOptionChange.Text = LocalizationUtil.GetMent(920248105); //~연마~
		_txtTitle.Text = LocalizationUtil.GetMent(920248101); //~장비제작~


		_curEquips = equips;

		// Unlock levels are read as strings and parsed with Convert.ToInt32. A lock overlay is
		// added only when the unlock level is above the hero's level, so equal levels unlock: an
		// unlock level of 20 with a hero at level 20 adds no lock.
		int optionChangeUnlockLv = Convert.ToInt32(LocalizationUtil.GetValue(800204002));
		int reinforceUnlockLv = Convert.ToInt32(LocalizationUtil.GetValue(800204003));
		int evolveUnlockLv = Convert.ToInt32(LocalizationUtil.GetValue(800204004));
		int composeUnlockLv = Convert.ToInt32(LocalizationUtil.GetValue(800204005));

		int nowMyLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;

		if(optionChangeUnlockLv > nowMyLevel)
		{
			UIImgContentsLock.Create(_btnOptionChange.transform, UIImgContentsLock.LockType.Building, 800204002);
		}
		if(reinforceUnlockLv > nowMyLevel)
		{
			UIImgContentsLock.Create(_btnReinforce.transform, UIImgContentsLock.LockType.Building, 800204003);
		}
		if(evolveUnlockLv > nowMyLevel)
		{
			UIImgContentsLock.Create(_btnEvolution.transform, UIImgContentsLock.LockType.Building, 800204004);
		}
		if(composeUnlockLv > nowMyLevel)
		{
			UIImgContentsLock.Create(_btnCompose.transform, UIImgContentsLock.LockType.Building, 800204005);
		}

		// Setup finishes by drawing everything from _curEquips through SetEquips.
		_itemSeq = _curEquips._ItemSequence;
		SetEquips();
	}

	/// <summary>
	/// Each call sets only its own button and ment label, so the order of these four calls does not
	/// matter.
	/// </summary>
	public void SetBtnState()
	{
		SetComposeBtnState();
		SetEvolveBtnState();
		SetReinforceBtnState();
		SetOptionChangeState();
	}

	/// <summary>
	/// Compose is enabled only when the table marks the item composable and its level is below
	/// MaxLevel; the two other cases share one message and the disabled colour.
	/// </summary>
	public void SetComposeBtnState()
	{
		bool exCheck = false;

		if(_curEquips._ItemTableInfo.ComposeAble)
		{
			if (_curEquips._Level < _curEquips._ItemTableInfo.MaxLevel)
			{
				_txtComposeMent.Text = LocalizationUtil.GetMent(920248106);
				exCheck = true;
			}
			else //합성완료 장비는 다음 합성이 불가능
			{
				_txtComposeMent.Text = LocalizationUtil.GetMent(920248301);
			}
		}
		else
		{
			//합성이 불가능한 장비는 다음 합성이 불가능
			_txtComposeMent.Text = LocalizationUtil.GetMent(920248301);
		}

		_btnCompose.controlIsEnabled = exCheck;
		_txtComposeMent.SetColor(exCheck == true ? _enableMentColor : _disableMentColor);
	}

	/// <summary>
	/// Evolve is enabled when the item is composable and the table gives a positive evolve item
	/// code. This method changes only the text and the button, not the ment colour.
	/// </summary>
	public void SetEvolveBtnState()
	{
		bool exCheck = false;

		if(_curEquips._ItemTableInfo.ComposeAble)
		{
			//승급하는 장비가 없으면 다음 승급이 불가능
			if (_curEquips._ItemTableInfo.GetEvolveItemCode <= 0)
			{
				_txtEvolveMent.Text = LocalizationUtil.GetMent(920248304);
			}
			else //승급이 가능한 상태
			{
				_txtEvolveMent.Text = LocalizationUtil.GetMent(920248107);
				exCheck = true;
			}
		}
		else
		{
			//승급시킨 장비일경우 더이상 승급이불가능
			_txtEvolveMent.Text = LocalizationUtil.GetMent(920248303);
		}

		_btnEvolution.controlIsEnabled = exCheck;
	}

	/// <summary>
	/// Reinforce is enabled while the enchant level is below MaxEnchant(). A non-enchantable item
	/// and a fully enchanted one get different messages.
	/// </summary>
	public void SetReinforceBtnState()
	{
		bool exCheck = false;

		if (_curEquips._ItemTableInfo.EnchantAble)
		{
			if (_curEquips._EnchantLevel < _curEquips._ItemTableInfo.MaxEnchant())
			{
				_txtReinforceMent.Text = LocalizationUtil.GetMent(920248108);
				exCheck = true;
			}
			else
			{
				_txtReinforceMent.Text = LocalizationUtil.GetMent(920248306);
			}
		}
		else
		{
			_txtReinforceMent.Text = LocalizationUtil.GetMent(920248305);
		}

		_btnReinforce.controlIsEnabled = exCheck;
		_txtReinforceMent.SetColor(exCheck == true ? _enableMentColor : _disableMentColor);
	}

	/// <summary>
	/// Option change depends only on the item having at least one option. The message text is the
	/// same either way, so only the colour shows the state.
	/// </summary>
	public void SetOptionChangeState()
	{
		bool exCheck = false;

		if(_curEquips.GetOptionCount() > 0)
		{
			exCheck = true;
		}

		_btnOptionChange.controlIsEnabled = exCheck;
		_txtOptionChangeMent.Text = LocalizationUtil.GetMent(920248109);
		_txtOptionChangeMent.SetColor(exCheck == true ? _enableMentColor : _disableMentColor);
	}

	public void SetEquips()
	{
		// With no item set, nothing is drawn and the button states are left as they were.
		if(_curEquips == null)
		{
			return;
		}
		
		// SetName has to run before SetForge, because SetForge appends the enchant suffix to the
		// name that SetName wrote.
		SetName(_curEquips._ItemCode);
		SetForge(_curEquips);

		_uiItem.SetData(_curEquips);
		_txtName.SetColor(_curEquips._ItemTableInfo.GradeColor(true));

		if (_curEquips._ItemTableInfo.ComposeAble)
		{
			_imgComposeBg.gameObject.SetActive(true);

			if (_curEquips._Level < _curEquips._ItemTableInfo.MaxLevel)
			{
				_imgMaxBg.gameObject.SetActive(false);

				// Example: a ratio of 0.456 becomes 45.6, which Convert.ToInt32 rounds to 46, so
				// the label shows "46%".
				float value = _curEquips._CurrentLevelNeedExpRatio;
				_barCompose.Value = value;
				_txtBarCompose.Text = Convert.ToInt32(value * 100) + "%";
			}
			else //합성완료된장비.
			{
				// At max level the max image is shown over an empty bar with a completion text in
				// place of a percentage.
				_imgMaxBg.gameObject.SetActive(true);
				_barCompose.Value = 0;
				_txtBarCompose.Text = LocalizationUtil.GetMent(920201002); // -합성완료-
			}

			// The hero's normal level is appended in parentheses at the end of the compose level
			// label.
			int lv = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal);
			string titleStr = LocalizationUtil.GetMent(920252202); //~(합성단계)~
			string normalStr = titleStr + " " + _curEquips._Level.ToString() + "/" + _curEquips._ItemTableInfo.MaxLevel.ToString();
			_txtComposeLv.Text = normalStr + _composeLvColor + " -> " + normalStr + " (" + lv + ")";

			// curExp counts the finished levels plus the progress within the current one, and
			// maxExp counts the level steps. Example: Level 3, ratio 0.5 and MaxLevel 5 give 2.5 /
			// 4 = 0.625 on the target bar.
			float curExp = _curEquips._Level - 1.0f + _curEquips._CurrentLevelNeedExpRatio;
			float maxExp = (float)_curEquips._ItemTableInfo.MaxLevel - 1.0f;

			if (_barTargetCompose != null)
			{
				// When Level equals MaxLevel the bar is filled and the division below is not
				// reached.
				if (_curEquips._Level == _curEquips._ItemTableInfo.MaxLevel)
				{
					_barTargetCompose.SetColor(new Color(237f / 255f, 19f / 255f, 93f / 255f));
					_barTargetCompose.Value = 1.0f;
				}
				else
				{
					_barTargetCompose.SetColor(new Color(50f / 255f, 255f / 255f, 0f / 255f));
					_barTargetCompose.Value = curExp / maxExp;
				}
			}
		}
		else
		{
			// For a non-composable item the compose panel is hidden, the bar and its text are
			// cleared and the target bar is deactivated.
			_imgComposeBg.gameObject.SetActive(false);
			_barCompose.Value = 0;

			_imgMaxBg.gameObject.SetActive(false);
			_txtBarCompose.Text = string.Empty;

			if (_barTargetCompose != null)
			{
				_barTargetCompose.gameObject.SetActive(false);
			}			
		}

		// Status and button states are set for both composable and non-composable items.
		SetStatus(_curEquips);

		SetBtnState();
	}

	/// <summary>
	/// The item table is consulted twice with the same code. When the name code is not positive the
	/// label keeps its previous text, and SetForge then appends to that text.
	/// </summary>
	public void SetName(int itemCode)
	{
		int itemNameCode = ItemTableInfo.GetItemInfo(itemCode).ItemNameCode;

		if (itemNameCode > 0)
		{
			_txtName.Text = ItemTableInfo.GetItemInfo(itemCode).ItemName;
		}
	}

	public void SetForge(EquipmentItem equips)
	{
		// Only a positive enchant level adds a suffix; enchant 3 on "Sword" gives "Sword + 3".
		if(equips._EnchantLevel > 0)
		{
			_txtName.Text = _txtName.Text + " + " + equips._EnchantLevel.ToString();
		}
	}

	public void SetStatus(EquipmentItem equip)
	{
		_txtStatus.gameObject.SetActive(true);
		_txtStatusValue.gameObject.SetActive(true);

		// Attack items show a min ~ max range; any other status code shows the single defense
		// value.
		if (equip._ItemTableInfo.StatusCode == Constants.BuffCode.NormalAtk)
		{
			_txtStatus.Text = LocalizationUtil.GetMent(920204101); //~공격력~
			_txtStatusValue.Text = equip._OffenseMin + " ~ " + equip._OffenseMax;
		}
		else
		{
			_txtStatus.Text = LocalizationUtil.GetMent(920204103); //~방어력~
			_txtStatusValue.Text = equip._Defense.ToString();
		}

		// The value is placed 10 units to the right of the label's measured text. Example: a label
		// at x = -50 with a width of 80 puts the value at x = 40, on the same y and z.
		_txtStatusValue.transform.localPosition = new Vector3(_txtStatus.TotalWidth + _txtStatus.transform.localPosition.x + 10, _txtStatus.transform.localPosition.y, _txtStatus.transform.localPosition.z);
	}
	

	/// <summary>
	/// This handler acts on PRESS, while the others act on TAP. The popup is closed and compose
	/// content is started before the level and item checks, which then add either a warning or, for
	/// an eligible item, a confirm message and a UIEquipLevelUp window.
	/// </summary>
	protected void OnClickCompose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			CloseUpgradePopup();

			ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ComposeItem);

			// Uses the same unlock key as the compose lock overlay in Setup.
			int contentsOpenLv = Convert.ToInt32(LocalizationUtil.GetValue(800204005));

			int nowMyLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;

			if (contentsOpenLv > nowMyLevel)
			{
				UISystemFadeOutPopUp.Warning(920818005);
				return;
			}

			if (_curEquips._ItemTableInfo.ComposeAble)
			{
				if (_curEquips._Level < _curEquips._ItemTableInfo.MaxLevel)
				{
					UISystemFadeOutPopUp.Confirm(920852101);
					UIEquipLevelUp.Create(_curEquips);
				}
				else
				{
					UISystemFadeOutPopUp.Warning(920848002); //이미 최대레벨입니다.
				}
			}
			else
			{
				UISystemFadeOutPopUp.Warning(920848001); //합성 할 수 없는 아이템입니다.
			}
		}
	}

	protected void OnClickEvolution(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			CloseUpgradePopup();

			// Evolution also closes any open item tooltip before passing the item serial on.
			SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();

			ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EvolutionItem, null, null, _curEquips._ItemSerialCode);
		}
	}

	protected void OnClickReinforce(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			CloseUpgradePopup();

			ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ForgeItem, null, null, _curEquips._ItemSerialCode);
		}
	}

	protected void OnClickOptionChange(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			// Option change starts the content before closing the popup, while the other action
			// handlers close it first.
			ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ChangeOptionItem, null, null, _curEquips._ItemSerialCode);

			CloseUpgradePopup();
		}
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			CloseUpgradePopup();
		}
	}

	public void CloseUpgradePopup()
	{
		// Closing is left to the parent's UICharacterState, so Setup must have set _parent before
		// any handler runs.
		_parent.GetComponent<UICharacterState>().CloseUpgradePopup();
	}

	/// <summary>
	/// Does not redraw by itself; the change appears at the next Refresh call or, through the flag,
	/// at the next OnEnable.
	/// </summary>
	public void ChangeTargetSeq(string serial)
	{
		// The stored serial is read by the next Refresh, which looks up that item instead of the
		// current one.
		_itemSerial = serial;
		_isRefresh = true;
	}

	/// <summary>
	/// While active, looks up the item for the current hero by serial and redraws it. A null lookup
	/// result keeps the current item.
	/// </summary>
	public override void Refresh()
	{
		if(gameObject.activeInHierarchy)
		{
			ItemBase item;
			if( !string.IsNullOrEmpty( _itemSerial ) )
			{
				item = ItemManager.Instance.GetItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemSerial );
				_itemSerial = null;
			}
			else
			{
				item = ItemManager.Instance.GetItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _curEquips._ItemSerialCode );
			}
			if( item != null )
			{
				_curEquips = item as EquipmentItem;
			}

			SetEquips();
		}
		else
		{
			// While inactive the redraw is deferred, and OnEnable performs it when the popup is
			// shown again.
			_isRefresh = true;
		}
	}

	void OnEnable()
	{
		// The flag is cleared after Refresh runs. Refresh only sets the flag again when the object
		// is inactive, so an active popup does not loop.
		if(_isRefresh)
		{
			Refresh();
			_isRefresh = false;
		}
	}
}
