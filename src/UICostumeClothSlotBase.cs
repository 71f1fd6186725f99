/*
 * Shows one owned costume piece in a scroll list. InsertSlot stores the item code and part type.
 * SetChildObject binds the named widgets and creates a UIItem when the prefab has none. Initialize
 * fills the slot only when a child exists and the code is nonzero. SetInfo finds the item in the
 * CostumeItemManager list for its part, compares it with the equipped item, and sets the image,
 * equip marker and title. Tapping the slot clears focus in the open UICostume window, focuses this
 * slot and opens that window's clothes popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICostumeClothSlotBase : UILItemChildContainerBase {
	
	/// <summary>
	/// Item UI Root prefab
	/// </summary>
	/// <value><c>_uiRoot</c>.</value>
	protected UICostumeClothSlot	_uiRoot;
	
	protected UIButton _btnSlotBg;
	protected PackedSprite _imgEquipBg;
	protected SpriteText _txtEquip;
	
	protected PackedSprite _imgFocusBg;

	protected PackedSprite _imgTimeCountBg;
	protected SpriteText _txtTimeCount;

	protected SpriteText _txtTitle;
	
	private UIItem	_uiItem;
	private	Constants.HeroCostumePartsType _equipType;

    private bool _isLimited = false;
	private bool _isEquip = false;
	
	private int _coreSlotNum = 0;
	
	/// <summary>
	/// item의 code
	/// </summary>
	/// <value>The table code.</value>
	protected int _tableCode;
	/// <summary>
	/// A code of 0 means no item has been inserted.
	/// </summary>
	public int _TableCode
	{
		get{ 
            return _tableCode; 
        }
	}
	
	//--------------------------------------------------------------------------
	// Constructor / Destructor
	//--------------------------------------------------------------------------
	public	UICostumeClothSlotBase( string name, UILItemRoot itemRoot, Vector3 position) : 
	base( name, itemRoot, position)
	{
		_tableCode = 0;
	}
	
	//--------------------------------------------------------------------------
	// Function
	//--------------------------------------------------------------------------
	protected override void DetachChildObject()
	{
		// Reads the component from _child if SetChildObject never cached it, then returns it to
		// the pool under the UICostumeClothSlot type name.
		if( _uiRoot == null)
		{
			_uiRoot = _child.GetComponent< UICostumeClothSlot>();
		}
		
		if( _uiRoot != null)
		{
			SingletonGameObjectBase< PrefabPoolManager>.Instance.AddPrefab( typeof(UICostumeClothSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}
	
	// OVERRIDE
	protected override int	GetChildObjectPathKey()
	{
		return UICostumeClothSlot.GetPrefabPathKey();
	}
	
	// OVERRIDE
	protected override GameObject	GetChildResource()
	{
		// The as-cast gives null for a missing entry or an entry of the wrong type.
		UICostumeClothSlot 	uiPrefab = SingletonGameObjectBase< PrefabPoolManager>.Instance.GetResource( typeof(UICostumeClothSlot).ToString()) as UICostumeClothSlot;
		if( uiPrefab == null)
		{
			return null;
		}
		
		return uiPrefab.gameObject;
	}
	
	/// OVERRIDE
	protected override void SetChildObject()
	{
		if( _child != null)
		{
			_uiRoot	= _child.GetComponent< UICostumeClothSlot>();
			
			_btnSlotBg = UIContainerRoot.FindChildComponent< UIButton>(_child.transform, "_btnSlotBg");
			// The whole slot background is the button that opens the clothes popup.
			_btnSlotBg.SetInputDelegate( OnClickClothInfo);
			_imgEquipBg = UIContainerRoot.FindChildComponent< PackedSprite>(_btnSlotBg.transform, "_imgEquipBg");
			_txtEquip = UIContainerRoot.FindChildComponent< SpriteText>(_imgEquipBg.transform, "_txtEquip");
			
			_imgFocusBg = UIContainerRoot.FindChildComponent< PackedSprite>(_btnSlotBg.transform, "_imgFocusBg");
			
			_imgTimeCountBg = UIContainerRoot.FindChildComponent< PackedSprite>(_btnSlotBg.transform, "_imgTimeCountBg");
			_txtTimeCount = UIContainerRoot.FindChildComponent< SpriteText>(_imgTimeCountBg.transform, "_txtTimeCount");
	
			PackedSprite _imgViewSlotBg = UIContainerRoot.FindChildComponent< PackedSprite>(_btnSlotBg.transform, "_imgViewSlotBg");

            // Reuses a UIItem already inside the prefab. Otherwise one is created at scale 1 and
            // registered as a child of the list root.
            _uiItem = UIContainerRoot.FindChildComponent<UIItem>(_imgViewSlotBg.transform, "UIItem");
            if (_uiItem == null)
            {
                _uiItem = UIItem.Create(_imgViewSlotBg.transform, Vector2.zero, 1f);
                _uiLitemRoot.AddChildren(_uiItem.gameObject);
            }
					
			_txtTitle = UIContainerRoot.FindChildComponent< SpriteText>(_btnSlotBg.transform, "_txtTitle");
			
			
			// Reset has an empty body here.
			Reset();
		}
	}
	
	protected override void Initialize()
	{
		if( _child == null)
		{
			return;
		}
		
		// A code of 0 means nothing was inserted, so the fill is skipped.
		if( _tableCode == 0)
		{
			return;
		}
		
		SetInfo();
	}
	
	protected virtual void Reset()
	{
	}
	
	/// <summary>
	/// Stores the code and part type before enabling the child, and Initialize fills the slot only
	/// when the code is nonzero.
	/// </summary>
	public virtual void InsertSlot( int tableCode, Constants.HeroCostumePartsType _type)
	{
		_isInit = true;
		_tableCode = tableCode;

		_equipType = _type;
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}

	protected virtual void SetInfo()
	{
        int itemImage = 0;
        int itemGrade = 0;
        int slotNum = 0;
        bool equiped = false;
        string itemName = string.Empty;

        List<CostumeItemBase> targetList = null;

        // Only Weapon, Head and Body map to a list. Any other part type leaves targetList null,
        // and the method returns without touching the UI.
        switch (_equipType)
        {
            case Constants.HeroCostumePartsType.Weapon: targetList = SingletonBase<CostumeItemManager>.Instance.WeaponList; break;
            case Constants.HeroCostumePartsType.Head: targetList = SingletonBase<CostumeItemManager>.Instance.HeadList; break;
            case Constants.HeroCostumePartsType.Body: targetList = SingletonBase<CostumeItemManager>.Instance.ArmorList; break;
        }

        if (targetList == null)
            return;


        // Finds the first entry with a matching item code. With no match, image and grade stay 0
        // and the name stays empty, yet the setters below still run.
        for (int i = 0; i < targetList.Count; i++)
        {
            if (targetList[i]._ItemCode == _tableCode)
            {
                ItemTableInfo itemTableInfo = new ItemTableInfo(targetList[i]._ItemCode);
                itemImage = targetList[i].ItemImg;
                itemGrade = itemTableInfo.GradeInt;
                slotNum = targetList[i].SlotNum;
                itemName = itemTableInfo.ItemName;
                break;
            }
        }

        CostumeItemBase[] equipItem = SingletonBase<CostumeItemManager>.Instance.GetAllOriEquipItem();
        // The equipped array is indexed by the part type's integer value, so it needs an entry for
        // each part type used here.
        CostumeItemBase focusItem = equipItem[(int)_equipType];
        if (focusItem != null)
        {
            if (focusItem._ItemCode == _tableCode)
                equiped = true;
        }

		_txtEquip.Text = LocalizationUtil.GetMent(920281302);//장착

        SetItemImage(itemImage, itemGrade);
        SetEquipCostumeCloth(equiped);
		SetTitle(itemName);
	}

    protected void SetItemImage(int pathKey, int grade)
    {
        _uiItem.SetData(pathKey, 0, grade, null);
    }
	
	protected void SetEquipCostumeCloth(bool _equiped)
	{
		_imgEquipBg.gameObject.SetActive(_equiped);
		_isEquip = _equiped;
	}
	
	public void SetFocus(bool _focus)
	{
		_imgFocusBg.gameObject.SetActive(_focus);
	}

    /// <summary>
    /// Maps the costume part to its equipment part (Weapon, Helmet or Armor) and clears focus for
    /// the window's current tab. Nothing happens if no UICostume window exists.
    /// </summary>
    protected void ClearFocus()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICostume.GetDefaultName()) == true)
        {
            UICostume costumeWindow = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICostume.GetDefaultName()) as UICostume;

            if (_equipType == Constants.HeroCostumePartsType.Weapon)
            {
                costumeWindow.ClearFocus(costumeWindow._curTabType, Constants.EquipmentParts.Weapon);
            }
            else if (_equipType == Constants.HeroCostumePartsType.Head)
            {
                costumeWindow.ClearFocus(costumeWindow._curTabType, Constants.EquipmentParts.Helmet);
            }
            else if (_equipType == Constants.HeroCostumePartsType.Body)
            {
                costumeWindow.ClearFocus(costumeWindow._curTabType, Constants.EquipmentParts.Armor);
            }
        }
    }
	
	protected void	SetTitle(string _title)
	{
		// A title over 8 characters, such as one of 9 characters, is set to size 18. Shorter
		// titles leave the size unchanged.
		if (_title.Length > 8)
		{
			_txtTitle.characterSize = 18f;
		}
		_txtTitle.Text = _title;
	}

	protected void SetLimited(bool _limited)
	{
		_imgTimeCountBg.gameObject.SetActive(_limited);
		_isLimited = _limited;
	}

	protected void SetLimitDis(string _dis)
	{
		_txtTimeCount.Text = _dis;
	}
	
	protected void SetCoreSlot(int _num)
	{
		_coreSlotNum = _num;
	}
	
	private void OnClickClothInfo(ref POINTER_INFO ptr)
	{
		// Only the RELEASE event acts, and only while a UICostume window exists. The window's
		// focus is cleared before this slot sets its own focus and opens the popup.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			//팝업
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICostume.GetDefaultName()))
            {
                UICostume costumeWindow = (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICostume.GetDefaultName()) as UICostume);

                ClearFocus();
                SetFocus(true);
                costumeWindow.ShowPopupClothesSlot(_tableCode, _equipType);
            }

        }
	}
}
