/*
 * Runs an equipment option-change screen: the player picks equipment from an embedded bag, and the
 * panel shows its name, main stat, change count, current options, material and gold costs, and a
 * preview of possible option descriptions. Initialize opens the screen and builds the bag. Both
 * the bag's selection callback and an optional starting serial lead into SetData, which fills the
 * target, option list, costs and preview in that order. The change button checks conditions
 * through the item manager's option-change controller, then sends the request with three lock
 * flags. The completion callback re-reads the item, refreshes the panel and passes before and
 * after copies to a result popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemOptionChange : UIContainerBase
{
	public enum eNEEDITEM_COND
	{
		MAT,
		GOLD,
		MAX,
	}

	/// <summary>
	/// Indexes _groupNotice, with MAX used as the array length; EnableNoticeGroup keeps exactly one
	/// of the two groups visible.
	/// </summary>
	public enum eGROUP_OPTION_NOTICE
	{
		PREVIEW,
		DESC,
		MAX,
	}

	/// <summary>
	/// Holds the selected-item panel's controls, all looked up once in SetChild and later read
	/// through the _groupTarget field.
	/// </summary>
	public struct GroupTarget
	{
		public Transform _transform;
		public UIText _txtName;
		public UIText _txtStatus;
		public UIText _txtStatusValue;
		public UIText _txtOptChange;
		public UIItem _uiItem;
	}

	private UICommonBase	_commonTitle;

	private UIBag			_uiInven;
	private UIButton		_btnChange;
	private UIButton		_btnOptPreview;		// 옵션 미리보기
	private UIButton		_btnOptPreviewClose;
	private UIText			_txtMatNeedCount;
	private UIText			_txtMatCurCount;
	private UIText			_txtGoldNeedCount;
	private UIText			_txtGoldCurCount;
	
	private GroupTarget		_groupTarget;
	private UIOptionListContainer _optionList;
	private Transform[]		_groupNotice;		// 0: 옵션 미리보기, 1: 일반 옵션 설명
	private UIItemOptionChangeResult _resultPopup;
	/// <summary>
	/// Both counts are written by SetNeedItem each time the costs are recomputed.
	/// </summary>
	private int				_curMatItemCount;
	private int				_needMatItemCount;
	/// <summary>
	/// Number of _txtOption_N labels that SetChild looks up, _txtOption_0 through _txtOption_11.
	/// </summary>
	public readonly int		OPTION_LIST_MAX = 12;

	/// <summary>
	/// Distinct option description codes for the preview, in first-seen order;
	/// ResetPreviewOptionList clears it before each rebuild.
	/// </summary>
	List<int>		_list_option_codes = new List<int>();
	List<UIText>	_list_option_ui = new List<UIText>();	// OptionList 12개

	public static string GetDefaultName()
	{
		return "UIItemOptionChange";
	}

	public static UIItemOptionChange Create( string serial )
	{
		// Creates the container at top depth and initializes it at once; an empty serial opens the
		// screen with nothing selected.
		UIItemOptionChange ui = UIContainerBase.Create<UIItemOptionChange> (GetDefaultName (), UIConstants.UI_DEPTH_LEVEL.TOP) as UIItemOptionChange;
		ui.Initialize( serial );
		return ui;
	}

	protected override void SetActivatedInputBack ()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		Close();
	}

	protected override void _Awake ()
	{
		BackStepUI ();		
	}
	
	public override void Refresh ()
	{
		// Skips refreshing while the screen is hidden; CmdSelectedItem uses the same guard.
		if( false == gameObject.activeInHierarchy ) return;
		RefreshUI();
	}
	
	protected override void CloseProccess ()
	{
		base.CloseProccess ();
		if( _commonTitle != null )
		{
			_commonTitle.Close();
		}
		// After the shared title bar is closed, this container is destroyed by name and the
		// character state container is refreshed.
		SingletonGameObjectBase< UIControlManager >.Instance.DestroyUIContainer (_name);
		SingletonGameObjectBase< UIControlManager >.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}

	protected override void SetChild ()
	{
		base.SetChild ();

		// Every control below is found by name under the _imgBG child, so these names must match
		// the prefab hierarchy.
		Transform pack = UIContainerRoot.FindChildComponent< BTButton >( transform, "_imgBG").transform;

		_btnChange = UIContainerRoot.AddInputDelegate<UIButton>( pack, "_btnChange", OnClickOptionChange );

		_groupTarget = new GroupTarget();
		_groupTarget._transform = UIContainerRoot.FindChildComponent< Transform >( pack, "_groupTarget");
		_groupTarget._txtOptChange = UIContainerRoot.FindChildComponent< UIText >( _groupTarget._transform, "_txtChangeCountName");
		_groupTarget._txtStatus = UIContainerRoot.FindChildComponent< UIText >( _groupTarget._transform, "_txtStatusName");
		// The status value label is looked up as a child of the status name label, not of the
		// group.
		_groupTarget._txtStatusValue = UIContainerRoot.FindChildComponent< UIText >( _groupTarget._txtStatus.transform, "_txtValue");

		Transform name = UIContainerRoot.FindChildComponent< PackedSprite >( _groupTarget._transform, "_imgNameBG").transform;
		_groupTarget._txtName = UIContainerRoot.FindChildComponent< UIText >(name, "_txtName");

		Transform target = UIContainerRoot.FindChildComponent< Transform >( _groupTarget._transform, "_targetItem");
		_groupTarget._uiItem = UIItem.Create( target, Vector2.zero );

		Transform optIn = UIContainerRoot.FindChildComponent< Transform >( _groupTarget._transform, "_posOptionList");
		_optionList = UIOptionListContainer.Create( optIn, new Vector2(0f, 0f) );

		Transform needItem = UIContainerRoot.FindChildComponent< Transform >( pack, "_groupNeedItem");
		
		Transform gold = UIContainerRoot.FindChildComponent< BTButton >( needItem, "_imgGoldBG").transform;
		_txtGoldNeedCount = UIContainerRoot.FindChildComponent< UIText >(gold, "_txtNeedValue");
		_txtGoldCurCount = UIContainerRoot.FindChildComponent< UIText >(gold, "_txtCurValue");
		
		Transform mat = UIContainerRoot.FindChildComponent< BTButton >( needItem, "_imgMaterialBG").transform;
		_txtMatNeedCount = UIContainerRoot.FindChildComponent< UIText >(mat, "_txtNeedValue");
		_txtMatCurCount = UIContainerRoot.FindChildComponent< UIText >(mat, "_txtCurValue");
		
		// DESC and PREVIEW are filled below by enum index.
		_groupNotice = new Transform[(int)eGROUP_OPTION_NOTICE.MAX];

		Transform notice = UIContainerRoot.FindChildComponent< Transform >( pack, "_groupNotice");
		int index = (int)eGROUP_OPTION_NOTICE.DESC;
		_groupNotice[index] = UIContainerRoot.FindChildComponent< Transform >( notice, "_groupDesc");
		_btnOptPreview = UIContainerRoot.SetInputDelegate< UIButton > ( _groupNotice[index], "_btnOptionPreview"									
		                                                              , OnclickOptionPreview
		                                                              );

		index = (int)eGROUP_OPTION_NOTICE.PREVIEW;
		_groupNotice[index] = UIContainerRoot.FindChildComponent< Transform >( notice, "_groupOptionPreview");
		_btnOptPreviewClose = UIContainerRoot.SetInputDelegate< UIButton > ( _groupNotice[index], "_btnClose"
		                                                            , OnclickOptionPreviewClose
		                                                            );

		// The option labels sit inside the preview group, so index still refers to PREVIEW here.
		for( int i=0; i<OPTION_LIST_MAX; ++i )
		{
			_list_option_ui.Add(
				UIContainerRoot.FindChildComponent< UIText >( _groupNotice[index], "_txtOption_" + i )
			                    );
		}
	}

	/// <summary>
	/// Returns the panel to its no-selection state: change button disabled, texts blank, slot
	/// emptied, option list disabled, costs recomputed for no item, preview hidden and the
	/// description group shown.
	/// </summary>
	public void Reset()
	{
		_btnChange.controlIsEnabled = false;
		_groupTarget._txtStatus.Text = string.Empty;
		_groupTarget._txtStatusValue.Text = string.Empty;
		_groupTarget._txtName.Text = string.Empty;
		_groupTarget._uiItem.Clear();
		_groupTarget._uiItem.SetSlot(true);
		
		if( _optionList != null )
		{
			_optionList.Disable();
		}

		// With null the need count stays 0, so both cost labels read "/ 0" and the current amounts
		// use the sufficient color.
		SetNeedItem(null);
		ResetPreviewOptionList();
		
		EnableNoticeGroup(eGROUP_OPTION_NOTICE.DESC);
	}
	
	public void Initialize( string serial )
	{
		Open();

		// The title bar is created once and reused across Initialize calls; CloseProccess closes
		// it.
		if (_commonTitle == null) {
			_commonTitle = UICommonBase.Create( UIConstants.TitleUI.UIItemOptionChange
                                      , UIConstants.Property.Gold , UIConstants.Property.Gem
			                          , UIConstants.Property.None , UIConstants.Property.None
			                          , null );
		}

		// Selecting an item in the bag calls CmdSelectedItem.
		_uiInven = UIBag.Create( transform, UIBag.BagState.UIItemOptionChange, InventoryCategory.Equip);
		_uiInven.ChangeTab( InventoryCategory.Equip, false);
		_uiInven.SetCmdSelectedItem( CmdSelectedItem );

		// With an empty serial the panel stays blank; otherwise the bag marks the item and the
		// panel is filled from it.
		if(serial.Length <= 0) return;
		
		
		_uiInven.SetCurItem(serial);

		SetData(serial);
		EnableNoticeGroup(eGROUP_OPTION_NOTICE.DESC);
	}
	
	private void SetData( string serial )
	{
		// Looks the serial up among the current hero's items; a missing or non-equipment item
		// becomes null through the cast, and the panel resets.
		EquipmentItem target = SingletonBase<ItemManager>.Instance.GetItem( SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq,  serial ) as EquipmentItem;
		
		SetData( target );
	}

	private void SetData( EquipmentItem target )
	{
		if( target == null ) {
			Reset();
			return;
		}

		// SetOptionList runs before SetNeedItem, so the button state and any shortage warning come
		// from the option list's SetData result.
		SetTarget( target );
		SetOptionList( target );
		SetNeedItem( target );
		SetPreviewOptionList( target );
	}

	private void SetTarget( EquipmentItem target )
	{
		if(target == null) return;
		
		_groupTarget._uiItem.SetData( target );
		_groupTarget._txtName.SetColor( target._ItemTableInfo.GradeColor() );
		_groupTarget._txtName.Text = string.Format("{0}+{1}", target._ItemTableInfo.ItemName, target._EnchantLevel);

		//공격 옵션인지 체크. 
		bool isAttackOpt = (target._ItemTableInfo.StatusCode == Constants.BuffCode.NormalAtk);
		// Picks one of two label codes depending on whether the item's status is attack; attack
		// items then show the offense range and others the defense value.
		int statusCode = isAttackOpt ? 920204101 : 920204103;
		_groupTarget._txtStatus.Text = LocalizationUtil.GetMent( statusCode );

		if( isAttackOpt )
		{
			_groupTarget._txtStatusValue.Text = target._OffenseMin + " ~ " + target._OffenseMax;
		}
		else {
			_groupTarget._txtStatusValue.Text = target._Defense.ToString();
		}

		string headerInfo = LocalizationUtil.GetMent( 920245105 );

		// Inserts the number of option changes already made into the localized header text.
		_groupTarget._txtOptChange.Text = GameUtil.InsertName( headerInfo
		                                                     , target._optionChangeCount.ToString() );
	}

	private void SetPreviewOptionList( EquipmentItem target )
	{
		// 일단 다 날린다.
		ResetPreviewOptionList();

		if( target == null ) return;	// 장비 탈착시 Clear 되도록 체크.
		
		int[] optGroupCodes = target._ItemTableInfo.OptionGroupCodes;

		// Codes are read up to the first non-positive entry. Each group adds up to two description
		// codes, skipping zeros and duplicates: if two groups share description_code 5, it is
		// listed once.
		if( optGroupCodes.Length <= 0 ) return;

		int optionDescCode = 0;

		for(int i=0; i < optGroupCodes.Length; ++i) {

			if ( optGroupCodes[i] <= 0 ) break;

			optionDescCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( optGroupCodes[i], "description_code" );

			if(optionDescCode > 0 && !_list_option_codes.Contains(optionDescCode)) {
				_list_option_codes.Add(optionDescCode);
			}

			optionDescCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( optGroupCodes[i], "description2_code" );

			if(optionDescCode > 0 && !_list_option_codes.Contains(optionDescCode)) {
				_list_option_codes.Add(optionDescCode);
			}
		}

		int listCount = _list_option_codes.Count;

		// Only as many codes as there are labels are shown: 14 distinct codes fill the 12 labels
		// and drop the last two, and 3 codes leave labels 3 to 11 hidden.
		for( int i=0; i < _list_option_ui.Count; ++i ) {
			if(i >= listCount)
			{
				_list_option_ui[i].gameObject.SetActive(false);
			}
			else 
			{
				_list_option_ui[i].Text = LocalizationUtil.GetMent(_list_option_codes[i]);
				
				_list_option_ui[i].gameObject.SetActive(true);
			}
		}
	}

	private void ResetPreviewOptionList()
	{
		_list_option_codes.Clear();

		if( _list_option_ui == null ) return;

		for( int i=0; i < _list_option_ui.Count; ++i ) {
			_list_option_ui[i].gameObject.SetActive(false);
		}
	}

	private void SetOptionList( EquipmentItem target )
	{
		if( target == null ) return;
		
		// The bool returned by the option list's SetData drives both the change and the preview
		// buttons.
		bool isCheckCondition = _optionList.SetData( target );

		SetOptionChangeState( isCheckCondition );
	}

	private void SetOptionChangeState( bool changeAble )
	{
		_btnChange.controlIsEnabled = changeAble;

		_btnOptPreview.controlIsEnabled = changeAble;

		// When the change is not allowed, the preview is swapped back to the description group and
		// a warning popup shows.
		if( !changeAble )
		{
			EnableNoticeGroup(eGROUP_OPTION_NOTICE.DESC);

			UISystemFadeOutPopUp.Warning( 920845012 );//연마 재료 또는 골드가 부족합니다.
		}
	}

	/// <summary>
	/// Material need is one more than the item's change count, and gold need is 100 per material:
	/// an item changed 4 times needs 5 materials and 500 gold. Each current amount turns red when
	/// it is below its need.
	/// </summary>
	private void SetNeedItem( EquipmentItem target )
	{
        // Finds the hero's stack of the option-change material; with no stack the current count
        // stays 0.
        ItemBase info = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, EquipOptionChangeController.OPTION_CHANGE_MAT);

		int curMatCount = 0;
		int needMatCount = 0;
		
		if( target != null )
		{
		    needMatCount = target._optionChangeCount + 1;
		}
		
		if(info != null)
		{
			curMatCount = info._Amount;
		}
		_curMatItemCount = curMatCount;
		_needMatItemCount = needMatCount;
		
		// RGB channels on a 0 to 255 scale: (0, 217, 61) when there is enough, (255, 0, 0) when
		// short.
		float r = 0f;
		float g = 217f;
		float b = 61f;
		
		if(curMatCount < needMatCount)
		{
			r = 255f;
			g = 0f;
			b = 0f;
		}
		
		_txtMatCurCount.SetFontColor(r, g, b, 255f);
		_txtMatCurCount.Text = curMatCount.ToString();
		_txtMatNeedCount.Text = "/ " + needMatCount;
		
		CharacterInfo hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
        int _curGold = hero._Gold._Value;
		int _needGold = needMatCount * 100; // 골드는 수치로 확정. 100 *999 가 최대
		
		r = 0f;
		g = 217f;
		b = 61f;
		
		if(_curGold < _needGold)
		{
			r = 255f;
			g = 0f;
			b = 0f;
		}
		
		_txtGoldCurCount.SetFontColor(r, g, b, 255f);
		_txtGoldCurCount.Text = _curGold.ToString();
		_txtGoldNeedCount.Text = "/ " + _needGold;
		
	}

	/// <summary>
	/// Shows only the group matching t and hides the other.
	/// </summary>
	private void EnableNoticeGroup( eGROUP_OPTION_NOTICE t )
	{
		for(int i=0; i<(int)eGROUP_OPTION_NOTICE.MAX; ++i)
		{
			if(t == (eGROUP_OPTION_NOTICE)i)
			{
				_groupNotice[i].gameObject.SetActive(true);
			}
			else
			{
				_groupNotice[i].gameObject.SetActive(false);
			}
		}
	}

	private void OnClickOptionChange( ref POINTER_INFO ptr )
	{
		// Reacts on PRESS, while the two preview buttons react on TAP.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		// 최대 옵션이면 재확인 메시지 보여줌.
		bool isCheckCondition = SingletonBase<ItemManager>.Instance._EquipOptionChangeController.CheckCondition( _groupTarget._uiItem._item as EquipmentItem
		                                                                    , _optionList.GetLockCount(), CmdSendOptionChange );

		if(isCheckCondition) CmdSendOptionChange();
	}

	private void CmdSendOptionChange()
	{
        // Sends the item index and the lock state of option slots 0, 1 and 2; OptionChangeComplete
        // receives the outcome.
        SingletonBase<ItemManager>.Instance._EquipOptionChangeController.SendOptionChange(
			                                          _groupTarget._uiItem._item._ItemIdx,
		                                              _optionList.IsLock(0),
		                                              _optionList.IsLock(1),
		                                              _optionList.IsLock(2),
		                                              OptionChangeComplete	);
	}

	/// <summary>
	/// 변경 완료 
	/// 착용 장비값 refresh
	/// </summary>
	private void OptionChangeComplete( bool ret )
	{
		if( _groupTarget._uiItem._item == null ) return;

		// RefreshUI re-fetches the item and rebinds the slot, so a clone is taken first to keep
		// the pre-change options for the popup.
		EquipmentItem originalTarget = _groupTarget._uiItem._item.Clone() as EquipmentItem;

		RefreshUI();

		// The result popup is created once and kept; its lock callback is registered only at
		// creation.
		if( _resultPopup == null ) 
		{
			_resultPopup = UIItemOptionChangeResult.Create();
			
			_resultPopup.CmdOptionLockStateNoti( CmdOptionLockStateNoti );
		}

		_resultPopup.SetData( UIItemOptionChangeResult.eGROUP.TARGET, originalTarget );

		// Copies the current lock states onto the popup's before-change group.
		_resultPopup.CloneLockState(_optionList, UIItemOptionChangeResult.eGROUP.TARGET);
		
		_resultPopup.SetData( UIItemOptionChangeResult.eGROUP.RESULT,  _groupTarget._uiItem._item as EquipmentItem );

	}

	/// <summary>
	/// 결과 팝업 : 변경 결과 옵션에 락 눌렀을때 callback
	/// </summary>
	/// <param name="idx">Index.</param>
	private void CmdOptionLockStateNoti( int idx, bool islock )
	{
		// UnLock receives the inverse of the lock state reported by the popup for slot idx.
		_optionList.UnLock( idx, !islock );
	}

	/// <summary>
	/// Re-fetches the displayed item by serial so new values show, and resets the panel if the item
	/// is gone. It calls RefreshOption rather than SetData on the option list, so button states and
	/// the shortage warning are not recomputed here.
	/// </summary>
	public void RefreshUI()
	{
		if( _groupTarget._uiItem._item == null ) return;

		EquipmentItem target = SingletonBase< ItemManager >.Instance.GetItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _groupTarget._uiItem._item._ItemSerialCode ) as EquipmentItem;

		if(target == null)
		{
			Reset();
			return;
		}

		SetTarget( target );
		_optionList.RefreshOption( target );
		SetNeedItem( target );
		SetPreviewOptionList( target );
	}

	private void CmdSelectedItem( ItemBase item )
	{
		if(item == null) return;
		
		if(false == gameObject.activeInHierarchy) return;

		// Non-equipment selections are ignored and the current panel is left as it is.
		if( item._ItemTableInfo.SortType != (int)TableConstants.SortType.Equipment ) return;
		
		SetData( ( item as EquipmentItem ) );
	}

	private void OnclickOptionPreview( ref POINTER_INFO ptr ) 
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;

		EnableNoticeGroup(eGROUP_OPTION_NOTICE.PREVIEW);
	}

	private void OnclickOptionPreviewClose( ref POINTER_INFO ptr ) 
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		EnableNoticeGroup(eGROUP_OPTION_NOTICE.DESC);
	}
}
