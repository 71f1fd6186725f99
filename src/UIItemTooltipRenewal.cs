/*
 * Shows a tooltip for one item and offers the buttons that fit the bag screen it was opened from.
 * Create reuses a container already registered under the given name, or makes a new one in the
 * item-tooltip queue, and then calls Setup. SetChild caches every widget by its child-object name,
 * and Setup depends on those fields. Setup stores the item and parent, works out whether the item
 * is equipment and whether it is equipped, and then runs a fixed sequence of Set* steps that fill
 * or hide each section from those two flags. SetItemButton hides every button first, then
 * SetFormUIBag turns on the ones suited to the parent's UIBag state. The tap handlers pass work on
 * to the character, bag or level-up screens, the item protocol, item use, or UICount.Sell.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIItemTooltipRenewal : UIContainerBase
{
	#region CONST

	/// <summary>
	/// The values index both BottomButtonNames and _bottomBtns, and End (5) gives the array size,
	/// so the order here must match the order of the names.
	/// </summary>
	private enum ButtonType
	{
		UpgradeLong = 0,
		UpgradeShort,
		Equip,
		Sell,
		Use,
		End
	}
	/// <summary>
	/// Each entry is the child object looked up under _bottomContainer for the ButtonType at the
	/// same index. For example, Sell is 3, which selects "_btnSell".
	/// </summary>
	private readonly static string[] BottomButtonNames = 
	{
		"_btnUpgradeLong",
		"_btnUpgradeShort",
		"_btnEquip",
		"_btnSell",
		"_btnUse"
	};

	/// <summary>
	/// Indexes _pieceOptions. The child objects "_type0" and "_type1" belong to Passive and Active,
	/// and End sizes the array at 2.
	/// </summary>
	private enum PieceOptionType
	{
		Passive = 0,
		Active,
		End
	}

	/// <summary>
	/// SetTransform writes this to the local z when it reparents the tooltip under _parent.
	/// </summary>
	private const float DepthMovement = -500f;
	private const int SetPieceOptionCount = 3;
	/// <summary>
	/// Sets both the number of option rows and the number of text lines in each piece panel, so the
	/// prefab needs children "_option0".."_option2" and "_txtOption0".."_txtOption2".
	/// </summary>
	private const int OptionCount = 3;

	/// <summary>
	/// Animation indices on _imgBg. SetItemSkin plays the unequipped index or the next one up for
	/// an equipped item.
	/// </summary>
	private const int UnEquipedItemAnimKey = (int)HS_AnimData.DEFAULT_ANIM_IDX.START_ANIM_IDX_1;
	private const int EquipedItemAnimKey = UnEquipedItemAnimKey + 1;
	#endregion

	#region UI-VALUE

	/// <summary>
	/// Root background of the tooltip. The close button and the top, middle and bottom containers
	/// are all looked up under its transform.
	/// </summary>
	private PackedSprite _imgBg;

	// Close
	private UIButton _btnClose;

	// Top
	private Transform _topContainer;

	private Transform _itemContainer;
	/// <summary>
	/// SetChild creates this under _itemContainer at zero offset, and SetItemImage fills it for
	/// each item.
	/// </summary>
	private UIItem _uiItem;

	private Transform _txtContainer;
	private UIText _txtItemName;
	private UIText _txtGrade;
	private UIText _txtStatus;
	/// <summary>
	/// Visible only while SetItemCompare has turned comparison on.
	/// </summary>
	private PackedSprite _imgStatusCompare;

	// Middle
	private Transform _middleContainer;
	
	private UIText _txtLevel;
	
	private PackedSprite _imgExpBg;
	private UIProgressBar _progressExp;
	private UIText _txtExp;
	
	// INIT
	private UIText _txtMaxEvolve;

	// INIT
	private Transform _optionContainer;
	/// <summary>
	/// Holds one entry per option row, OptionCount in all, and SetItemOptions rewrites it on every
	/// Setup.
	/// </summary>
	private UIOption[] _options;
	/// <summary>
	/// Wraps one option row. A row either shows an option the item has (Enable), shows a locked
	/// option named after a higher-rank item (Disable), or is hidden (SetActive false).
	/// </summary>
	private struct UIOption
	{
		public Transform _container;
		public PackedSprite _imgActive;
		public UIText _txt;
		public PackedSprite _imgCompare;

		/// <summary>
		/// Looks up "_imgActive", "_txt" and "_imgCompare" directly under the row container.
		/// Because this is a struct, the array stores the copy built here.
		/// </summary>
		public UIOption(Transform container)
		{
			_container = container;
			_imgActive = UIContainerRoot.FindChildComponent<PackedSprite>(_container
				, "_imgActive");
			_txt = UIContainerRoot.FindChildComponent<UIText>(_container, "_txt");
			_imgCompare = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgCompare");
		}

		/// <summary>
		/// The RGB values are written on a 0–255 scale and divided by 255 to give Unity's 0–1
		/// range.
		/// </summary>
		private static readonly Color disableTextColor 
			= new Color(173.0f / 255.0f, 169.0f / 255.0f, 145.0f / 255.0f);

		/// <summary>
		/// A code of zero or less returns at once and leaves the row as it was. Any other code
		/// shows the row, plays animation 0 on the marker, reads "item_rank_code" for that item
		/// code from the data table, and puts the localized name into the message.
		/// </summary>
		public void Disable(int evolveItemCode)
		{
			if (0 >= evolveItemCode) return;
			_container.gameObject.SetActive(true);
			_imgActive.PlayAnim(0);
			
			int itemRankCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(evolveItemCode, "item_rank_code");
			string itemName = LocalizationUtil.FindName(itemRankCode);
			string ownedMent = LocalizationUtil.GetMent(920204108);//{0} 진화(낮은 확률)
			_txt.Text = disableTextColor + GameUtil.InsertName(ownedMent, new string[] { itemName});
		}

		/// <summary>
		/// The row is shown and animation 1 is played before the code is checked. A code of zero
		/// therefore still gives a visible row, but with empty text.
		/// </summary>
		public void Enable(EquipmentItem target, int optionCode)
		{
			_container.gameObject.SetActive(true);
			_imgActive.PlayAnim(1);

			// skip
			if (0 >= optionCode) { _txt.Text = string.Empty; return; }

			// set text
			EquipItemOption option = new EquipItemOption(optionCode);
			// The amount comes from the target item itself, and the option table is only used for
			// grade, name and value type.
			float value = target.GetOptionValue(optionCode);

			// When the buff value type is 2, the value is multiplied by 100 before display, so
			// 0.15 is shown as 15.
			if (2 == option.GetBuffValueType)
			{
				value *= 100.0f;
			}

			// The text is the option's grade colour prefix, followed by the option name with the
			// value inserted as its only argument.
			StringBuilder sb = new StringBuilder();
			sb.Append(GameUtil.OptionGradeColor(option.Grade, true));
			sb.Append(GameUtil.InsertName(option.GetName, new string[] { value.ToString() }));

			_txt.Text = sb.ToString();
		}

		public void SetActive(bool active)
		{
			_container.gameObject.SetActive(active);
		}
	}
	
	private PackedSprite _imgActive;
	private UIText _txtActive;
	private PackedSprite _imgCompare;
	private UIText _txtRank;

	// INIT
	private UIText _txtDescription;

	// INIT
	private Transform _setContainer;
	private UIPieceOption[] _pieceOptions;
	/// <summary>
	/// Wraps one set-option panel: a title, OptionCount option lines and an empty-state message.
	/// All of its text is found under the panel's _imgBg rather than directly under the container.
	/// </summary>
	private struct UIPieceOption
	{
		public Transform _container;
		public PackedSprite _imgBg;
		public UIText _txtTitle;
		public UIText[] _txtOptions;
		public UIText _txtEmptyMent;

		public UIPieceOption(Transform container)
		{
			_container = container;
			_imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(_container
				, "_imgBg");
			_txtTitle = UIContainerRoot.FindChildComponent<UIText>(_imgBg.transform
				, "_txtTitle");
			_txtOptions = new UIText[OptionCount];
			for (int i = 0; i < _txtOptions.Length; ++i)
			{
				_txtOptions[i] = UIContainerRoot.FindChildComponent<UIText>(_imgBg.transform
					, "_txtOption" + i);
			}
			_txtEmptyMent = UIContainerRoot.FindChildComponent<UIText>(_imgBg.transform
				, "_txtEmptyMent");
		}
	}

	private UIText _txtClass;
	private UIText _txtSellPrice;

	// INIT
	private Transform _bottomContainer;
	private UIBottomButton[] _bottomBtns;
	/// <summary>
	/// Pairs a bottom button with its label "_txt", which is found under the button's own
	/// transform.
	/// </summary>
	private struct UIBottomButton
	{
		public UIButton _btn;
		public UIText _txt;

		public UIBottomButton(Transform bottomContainer, ButtonType type)
		{
			string objName = BottomButtonNames[(int)type];
			_btn = UIContainerRoot.FindChildComponent<UIButton>(bottomContainer
				, objName);
			_txt = UIContainerRoot.FindChildComponent<UIText>(_btn.transform
				, "_txt");
		}

		public void SetInputCallback(EZInputDelegate callback)
		{
			_btn.SetInputDelegate(callback);
		}

		/// <summary>
		/// The label changes only when the code is positive. Callers that pass 0, such as Sell and
		/// Use, keep whatever label the prefab already shows.
		/// </summary>
		public void SetActive(bool active, int code = 0)
		{
			_btn.gameObject.SetActive(active);
			if (0 < code)
			{
				_txt.SetText(code);
			}
		}
	}
	#endregion

	#region VALUE
	/// <summary>
	/// Set by Setup and read by every Set* step and every handler, so it always refers to the item
	/// most recently passed to Setup.
	/// </summary>
	private ItemBase _item;
	/// <summary>
	/// When this is null, the tooltip is not reparented and SetFormUIBag and the upgrade and equip
	/// handlers return early.
	/// </summary>
	private Transform _parent = null;
	/// <summary>
	/// Comes from the item table, not from the runtime type. Steps that cast _item to EquipmentItem
	/// rely on the two agreeing.
	/// </summary>
	private bool _isEquipmentItem = false;
	/// <summary>
	/// True only when the item is equipment and is currently equipped. It selects the background
	/// skin, the description visibility and which upgrade button is shown.
	/// </summary>
	private bool _isEquipedItem = false;
	#endregion
	////////////////////////////////////////////////////////////
	// inherit
	////////////////////////////////////////////////////////////
	#region UIContainerBase

	public static string GetDefaultName()
	{
		return "UIItemTooltipRenewal";
	}

	/// <summary>
	/// Turns off the base class's back-input flag for this container.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	/// <summary>
	/// Runs the base close first, then tells TooltipManager to close its item tooltip.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		
		SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();
	}

    /// <summary>
    /// When a container is already registered under uiname, it is reused through an "as" cast,
    /// which gives null if that container is of another type. Otherwise a new one is created in the
    /// ITEM_TOOLTIP queue. Either way Setup runs with the new item, so repeated calls refresh the
    /// same tooltip.
    /// </summary>
    public static UIItemTooltipRenewal Create(string uiname, ItemBase item, Transform parent)
    {
        UIItemTooltipRenewal ui = null;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiname))
        {
            ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiname) as UIItemTooltipRenewal;
        }
        else
        {
            ui = Create<UIItemTooltipRenewal>(uiname, (int)QueueNumber.ITEM_TOOLTIP);
        }

        ui.Setup(item, parent);
        return ui;
    }
	
	/// <summary>
	/// Caches every widget by its child-object name. Every later Set* step uses these fields, so
	/// the lookups must succeed, and renaming a child in the prefab breaks them.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();
		
		// back
		_imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform
			,"_imgBg");
		// close
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnClose", OnClickClose);

		
		// top
		_topContainer = _imgBg.transform.FindChild("_topContainer");
		_itemContainer = _topContainer.FindChild("_itemContainer");
		_uiItem = UIItem.Create(_itemContainer, Vector2.zero);

		_txtContainer = _topContainer.FindChild("_txtContainer");
		_txtItemName = UIContainerRoot.FindChildComponent<UIText>(_txtContainer
			,"_txtItemName");
		_txtGrade = UIContainerRoot.FindChildComponent<UIText>(_txtContainer
			,"_txtGrade");
		_txtStatus = UIContainerRoot.FindChildComponent<UIText>(_txtContainer
			,"_txtStatus");
		_imgStatusCompare = UIContainerRoot.FindChildComponent<PackedSprite>(_txtContainer
			,"_imgStatusCompare");

		// middle
		_middleContainer = _imgBg.transform.FindChild("_middleContainer");
		
		_txtLevel = UIContainerRoot.FindChildComponent<UIText>(_middleContainer
			,"_txtLevel");
		
		_imgExpBg = UIContainerRoot.FindChildComponent<PackedSprite>(_middleContainer
			,"_imgExpBg");
		_progressExp = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgExpBg.transform
			,"_progressExp");
		_txtExp = UIContainerRoot.FindChildComponent<UIText>(_progressExp.transform
			,"_txtExp");
		
		// rank
		_txtMaxEvolve = UIContainerRoot.FindChildComponent<UIText>(_middleContainer
			,"_txtMaxEvolve");

		// option
		_optionContainer = _middleContainer.FindChild("_optionContainer");
		// Row i is read from the child "_option" + i.
		_options = new UIOption[OptionCount];
		for (int i = 0; i < _options.Length; ++i)
		{
			Transform uiOptionTr = _optionContainer.FindChild("_option" + i);
			_options[i] = new UIOption(uiOptionTr);
		}
		
		// description
		_txtDescription = UIContainerRoot.FindChildComponent<UIText>(_middleContainer
			,"_txtDescription");
		
		// set
		_setContainer = _middleContainer.FindChild("_setContainer");
		// Panel i is read from "_type" + i, in PieceOptionType order.
		_pieceOptions = new UIPieceOption[(int)PieceOptionType.End];
		for (int i = 0; i < _pieceOptions.Length; ++i)
		{
			Transform uiSetTr = _setContainer.FindChild("_type" + i);
			_pieceOptions[i] = new UIPieceOption(uiSetTr);
		}
		
		// class
		_txtClass = UIContainerRoot.FindChildComponent<UIText>(_middleContainer
			,"_txtClass");
		
		// sell
		_txtSellPrice = UIContainerRoot.FindChildComponent<UIText>(_middleContainer
			,"_txtSellPrice");

		// bottom
		_bottomContainer = _imgBg.transform.FindChild("_bottomContainer");
		_bottomBtns = new UIBottomButton[(int)ButtonType.End];
		// Walks the enum from the first value up to End, so each button slot is filled exactly
		// once.
		for (ButtonType type = ButtonType.UpgradeLong; type < ButtonType.End; ++type)
		{
			_bottomBtns[(int)type] = new UIBottomButton(_bottomContainer, type);
		}
    }
	#endregion

	#region FUNC
	/// <summary>
	/// A null item logs an error and returns, leaving the previous item's contents on screen.
	/// SetEquipedItem has to run first because nearly every later step reads its flags.
	/// SetItemButton has to hide all buttons before SetForm turns some on, and Open comes last,
	/// once everything is filled.
	/// </summary>
	public void Setup(ItemBase item, Transform parent)
	{
		if (null == item)
		{
			Debug.LogError("item is nulll"); return;
		}

		// init
		_isEquipedItem = false;
		
		// value
		_item = item;
		_parent = parent;

		// UI
		SetEquipedItem();
		SetTransform();
		SetItemSkin();
		// Passing null switches the compare markers off on every Setup. Callers can turn them on
		// afterwards.
		SetItemCompare(null);
		SetItemImage();			// image
		SetItemName();			// item name
		SetItemGrade();			// grade
		SetItemStatus();		// status
		SetItemLevel();			// item level
		SetItemExp();			// item exp
		SetItemMaxRank();		// item rank
		SetItemOptions();		// item option
		SetItemDescription();	// item description
		SetItemPassiveOption();	// item static set option
		SetItemActiveOption();	// item random set option
		SetItemClass();			// item class
		SetItemSellPrice();		// text-sell, text-price
		SetItemButton();
		SetForm();
		Open();
	}

	/// <summary>
	/// Keeps the current local x and y, reparents, and then forces z to DepthMovement. For example,
	/// a local position of (10, 20, 0) becomes (10, 20, -500) under the new parent.
	/// </summary>
	private void SetTransform()
	{
		if (null != _parent)
		{
			Vector3 newLocalPos = transform.localPosition;
			transform.parent = _parent;
			newLocalPos.z = DepthMovement;
			transform.localPosition = newLocalPos;
		}
	}

	/// <summary>
	/// The cast gives null for items that are not equipment. The &amp;&amp; short-circuits, so
	/// IsEquiped is read only when the table says the item is equipment.
	/// </summary>
	private void SetEquipedItem()
	{
		EquipmentItem equip = _item as EquipmentItem;
		
		_isEquipmentItem = _item._ItemTableInfo.IsEquipmentItem;
		_isEquipedItem = _isEquipmentItem && equip.IsEquiped;
	}

	private void SetItemSkin()
	{
		_imgBg.PlayAnim((int)(_isEquipedItem ? EquipedItemAnimKey : UnEquipedItemAnimKey));
	}
	
	/// <summary>
	/// Comparison is shown only when the tooltip item is an EquipmentItem and the argument is
	/// non-null. Apart from that null check, the argument is not read.
	/// </summary>
	public void SetItemCompare(EquipmentItem item)
	{
		bool activeCompare = (_item as EquipmentItem) != null && item != null;
		
		_imgStatusCompare.gameObject.SetActive(activeCompare);
		for (int i = 0; i < _options.Length; ++i)
		{
			_options[i]._imgCompare.gameObject.SetActive(activeCompare);
		}
	}
	
	private void SetItemImage()
	{
		// image
		_itemContainer.gameObject.SetActive(true);
		_uiItem.SetEquipMarkAble(true);
		_uiItem.SetData(_item);
	}

	/// <summary>
	/// For Equip sort items with an enchant level above 0, "+N" is added to the name. An item named
	/// "Sword" at enchant level 3 shows "Sword+3". The text colour follows the item grade.
	/// </summary>
	private void SetItemName()
	{
		_txtItemName.gameObject.SetActive(true);
		
		StringBuilder sb = new StringBuilder();
		sb.Append(_item._ItemTableInfo.ItemName);		
		if ((int)Constants.ItemSortType.Equip == _item._ItemTableInfo.SortType)
		{
			EquipmentItem equip = _item as EquipmentItem;
			// item enchant
			if (0 < equip._EnchantLevel)
			{
				sb.Append('+');
				sb.Append(equip._EnchantLevel);
			}
		}

		// init
		_txtItemName.SetColor(_item._ItemTableInfo.GradeColor(true));
		_txtItemName.Text = sb.ToString();
	}
	
	private void SetItemGrade()
	{
		_txtGrade.gameObject.SetActive(true);
		// Joins the grade name and the equip-part name with a single space.
		_txtGrade.Text = _item._ItemTableInfo.GradeName + ' ' + _item._ItemTableInfo.EquipPartsName;
	}

	/// <summary>
	/// Attack items show "min~max", for example "10~15", and defence items show the defence value.
	/// For any other status code, both the message and the value stay empty, so only the colour
	/// tags are written.
	/// </summary>
	private void SetItemStatus()
	{
		_txtStatus.gameObject.SetActive(_isEquipmentItem);
		if (false == _isEquipmentItem) { return; }

		EquipmentItem equip = _item as EquipmentItem;

		StringBuilder sb = new StringBuilder();
		sb.Append("[#E8E274]");

		string statusValue = string.Empty;
		int statusKey = 0;

		if (equip._ItemTableInfo.StatusCode == Constants.BuffCode.NormalAtk)
		{
			statusKey = 920204101;
			statusValue = string.Concat(equip._OffenseMin, '~', equip._OffenseMax);
		}
		else if (equip._ItemTableInfo.StatusCode == Constants.BuffCode.NormalDef)
		{
			statusKey = 920204103;
			statusValue = equip._Defense.ToString();
		}
		if (0 < statusKey)
		{
			sb.Append(LocalizationUtil.GetMent(statusKey));
		}
		sb.Append(" [#FFFFFF]");
		sb.Append(statusValue);

		_txtStatus.Text = sb.ToString();
	}
	
	/// <summary>
	/// The level is inserted into the localized message. The label is then passed to
	/// GameUtil.AutoChangeSpriteText with fixed size arguments.
	/// </summary>
	private void SetItemLevel()
	{
		_txtLevel.gameObject.SetActive(_isEquipmentItem);
		if (false == _isEquipmentItem) { return; }

		EquipmentItem equip = _item as EquipmentItem;
		
		StringBuilder sb = new StringBuilder();
		sb.Append("[#E8E274]");
		sb.Append(LocalizationUtil.GetMent(920204123));
		sb.Append(" [#FFFFFF]");
		_txtLevel.Text = GameUtil.InsertName(sb.ToString(), new string[] { equip._Level.ToString() });
		GameUtil.AutoChangeSpriteText(_txtLevel, 56f, 24f, 1f);
	}

	/// <summary>
	/// At or above max level, the bar is full and the MAX message is shown. Otherwise the text is
	/// "current/next" and the bar is their ratio, so 30/120 gives 0.25.
	/// </summary>
	private void SetItemExp()
	{
		_txtExp.gameObject.SetActive(_isEquipmentItem);
		_imgExpBg.gameObject.SetActive(_isEquipmentItem);
		
		if (false == _isEquipmentItem) { return; }
		
		EquipmentItem equip = _item as EquipmentItem;
		if (equip == null)
			return;
		
		// set
		if (equip._Level >= equip._ItemTableInfo.MaxLevel)
		{
			_txtExp.Text = LocalizationUtil.GetMent(920201002); //MAX
			_progressExp.Value = 1.0f;
		}
		else
		{
			int currentExp = equip.CurrentNeedExp;
			int nextExp = equip.NextNeedExp;
			_txtExp.Text = string.Concat(currentExp, '/', nextExp);

			float percentExp = ((float)currentExp / (float)nextExp);
			_progressExp.Value = percentExp;
		}
	}

	/// <summary>
	/// Builds a throwaway level-1 EquipmentItem from MaxRankItemCode only to read its rank name.
	/// </summary>
	private void SetItemMaxRank()
	{
		_txtMaxEvolve.gameObject.SetActive(_isEquipmentItem);
		if (false == _isEquipmentItem) { return; }

		EquipmentItem equip = _item as EquipmentItem;
		
		// 1. get max-rank item code info by attending item code
		int maxRankItemCode = equip._ItemTableInfo.MaxRankItemCode;
		
		// 2. just create at level 1
		EquipmentItem maxRankEquipmentItem = new EquipmentItem(maxRankItemCode, 1);
		
		// 3. set max-rank
		string maxEvolveMent = LocalizationUtil.GetMent(920204116);
		StringBuilder sb = new StringBuilder();
		sb.Append("[#E8E274]");
		sb.Append(maxEvolveMent);
		sb.Append(" [#FFFFFF]");
		sb.Append(maxRankEquipmentItem._ItemTableInfo.GetRank.Name);
		_txtMaxEvolve.Text = sb.ToString();
	}
	
	/// <summary>
	/// Each row index falls into one of three ranges. Below OptionCount, rows show the item's
	/// options, with empty text for slots the item has not filled. Below MaxOptionCount, rows are
	/// locked and named after a higher-rank item. Beyond that, rows are hidden.
	/// </summary>
	private void SetItemOptions()
	{
		_optionContainer.gameObject.SetActive(_isEquipmentItem);
		if (false == _isEquipmentItem) { return; }
		
		EquipmentItem equip = _item as EquipmentItem;
		
		int maxOptionCount = equip._ItemTableInfo.MaxOptionCount; 
		int optionCount = equip._ItemTableInfo.OptionCount;
		int existOptionCount = equip.GetOptionCount();
		int itemCode = equip._ItemCode;
		for (int i = 0; i < _options.Length; ++i)
		{
			if (i < optionCount) // 현 장비 옵션 세팅
			{
				if (i >= existOptionCount)
				{
					_options[i].Enable(equip, 0);
				}
				else
				{
					_options[i].Enable(equip, equip.GetOptionCode(i));
				}
			}
			else if (i < maxOptionCount) // 최상 장비 잠금 옵션 세팅
			{
				// itemCode advances one rank for each locked row. With OptionCount 1 and
				// MaxOptionCount 3, row 1 names the next rank and row 2 the rank after it. If the
				// chain ends (code ≤ 0), that row is skipped and keeps its state from the previous
				// Setup.
				itemCode = SingletonBase<ItemManager>.Instance.GetNextRankCode(itemCode); // 진화 장비까지 찾아야한다.
				if (0 >= itemCode) continue;
				_options[i].Disable(itemCode);
			}
			else // index 가 초과시 가리기 처리
			{
				_options[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Hidden for equipped items. When the table has no description, the label stays visible but
	/// its text is not rewritten.
	/// </summary>
	private void SetItemDescription()
	{
		_txtDescription.gameObject.SetActive(!_isEquipedItem);
		if (_isEquipedItem) { return; }

		if (false == _item._ItemTableInfo.HasDescription) { return; }
		
		// description
		_txtDescription.Text = _item._ItemTableInfo.Description;
	}
	
	/// <summary>
	/// Hidden for non-equipment. Without info from ItemManager, every line uses the muted colour
	/// and reads its value from the item. With info, the colour follows _count_lack (muted when
	/// lacking, green otherwise) and the value comes from _def_value.
	/// </summary>
	private void SetItemPassiveOption()
	{
		_pieceOptions[(int)PieceOptionType.Passive]._container.gameObject.SetActive(_isEquipmentItem);
		if (false == _isEquipmentItem) { return; }
		
		// init value
		UIPieceOption uiOption = _pieceOptions[(int)PieceOptionType.Passive];
		EquipmentItem equip = _item as EquipmentItem;

		// data
		List<int> passivePieceOptionCodes = _item._ItemTableInfo.PassivePieceOptionCodes;

		// init
		uiOption._txtTitle.SetText(920204117); // passive option text
		// An empty code list shows the "no option" message and hides all lines; otherwise the
		// lines are shown again, so any with no data keep their previous text.
		if (0 >= passivePieceOptionCodes.Count) // non-option
		{
			uiOption._txtEmptyMent.gameObject.SetActive(true);
			uiOption._txtEmptyMent.SetText(920204119);
			for (int i = 0; i < uiOption._txtOptions.Length; ++i)
			{
				uiOption._txtOptions[i].gameObject.SetActive(false);
			}
			return;
		}
		else // option
		{
			uiOption._txtEmptyMent.gameObject.SetActive(false);
			for (int i = 0; i < uiOption._txtOptions.Length; ++i)
			{
				uiOption._txtOptions[i].gameObject.SetActive(true);
			}
			StringBuilder sb = new StringBuilder();

			// set ment
			int ment;
			List<Constants.PassiveOptionInfo> list_passiveInfo = SingletonBase<ItemManager>.Instance.GetPassiveOptionInfo(equip);
			float value = 0.0f;

			if (list_passiveInfo == null)
			{
				for (int i = 0; i < passivePieceOptionCodes.Count; ++i)
				{
					// Gives 2, 4 and 6 for rows 0, 1 and 2. It is inserted as the first argument
					// of the line message.
					ment = (i + 1) * 2;

					// The same RGB values as UIOption's disabled colour, given on a 0–255 scale.
					uiOption._txtOptions[i].SetFontColor(173f, 169f, 145f, 255f);

					value = equip.GetOptionValue(passivePieceOptionCodes[i]);
					if (value > 0.0f)
					{
						EquipItemOption option = new EquipItemOption(passivePieceOptionCodes[i]);
						// Only positive values are scaled: a value type of 2 multiplies by 100, so
						// 0.2 becomes 20.
						if (2 == option.GetBuffValueType)
						{
							value *= 100.0f;
						}
					}
					sb.Append(GameUtil.InsertName(
						LocalizationUtil.GetMent(920204118)
						, new string[] { 
						ment.ToString(), 
						GameUtil.InsertName(LocalizationUtil.FindName(passivePieceOptionCodes[i]), new string[] { value.ToString() })
					}));
					uiOption._txtOptions[i].Text = sb.ToString();
					// Clears the builder so the next row starts from empty text.
					sb.Length = 0;
				}
            }
            else
            {
                for (int i = 0; i < list_passiveInfo.Count; ++i)
                {
                    ment = (i + 1) * 2;

                    if (list_passiveInfo[i]._count_lack == true)
                    {
                        uiOption._txtOptions[i].SetFontColor(173f, 169f, 145f, 255f);
                    }
                    else
                    {
                        uiOption._txtOptions[i].SetFontColor(0f, 255f, 0f, 255f);
                    }

                    value = list_passiveInfo[i]._def_value;
                    if (value > 0.0f)
                    {
                        // The value type is looked up with passivePieceOptionCodes[i], while the
                        // name uses the info's _option_code. The scaling therefore assumes the two
                        // lists line up by index.
                        EquipItemOption option = new EquipItemOption(passivePieceOptionCodes[i]);
                        if (2 == option.GetBuffValueType)
                        {
                            value *= 100.0f;
                        }
                    }
                    sb.Append(GameUtil.InsertName(
                        LocalizationUtil.GetMent(920204118)
                        , new string[] { 
                        ment.ToString(), 
                        GameUtil.InsertName(LocalizationUtil.FindName(list_passiveInfo[i]._option_code), new string[] { value.ToString() })
                    }));
                    uiOption._txtOptions[i].Text = sb.ToString();
                    sb.Length = 0;
                }
            }
		}
    }

	/// <summary>
	/// Follows the same show, empty-state and colour rules as the passive panel, but each line
	/// holds only the option name and no value.
	/// </summary>
	private void SetItemActiveOption()
	{
		_pieceOptions[(int)PieceOptionType.Active]._container.gameObject.SetActive(_isEquipmentItem);
		if (false == _isEquipmentItem) { return; }
		
		// init value
		UIPieceOption uiOption = _pieceOptions[(int)PieceOptionType.Active];
		EquipmentItem equip = _item as EquipmentItem;

		// data
		List<int> activePieceOptionCodes = _item._ItemTableInfo.ActivePieceOptionCodes;

		// init
		uiOption._txtTitle.SetText(920204120); // active option text
		if (0 >= activePieceOptionCodes.Count) // non-option
		{
			uiOption._txtEmptyMent.gameObject.SetActive(true);
			uiOption._txtEmptyMent.SetText(920204122);
			for (int i = 0; i < uiOption._txtOptions.Length; ++i)
			{
				uiOption._txtOptions[i].gameObject.SetActive(false);
			}
			return;
		}
		else // option
		{
			uiOption._txtEmptyMent.gameObject.SetActive(false);
			for (int i = 0; i < uiOption._txtOptions.Length; ++i)
			{
				uiOption._txtOptions[i].gameObject.SetActive(true);
			}

			// set ment
			List<Constants.ActiveOptionInfo> list_activeInfo = SingletonBase<ItemManager>.Instance.GetActiveOptionInfo(equip);
            if (list_activeInfo == null)
            {
                for(int i = 0; i < activePieceOptionCodes.Count; i++)
                {
                    uiOption._txtOptions[i].SetFontColor(173f, 169f, 145f, 255f);
                    uiOption._txtOptions[i].Text = LocalizationUtil.FindName(activePieceOptionCodes[i]);
                }
            }
            else
            {
                for (int i = 0; i < list_activeInfo.Count; ++i)
                {
                    if (list_activeInfo[i]._count_lack == true)
                    {
                        uiOption._txtOptions[i].SetFontColor(173f, 169f, 145f, 255f);
                    }
                    else
                    {
                        uiOption._txtOptions[i].SetFontColor(0f, 255f, 0f, 255f);
                    }
                    uiOption._txtOptions[i].Text = LocalizationUtil.FindName(list_activeInfo[i]._option_code);
                }
            }
        }
	}

	/// <summary>
	/// A positive NeedClassInt shows the class name followed by the class message. Zero or less
	/// shows the all-class text. The class is read through ItemTableInfo.GetItemInfo by item code.
	/// </summary>
	private void SetItemClass()
	{
		_txtClass.gameObject.SetActive(true);
		string classMent = LocalizationUtil.GetMent(920204107);
		
		int needClass = ItemTableInfo.GetItemInfo(_item._ItemCode).NeedClassInt;
		if (0 < needClass)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(LocalizationUtil.FindName(needClass));
			sb.Append(classMent);
			_txtClass.Text = sb.ToString();
			sb.Length = 0;
		}
		else
		{
			_txtClass.SetText(920204501); // all class
		}
	}

	/// <summary>
	/// A sellable item shows the price message, a colour tag and the price formatted with "N0",
	/// which uses group separators and no decimals, so 12345 becomes "12,345" under an English
	/// culture. An unsellable item shows only a colour tag and the can't-sell message.
	/// </summary>
	private void SetItemSellPrice()
	{
		StringBuilder sb = new StringBuilder();
		
		_txtSellPrice.gameObject.SetActive(true);
		if (_item._ItemTableInfo.SellAble)
		{
			sb.Append(LocalizationUtil.GetMent(920204110));
			sb.Append("[#F5CD6D]");
			
			sb.Append(_item._ItemTableInfo.SellPrice.ToString("N0"));
			_txtSellPrice.Text = sb.ToString();
			sb.Length = 0;
		}
		else // cant sell
		{
			sb.Append("[#FF2929]");
			sb.Append(LocalizationUtil.GetMent(920204115));
			_txtSellPrice.Text = sb.ToString();
			sb.Length = 0;
		}
	}
	
	/// <summary>
	/// Passing 0 hides every button without touching its label. SetFormUIBag then shows the ones
	/// that apply.
	/// </summary>
	private void SetItemButton()
	{
		for (int i = 0; i < _bottomBtns.Length; ++i)
		{
			_bottomBtns[i].SetActive(false, 0);
		}
	}

	/// <summary>
	/// Always shows the button, changes its label only when textCode is positive, and replaces its
	/// input callback.
	/// </summary>
	private void SetButtonActive(ButtonType type, bool active
		, int textCode, EZInputDelegate callback)
	{
		_bottomBtns[(int)type].SetActive(true, textCode);	
		_bottomBtns[(int)type].SetInputCallback(callback);
	}

	private void SetForm()
	{
		SetFormUIBag();
	}
	
	/// <summary>
	/// Buttons depend on the bag's screen: the character view and its storage view offer sell,
	/// upgrade, equip or use, and the level-up view offers register for equipment only. The parent
	/// is assumed to carry a UIBag.
	/// </summary>
	private void SetFormUIBag()
	{
		if (null == _parent) return;
		
		UIBag uiBag = _parent.GetComponent<UIBag>();
		switch (uiBag._curBagState)
		{
		case UIBag.BagState.UICharacterState:
			// Reads the left-panel state from the UICharacterState on the bag's own _parent.
			UICharacterState.LeftState curState 
				= uiBag._parent.GetComponent<UICharacterState>()._curState;
				
			switch (curState)
			{
			case UICharacterState.LeftState.None:
			case UICharacterState.LeftState.ShowStorage: 
				if (_item._ItemTableInfo.SellAble)
				{
					SetButtonActive(ButtonType.Sell
					                , true
					                , 0 // sell
					                , OnClickSell);
				}

				// Equipped items get only the long upgrade button. Unequipped ones get the short
				// upgrade button, plus Equip when the table marks the item as equipable.
				if (_isEquipmentItem)
				{
					if (_isEquipedItem)
					{
						SetButtonActive(ButtonType.UpgradeLong
						                , true
						                , 920204316 // upgrade
						                , OnClickUpgrade);
					}
					else
					{
						SetButtonActive(ButtonType.UpgradeShort
						                , true
						                , 920204316 // upgrade
						                , OnClickUpgrade);

						// wear button
						if (_item._ItemTableInfo.IsEquipable())
						{
							SetButtonActive(ButtonType.Equip
							                , true
							                , 920204301 // equip
							                , OnClickEquip);
						}
					}
				}
				else // consume
				{
					bool quick_move = false;
					if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_item._ItemCode, "quick_move") == true)
						quick_move = ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_item._ItemCode, "quick_move") > 0 ? true : false);

					// Use appears only for types that are neither NotUsed nor at or above BuffMax.
					// Either early return leaves the whole method, after Sell may already have
					// been shown.
					Constants.ConsumableType useType = _item._ItemTableInfo.UseType;
					if (Constants.ConsumableType.NotUsed == useType) { return; }
					if (Constants.ConsumableType.BuffMax <= useType) { return; }
					
					SetButtonActive(ButtonType.Use
					                , true
					                , 0 // use
					                , OnClickUse);
				}
				break;
			}
			break;
		// In the level-up screen, only equipment gets a button, and it reuses the UpgradeLong slot
		// with the register label.
		case UIBag.BagState.UIEquipLevelUp:
			if (false == _item._ItemTableInfo.IsEquipmentItem) { return; }
			SetButtonActive(ButtonType.UpgradeLong
			                , true
			                , 920252102 // resist
			                , OnClickResist);
			break;
		}
	}
	#endregion

	#region INPUT-DELEGATE
	/// <summary>
	/// Like the other handlers, this ignores every event except TAP, detargets all other pointers
	/// and plays the button sound before acting.
	/// </summary>
	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (POINTER_INFO.INPUT_EVENT.TAP != ptr.evt) { return; }
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		
		Close();
	}

	/// <summary>
	/// Works only in the character-state bag view. It opens the upgrade popup on the
	/// UICharacterState two levels up from the tooltip, at _parent.parent.
	/// </summary>
	private void OnClickUpgrade(ref POINTER_INFO ptr)
	{
		if (POINTER_INFO.INPUT_EVENT.TAP != ptr.evt) { return; }
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		// play sound
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		
		if (null == _parent) return;
		
		UIBag uiBag = _parent.GetComponent<UIBag>();
		switch (uiBag._curBagState)
		{
		case UIBag.BagState.UICharacterState:
			_parent.parent.GetComponent<UICharacterState>().SetUpgradePopup(_item as EquipmentItem);
			break;
		}
	}

	/// <summary>
	/// Sends an equip-change request with the item index. When the reply arrives, the callback
	/// refreshes the hero's Gs, refreshes the character view if the bag is in that state, reloads
	/// the bag page with SetPage(true), and closes the tooltip.
	/// </summary>
	private void OnClickEquip(ref POINTER_INFO ptr)
	{
		if (POINTER_INFO.INPUT_EVENT.TAP != ptr.evt) { return; }
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		// play sound
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		
		if (null == _parent) return;
		
		ProtocolManager.Instance.itemProtocol.RequestCharacterEquipChange(
			this._item._ItemIdx
			, (bool res) =>
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();

			UIBag uiBag = _parent.GetComponent<UIBag>();
			if (UIBag.BagState.UICharacterState == uiBag._curBagState)
			{
				_parent.parent.GetComponent<UICharacterState>().Refresh();
			}
			uiBag.SetPage(true);
			Close();
		});
	}

	/// <summary>
	/// Items that are not equipment, or are already at max level, show a warning and stop.
	/// Otherwise the item is handed to the UIEquipLevelUp two levels up; if the parent or the
	/// component is missing, nothing happens.
	/// </summary>
	private void OnClickResist(ref POINTER_INFO ptr)
	{
		if (POINTER_INFO.INPUT_EVENT.TAP != ptr.evt) { return; }
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		// play sound
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		
		EquipmentItem equip = _item as EquipmentItem;
		if (equip == null || equip._Level >= equip._ItemTableInfo.MaxLevel)
		{
		    UISystemFadeOutPopUp.Warning(920248302, null);
			return;
		}
		
		if (_parent == null || _parent.parent == null)
			return;
		
		UIEquipLevelUp levelUp = _parent.parent.GetComponent<UIEquipLevelUp>();
		if (null == levelUp) { return; }
		
		levelUp.SetItem(equip);
	}

	/// <summary>
	/// Uses the item on the hero's actor root. The tooltip stays open.
	/// </summary>
	private void OnClickUse(ref POINTER_INFO ptr)
	{
		if (POINTER_INFO.INPUT_EVENT.TAP != ptr.evt) { return; }
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		// play sound
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		
		_item.UseItem(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
    }

    /// <summary>
    /// Hands the item to UICount.Sell, passing null as the second argument.
    /// </summary>
    private void OnClickSell(ref POINTER_INFO ptr)
    {
        if (POINTER_INFO.INPUT_EVENT.TAP != ptr.evt) { return; }

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        // play sound
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        UICount.Sell(_item, null);
    }
    #endregion
}
