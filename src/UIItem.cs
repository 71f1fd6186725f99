/*
 * Shows one item slot: the icon, the grade background and the count, and for equipment items also
 * the rank, compose level, evolution stars, a wear-impossible overlay, and either the equip mark
 * or a compare arrow. Awake finds each child sprite by name and calls Clear, so every indicator
 * starts hidden. Each SetData overload calls Clear again and then turns on only the indicators
 * that apply, so a reused slot keeps nothing from its last item. Presses go to OnLBtnDown, which
 * uses the values stored by SetToolTip, SetClickSound, SetClickAction and SetCmdLBtnDown.
 */
using UnityEngine;
using Communication;
using Table;
using System;

public class UIItem : UIContainerRoot
{
    //! 아이템 슬롯 칸수
	public const int SlotSize = 100;

    //! 아이템 아이콘 속성
    public ItemBase _item;

    public static string GetDefaultName()
    {
        return "UIIcon";
    }

    /// <summary>
    /// Loads the resource under the prefabPath key and returns null if it is not a GameObject.
    /// Otherwise it takes that object's UIItem component and puts it under parent at pos. The z is
    /// always -10, whatever pos is, and the scale is the same on all three axes.
    /// </summary>
    public static UIItem Create(Transform parent, Vector2 pos, float scale = 1.0f)
    {
        GameObject prefab = ResourceManager.Instance.LoadResource(prefabPath, null, true) as GameObject;
        if (prefab == null )
        {
            return null;
        }
        UIItem ui = prefab.GetComponent<UIItem>();
        ui.transform.parent = parent;
        ui.transform.localPosition = new UnityEngine.Vector3(pos.x, pos.y, -10.0f);
        ui.transform.localScale = new UnityEngine.Vector3(scale, scale, scale);
        return ui;
    }

    public void SetCmdLBtnDown(CommandPattern cmd)
    {
        // A null command hides the button object and returns before the handler is registered.
        _cmdLBtnDown = cmd;
        if (_cmdLBtnDown == null)
        {
            _btnItem.gameObject.SetActive(false);
            return;
        }

        _btnItem.gameObject.SetActive(true);
		// Removing before adding means OnLBtnDown stays registered once, however often this
		// overload is called.
		_btnItem.RemoveInputDelegate (OnLBtnDown);
		_btnItem.AddInputDelegate (OnLBtnDown);
    }

    /// <summary>
    /// Registers the caller's delegate directly and leaves _cmdLBtnDown as it is. OnLBtnDown
    /// therefore runs only if the other overload registered it.
    /// </summary>
    public void SetCmdLBtnDown(EZInputDelegate del)
    {
        _btnItem.gameObject.SetActive(true);
        _btnItem.RemoveInputDelegate(del);
        _btnItem.AddInputDelegate(del);
    }

    public void SetToolTip(bool bShow, eUI_TYPE eUIType, Transform ui = null)
    {
        // These values are read later by OnLBtnDown. The tooltip opens only when bShow is true and
        // an item is set.
        _eUitype = eUIType;
        _bShowTooltip = bShow;
		_targetUI = ui;
    }

    public void SetEquipMarkAble(bool able = true)
    {
        // Gates the last stage of SetData(ItemBase). While this is false, which is the default,
        // neither the equip mark nor the compare arrow is checked.
        _equipMark = able;
    }

	public void SetClickSound(UIConstants.UISound sound){
		_clickSound = sound;
	}

	public void SetClickAction(Transform target){
		_clickActionTarget = target;
	}

    private void Awake()
    {
        Initialize();
        
    }

	public void Clear()
	{
		// Every indicator is hidden here, including the slot background, so SetSlot has to be
		// called after SetData for that background to stay visible.
		_item = null;
		
		_imgSlotBG.gameObject.SetActive(false);
		_imgGradeBG.gameObject.SetActive(false);
		_imgRank.gameObject.SetActive(false);
		_imgComposeBG.gameObject.SetActive(false);
		_txtComposeLevel.gameObject.SetActive(false);
		_imgEquipMark.gameObject.SetActive(false);
		_imgCompareArrow.gameObject.SetActive(false);
		_imgWearImpossible.gameObject.SetActive(false);
		_imgSelection.gameObject.SetActive(false);
        _imgPiece.gameObject.SetActive(false);
		_groupEvolution.gameObject.SetActive(false); 
        _txtCount.gameObject.SetActive(false);

		// Relies on Initialize having filled all EVOLUTION_GRADE.MAX (3) entries of
		// _imgEvolutionGrade.
		for (int i = 0; i < (int)EVOLUTION_GRADE.MAX; i++)
			_imgEvolutionGrade[i].gameObject.SetActive(false);

		// The badge is created only by SetNewBadge, so it may not exist yet.
		if (_imgNewBadge != null)
			_imgNewBadge.gameObject.SetActive(false);


		// The icon is released and hidden only while it is active in the hierarchy.
		// ClearSimpleSprite is called only when _UnloadPathKeySimpleSprite has an entry for this
		// sprite.
		if (_imgItem.gameObject.activeInHierarchy)
		{
			if(_UnloadPathKeySimpleSprite.ContainsKey(_imgItem))
			{
				ClearSimpleSprite(_imgItem);
			}
			_imgItem.gameObject.SetActive(false);
		}
			
	}

    private void Initialize()
    {
		// The lookups go by child name, and their order matters. _txtComposeLevel is searched
		// under _imgComposeBG. Each evolution star is searched under the star before it, so the
		// three stars are nested rather than siblings.
		_btnItem = FindChildComponent<UIButton>(transform, "_btnItem");
        _btnItem.gameObject.SetActive(false);
		
		_imgItem 			= FindChildComponent<SimpleSprite>(transform, "_imgItem");
		_imgSlotBG 			= FindChildComponent<PackedSprite>(transform, "_imgSlotBG");
		_imgGradeBG 		= FindChildComponent<PackedSprite>(transform, "_imgGradeBG");
		_imgRank 			= FindChildComponent<PackedSprite>(transform, "_imgRank");
        _imgComposeBG       = FindChildComponent<PackedSprite>(transform, "_imgComposeBG");
		_txtComposeLevel	= FindChildComponent<SpriteText>(_imgComposeBG.transform, "_txtComposeLevel");
		_imgEquipMark 		= FindChildComponent<PackedSprite>(transform, "_imgEquipMark");
		_imgWearImpossible	= FindChildComponent<PackedSprite>(transform, "_imgWearImpossible");
		_imgCompareArrow	= FindChildComponent<PackedSprite>(transform, "_imgCompareArrow");
		_imgSelection 		= FindChildComponent<PackedSprite>(transform, "_imgSelection");
        _imgPiece           = FindChildComponent<PackedSprite>(transform, "_imgPiece");
		_txtCount 			= FindChildComponent<SpriteText>(transform, "_txtCount");
		//진화 관련
		_groupEvolution    = FindChildComponent<Transform>(transform, "_groupEvolution");
		_imgEvolutionGrade = new PackedSprite[(int)EVOLUTION_GRADE.MAX];
		_imgEvolutionGrade[0] = FindChildComponent<PackedSprite>(_groupEvolution.transform, "_imgEvolution");
		_imgEvolutionGrade[1] = FindChildComponent<PackedSprite>(_imgEvolutionGrade[0].transform, "_imgEvolution");
		_imgEvolutionGrade[2] = FindChildComponent<PackedSprite>(_imgEvolutionGrade[1].transform, "_imgEvolution");

        
		Clear ();
    }
    
    /// <summary>
    /// 아이템아이콘 셋팅 
    /// </summary>
    /// <param name="item"></param>
    public void SetData(ItemBase item)
    {
		
		// Clear runs before the null check, so SetData(null) leaves an empty, hidden slot.
		Clear ();
        _item = item;
		if (item == null)
			return;
		
        SetImage();
        SetItemCount();
        SetGrade();
		bool ret = true;
        // SetPiece returns true only for equipment pieces. Those stop here, showing just the icon,
        // count and grade.
        ret = SetPiece();
        if (ret == true)
            return;
        // Items that are not equipment stop here, with no rank, compose or evolution indicators.
        if (!_item._ItemTableInfo.IsEquipmentItem)
            return;
        SetRank();
        SetCompose();
		SetEvolution();
		SetWearImpossible();

        // For example, with _equipMark on, a worn EquipmentItem gets the equip mark, and
        // SetEquipMark's true return skips the comparison. An item that is not worn goes on to
        // SetCompareItem.
        if (_equipMark == false)
            return;
        ret = SetEquipMark();
        if (ret == true)
            return;
        SetCompareItem();
    }

    public void SetData(int itemCode, int itemCount = 0)
    {
        // Wraps the code and count in a new ItemBase. With the default count of 0, the private
        // SetItemCount shows no number, because it hides any amount of 1 or less.
        this.SetData(new ItemBase(itemCode, itemCount));
    }

    public void SetData(int pathKey, int itemCount, int grade, Action<bool> afterEvent = null)
    {
        // Draws from a raw path key with no item, so _item stays null and a press gives no click
        // effect or tooltip. A pathKey of 0 or less leaves the icon hidden. afterEvent is handed
        // to ChangeSimpleSprite.
        Clear();
        _item = null;

        if (pathKey > 0)
        {
            _imgItem.gameObject.SetActive(true);
            ChangeSimpleSprite(_imgItem, pathKey, _DEFULAT_SIZE, _DEFULAT_SIZE, false, afterEvent);
        }

        //item count
        if (itemCount > 0)
        {
            SetItemCount(itemCount);
        }

        //slot grade
        _imgGradeBG.gameObject.SetActive(true);
        // The grade background is always shown here, and the grade is used directly as its
        // animation index.
        _imgGradeBG.PlayAnim(grade);
    }

    /// <summary>
    /// 장착여부에 따른 셋팅
    /// </summary>
    /// <param name="bEquip"></param>
    public void SetEquipMark(bool bEquip)
    {
        _imgEquipMark.gameObject.SetActive(bEquip);
    }

	/// <summary>
    /// new mark 표시
    /// </summary>
    /// <param name="isOn"></param>
    public void SetNewBadge(bool isOn = false)
    {
		// Turning the badge off when it was never created does nothing. Turning it on creates it
		// once, at a fixed offset (30, 30, -100) under this slot, and later calls reuse it.
		if ( !isOn && _imgNewBadge == null)
			return;
		
		if (_imgNewBadge == null)
			_imgNewBadge      = UIImgNewBadge.Create(transform, new Vector3(30.0f, 30.0f, -100.0f) );
		
		_imgNewBadge.gameObject.SetActive(isOn);
		
    }



    private enum COMPAREITEM_ARROW
    { 
        /// <summary>
        /// The declaration order gives the animation indices used for the arrow: UP is 0 and DOWN
        /// is 1.
        /// </summary>
        UP,
        DOWN
    };

	//! 슬롯 배경
	public  void SetSlot(bool bOpen)
    {
        if (_imgSlotBG == null )
            return;
        _imgSlotBG.gameObject.SetActive(true);
		// Plays the open or the closed background frame.
		_imgSlotBG.PlayAnim( bOpen ? (int)UI_BACKGROUND_TYPE.OPEN_ICON : (int)UI_BACKGROUND_TYPE.CLOSE_ICON );

    }

    //  선택 시 
    public void SetSelectIcon(bool isSelect)
    {
        if (_imgSelection == null)
            return;
        _imgSelection.gameObject.SetActive(isSelect);
    }
    
    //item count
    public void SetItemCount(int count)
    {
        // Unlike the private overload, a count of 1 is shown here. Zero or a negative count hides
        // the text.
        if (count>0) 
        {
            _txtCount.gameObject.SetActive(true);
            _txtCount.Text = count.ToString();
        }
        else
            _txtCount.gameObject.SetActive(false);
        
    }

    //  연성 레벨 셋팅
    public void SetComposeLevel(int lv)
    {
        _imgComposeBG.gameObject.SetActive(true);
        _txtComposeLevel.gameObject.SetActive(true);
        // Shows the text for any value; for example, 5 becomes "Lv 5".
        _txtComposeLevel.Text = "Lv " + lv;
    }

    //! 슬롯에 들어갈 이미지 설정
    private void SetImage()
    {
        if (_imgItem == null)
            return;
        int pathKey = _item._ItemTableInfo.IconPathKey;
        // A table icon path key of 0 or less leaves the icon hidden.
        if (pathKey <= 0) 
            return;

        _imgItem.gameObject.SetActive(true);
        ChangeSimpleSprite(_imgItem, pathKey, _DEFULAT_SIZE, _DEFULAT_SIZE);

    }
    
    private void SetItemCount()
    {
        //하나일때는 표시하지 않는다.
        if (_item._Amount <= 1)
            return;
        
        _txtCount.gameObject.SetActive(true);
        _txtCount.Text = _item._Amount.ToString();
    }

    //slot grade
    private void SetGrade()
    {
        if (_imgGradeBG == null)
            return;

        _imgGradeBG.gameObject.SetActive(true);
        // The table grade is used directly as the animation index of the grade background.
        int grade = _item._ItemTableInfo.GradeInt;
        _imgGradeBG.PlayAnim(grade);
    }

    private void SetRank()
    {
        if (_imgRank == null)
            return;
        ItemRank rank = _item._ItemTableInfo.GetRank;
        if (rank == null)
            return;
        _imgRank.gameObject.SetActive(true);
        // The rank value is shifted down by one, so a RankValue of 1 plays animation 0.
        _imgRank.PlayAnim((int)rank.RankValue - 1);
    }

	private void SetWearImpossible(){

		if( _imgWearImpossible == null) return;
		// The overlay appears only when the table says the item is not equipable.
		if(_item._ItemTableInfo.IsEquipable()) return;

		_imgWearImpossible.gameObject.SetActive(true);
	}

	//! 골드 별 표시
	private void SetEvolution()
	{
		
		if( _groupEvolution == null) return;
        
		
		// Example: maxGrade 2 and curGrade 1 give star 0 enabled and star 1 shown as disabled,
		// while star 2 stays hidden from Clear. The group itself is shown even when maxGrade is 0.
		int curGrade  = _item._ItemTableInfo.CurrentEvolutionGrade;
		int maxGrade  = _item._ItemTableInfo.MaxEvolutionGrade;

        
		_groupEvolution.gameObject.SetActive(true);
		
		for(int i = 0; i < (int)EVOLUTION_GRADE.MAX; i ++){

			if( i < maxGrade)
				_imgEvolutionGrade[i].gameObject.SetActive(true);
			else continue;

			if(i< curGrade)
				_imgEvolutionGrade[i].PlayAnim((int)UIItem.EVOLUTION_STATE.ENABLE);
			else
				_imgEvolutionGrade[i].PlayAnim((int)UIItem.EVOLUTION_STATE.DISABLE);
		}

	}
	
	/// <summary>
    /// 연성레벨 셋팅
    /// </summary>
    private void SetCompose()
    {
        // Only EquipmentItem instances carry a level. Other equipment-table items show no compose
        // level.
        EquipmentItem item = _item as EquipmentItem;
        if (item == null )
            return;

        _imgComposeBG.gameObject.SetActive(true);
        _txtComposeLevel.gameObject.SetActive(true);
        _txtComposeLevel.Text = "Lv " + item._Level.ToString();
    }

    private bool SetEquipMark()
    {
		if (_imgEquipMark == null)
            return false;
        EquipmentItem item = _item as EquipmentItem;
        if (item == null)
            return false;
        // A zero _ofWearing returns false, and SetData then goes on to the comparison. A nonzero
        // value shows the mark and ends SetData.
        if (item._ofWearing == 0)
            return false;
        _imgEquipMark.gameObject.SetActive(true);
        return true;
    }

    // 현재 장비 착용중일시에 장비비교 처리
    private void SetCompareItem()
    {
        if (_imgCompareArrow == null)
            return;

        //! 장착가능한 캐릭터가 아니다.
        if (!_item._ItemTableInfo.IsEquipable())  return;


        //! 전체 스탯 총합으로 비교
        int heroSeq = CharacterManager.Instance._HeroSeq;
        // Compares against what the current hero wears in the same EquipParts. An empty part
        // always gives an UP arrow, and this is the only case where accessories get an arrow at
        // all.
        EquipmentItem charItem = ItemManager.Instance.GetCharacterEquipItem(heroSeq, _item._ItemTableInfo.EquipParts);
        if (charItem == null)
        {
            _imgCompareArrow.gameObject.SetActive(true);
            _imgCompareArrow.PlayAnim((int)COMPAREITEM_ARROW.UP);
            return;
        }
            
		if( _item._ItemTableInfo.IsAccessory) 	return;

		
        EquipmentItem item = _item as EquipmentItem;
        if (item == null)
        {
			return;
		}
		
        // Items of a different SortType get no arrow.
        if (item._ItemTableInfo.SortType != charItem._ItemTableInfo.SortType)
            return;

        int oriValue = item.GetMaxGearValue();
        int curValue = charItem.GetMaxGearValue();

        // Example: this item 120 against 100 worn gives UP, 80 against 100 gives DOWN, and equal
        // values show no arrow.
        if (curValue == oriValue)
            return;

        _imgCompareArrow.gameObject.SetActive(true);
        if (curValue > oriValue)
        {
            _imgCompareArrow.PlayAnim((int)COMPAREITEM_ARROW.DOWN);
        }
        else
        {
            _imgCompareArrow.PlayAnim((int)COMPAREITEM_ARROW.UP);
        }
    }

    private bool SetPiece()
    {
        if (_imgPiece == null)
            return false;

        // Sets the piece mark's visibility and returns true only for EQUIPMENT_PIECE, which makes
        // SetData stop early.
        bool isPieceItem = false;

        //장비 조각 처리.
        if (_item._ItemTableInfo.SortType == ItemTableInfoData.ITEM_SORT_TYPE.EQUIPMENT_PIECE)
        {
            isPieceItem = true;
        }

		_imgPiece.gameObject.SetActive(isPieceItem);
		return isPieceItem;
    }

    private void OnLBtnDown(ref POINTER_INFO ptr)
    {
        // Only PRESS events are handled, and every other pointer event returns at once.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
        {
            return;
        }
        UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);

        if (_item != null)
        {
			Transform target = _clickActionTarget;
			if(target == null) target = transform;

            // Scales the target to 0.9 of its current scale and back; for example, 1.0 goes to 0.9
            // and then 1.0. The target is _clickActionTarget, or this slot when none was set.
            UIContainerRoot.PlayClickAction(target,target.localScale * 0.9f, target.localScale );
			UIContainerRoot.PlayUISound( _clickSound );

            if (_bShowTooltip == true)
            {
                TooltipManager.Instance.SetItemTooltip(_item, _eUitype, _targetUI);
            }
        }

        if (_cmdLBtnDown != null)
        {
            // The command runs on a press even when no item is set.
            _cmdLBtnDown.execute();
        }
    }

    //!  프리팹 경로
    private const int prefabPath = 568306;
    /// <summary>
    /// Used as both the width and the height of the item icon, in SetImage and in the raw path-key
    /// SetData.
    /// </summary>
    private readonly int _DEFULAT_SIZE = 75;
    private UIConstants.UISound _clickSound = UIConstants.UISound.select_item;



    // 컴포넌트
    private CommandPattern      _cmdLBtnDown;
    private UIButton            _btnItem;
    private SimpleSprite        _imgItem;
    private PackedSprite        _imgSlotBG;
    private PackedSprite        _imgGradeBG;
    private PackedSprite        _imgRank;
    private PackedSprite        _imgComposeBG;
    private PackedSprite        _imgEquipMark;
    private PackedSprite        _imgCompareArrow;
    private PackedSprite        _imgWearImpossible;
    private PackedSprite        _imgSelection;
    private PackedSprite        _imgPiece;
    private SpriteText          _txtComposeLevel;
    private SpriteText          _txtCount;
    
    //! 진화 (골드 별)
    private Transform           _groupEvolution;	 //별이 담긴 부모그룹.
    private PackedSprite[]		_imgEvolutionGrade;  // 별이미지
    /// <summary>
    /// MAX (3) sets the size of the star array and the bound of both star loops.
    /// </summary>
    private enum EVOLUTION_GRADE { ONE_STAR, TWO_STAR, THREE_STAR,  MAX };	
	/// <summary>
	/// Animation indices for a star: DISABLE is 0 and ENABLE is 1.
	/// </summary>
	private enum EVOLUTION_STATE { DISABLE, ENABLE };						
    //! 진화 끝

    //! 신규표시
    private UIImgNewBadge      _imgNewBadge;	
    private bool                _bShowTooltip;
    
	private Transform			_targetUI;
    private eUI_TYPE            _eUitype;
    private bool				_equipMark;

	private Transform			_clickActionTarget;
}
