/*
 * Runs an equipment-decompose panel: the player places up to five equipment items in ingredient
 * slots, sees a preview of the normal and premium powder they would yield, and sends a decompose
 * request. SetChild binds the child widgets, and Setup then creates the title bar and bag once,
 * resets the panel and opens it. Each ingredient list passed to SetIngredientSlots is kept in
 * _resourceItems, fills the slots and recomputes the preview through SetDecomposeBtn and
 * GetPowders. A decompose tap runs the DecomposeProcess coroutine, which waits on _isWaitResponse
 * until SetResponseData clears it, then plays the result animations and resets. Refresh is
 * deferred through _isRefresh and OnEnable while the panel is inactive.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class UIEquipDecompose : UIContainerBase
{
	/// <summary>
	/// Animation indices passed to PlayAnim on the powder images and _imgOutput: 0 for the enabled
	/// look, 1 for the disabled look.
	/// </summary>
	private const int PowderEnable = 0;
	private const int PowderDisable = 1;
	/// <summary>
	/// Passed negated to UILoadingIndicator.Show at the start of DecomposeProcess.
	/// </summary>
	private const float DirectionTime = 6.0f;

	/// <summary>
	/// Indices into both _resultItem and the array returned by GetPowders, so slot 0 is always
	/// normal powder and slot 1 premium powder.
	/// </summary>
	private const int PowderNormalIndex = 0;
	private const int PowderLuxuryIndex = 1;
	private const int PowderKindCount = 2;

    protected BTButton              _btnOutBg = null;
    protected UIButton              _btnDecompose = null;
    protected SpriteText            _txtDecompose = null;

    protected BTButton              _btnResultBg = null;

    protected PackedSprite          _imgGetBg = null;
    protected SpriteText            _txtGet = null;

    protected BTButton              _btnTargetBg = null;
    protected PackedSprite          _imgTargetTxtBg = null;
    protected SpriteText            _txtTarget = null;
    protected SpriteText            _txtTip = null;
    protected PackedSprite          _imgIngredientsBg = null;
    protected PackedSprite          _imgOutput = null;

    private PackedSprite            _imgBonus = null;
    private PackedSprite            _imgSuccess = null;

    /// <summary>
    /// ResultItem is a struct, so these elements exist without construction and SetChild assigns
    /// their fields in place through _resultItem[i].
    /// </summary>
    private ResultItem[]            _resultItem      = new ResultItem[PowderKindCount];
    protected DecomposeIngredient[] _ingredientSlot  = null;
    /// <summary>
    /// Number of ingredient slots, bound in SetChild to children named _btnIngredient1 upward.
    /// OnClickIngredient reads only the last character of that name, so this works only while the
    /// count stays at nine or fewer.
    /// </summary>
    protected int                   _ingredientCount = 5;

    protected UICommonBase          _commonTitle     = null;

    public UIBag                    _uiBag           = null;

    public  bool                    _isAlchemist     = false;
    /// <summary>
    /// Set by Refresh when the panel is inactive, and consumed by OnEnable so the skipped refresh
    /// runs once the panel is shown.
    /// </summary>
    protected bool					_isRefresh	     = false;

    /// <summary>
    /// Current ingredient list. GetPowders sums over all of it, and Refresh re-applies it.
    /// </summary>
    private ResourceItemInfo[]      _resourceItems = null;

    /// <summary>
    /// True from the decompose request until SetResponseData runs. DecomposeProcess polls it every
    /// frame.
    /// </summary>
    private bool                    _isWaitResponse = false;
    private ItemProtocol.DecomposeResultType _resultType = ItemProtocol.DecomposeResultType.Normal;

    private Transform               _effDecompose = null;

    public static string GetDefaultName()
   	{
      	return "UIEquipDecompose";
   	}

	private System.Action _closeAction = null;

	public static UIEquipDecompose Create(bool isAlchemist, System.Action<UIEquipDecompose> openAction, System.Action closeAction)
   	{
		var ui = UIContainerBase.Create<UIEquipDecompose>(GetDefaultName(), 351109, false, null);
		ui.Setup(isAlchemist, openAction, closeAction);

		return ui;
   	}
	
	/// <summary>
	/// Default overload: alchemist mode with no open or close callbacks.
	/// </summary>
	public static UIEquipDecompose Create()
   	{
		return Create(true, null, null);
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

    protected override void SetChild()
    {
		base.SetChild();

        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        _btnOutBg                  = UIContainerRoot.FindChildComponent<BTButton>        (transform, "_btnOutBg");
        _btnDecompose              = UIContainerRoot.AddInputDelegate<UIButton>          (_btnOutBg.transform, "_btnDecompose", OnClickDecompose);
        _txtDecompose              = UIContainerRoot.FindChildComponent<SpriteText>      (_btnDecompose.transform, "_txtDecompose");

        _btnResultBg               = UIContainerRoot.FindChildComponent<BTButton>        (_btnOutBg.transform, "_btnResultBg");

        _imgBonus                  = UIContainerRoot.FindChildComponent<PackedSprite>      (_btnResultBg.transform, "_imgBonus");
        _imgSuccess                = UIContainerRoot.FindChildComponent<PackedSprite>      (_btnResultBg.transform, "_imgSuccess");
        _imgGetBg                  = UIContainerRoot.FindChildComponent<PackedSprite>    (_btnResultBg.transform, "_imgGetBg");
        _txtGet                    = UIContainerRoot.FindChildComponent<SpriteText>      (_imgGetBg.transform, "_txtGet");

        // Each result item has a border effect, and the animation lives under it at
        // ui_diss_border_ef. IsPlayingDecomposeEffect and ActiveDecomposeResultEffect rely on both
        // being found here.
        for (int i = 0; i < PowderKindCount; i++)
        {
            _resultItem[i]._imgBG         = UIContainerRoot.FindChildComponent<BTButton>        (_btnResultBg.transform, "_imgPowderBg" + i);
            _resultItem[i]._imgPowder     = UIContainerRoot.FindChildComponent<PackedSprite>    (_resultItem[i]._imgBG.transform, "_imgPowder");
            _resultItem[i]._txtCount      = UIContainerRoot.FindChildComponent<SpriteText>      (_resultItem[i]._imgBG.transform, "_txtPowder");
            _resultItem[i]._effBorder     = UIContainerRoot.FindChildComponent<Transform>       (_resultItem[i]._imgBG.transform, "ui_diss_border_ef_001");
            // Animation은 _resultItem[0]_imgBG -> isaleverfect -> ui_diss_border_ef_001 밑의 ui_diss_border_ef에 있음.
            Transform start = _resultItem[i]._effBorder.FindChild("ui_diss_border_ef");
            _resultItem[i]._effAnimation  = UIContainerRoot.FindChildComponent<UnityEngine.Animation>   (start, "ui_diss_popup_box");
        }

        _btnTargetBg               = UIContainerRoot.FindChildComponent<BTButton>        (_btnOutBg.transform, "_btnTargetBg");
        _imgTargetTxtBg            = UIContainerRoot.FindChildComponent<PackedSprite>    (_btnTargetBg.transform, "_imgTargetTxtBg");
        _txtTarget                 = UIContainerRoot.FindChildComponent<SpriteText>      (_imgTargetTxtBg.transform, "_txtTarget");
        _txtTip                    = UIContainerRoot.FindChildComponent<SpriteText>      (_btnTargetBg.transform, "_txtTip");
        _imgIngredientsBg          = UIContainerRoot.FindChildComponent<PackedSprite>    (_btnTargetBg.transform, "_imgIngredientsBg");
        _imgOutput                 = UIContainerRoot.FindChildComponent<PackedSprite>    (_btnOutBg.transform, "_imgOutput");
        
        _ingredientSlot = new DecomposeIngredient[_ingredientCount];
        // Child names are one-based (_btnIngredient1 for slot 0). The shared StringBuilder is
        // emptied after each name by setting its Length to 0.
        for (int i = 0; i < _ingredientCount; i++)
        {
            _ingredientSlot[i]                = new DecomposeIngredient();
            sb.Append("_btnIngredient");
            sb.Append(i + 1);
            _ingredientSlot[i]._btnIngredient = UIContainerRoot.AddInputDelegate<UIButton>(_imgIngredientsBg.transform, sb.ToString(), OnClickIngredient);
            sb.Length = 0;
            _ingredientSlot[i]._imgState      = UIContainerRoot.FindChildComponent<PackedSprite>(_ingredientSlot[i]._btnIngredient.transform, "_imgState");
            _ingredientSlot[i]._uiItem        = UIItem.Create(_ingredientSlot[i]._btnIngredient.transform, Vector2.zero, 0.6f);
        }

        _effDecompose = UIContainerRoot.FindChildComponent<Transform>(_btnOutBg.transform, "ui_diss_idle_ef");

    }

    /// <summary>
    /// Can run more than once: the title bar and bag are created only when still null. Reset runs
    /// before Open so the panel always opens empty, and openAction is invoked only after Open.
    /// </summary>
    public void Setup(bool isAlchemist, System.Action<UIEquipDecompose> openAction, System.Action closeAction)
    {
        _closeAction = closeAction;

		if ( _commonTitle == null )
		{
			_commonTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipDecompose
											  , UIConstants.Property.PremiumPowder
											  , UIConstants.Property.Powder, UIConstants.Property.Stamina, UIConstants.Property.None, null);
		}

		_isAlchemist = isAlchemist;

        _txtTarget.Text = LocalizationUtil.GetMent(920209003); ;
        _txtTip.Text = LocalizationUtil.GetMent(920209004);
        _txtGet.Text = LocalizationUtil.GetMent(920209005);
        _txtDecompose.Text = LocalizationUtil.GetMent(920209006);
        
        if (_uiBag == null)
        {
            _uiBag = UIBag.Create(transform, UIBag.BagState.UIEquipDecompose, InventoryCategory.Equip);
        }

        Reset();

        Open();
        if (openAction != null)
        {
            openAction(this);
        }
    }
    
    /// <summary>
    /// Adds up the Powder and PremiumPowder table values of every entry in _resourceItems that
    /// resolves to an EquipmentItem; other entries add nothing. A null or empty list yields {0, 0}.
    /// </summary>
    private int[] GetPowders()
    {
        int[] powders = new int[PowderKindCount];
        if (_resourceItems != null && _resourceItems.Length > 0)
        {
            for (int i = 0; i < _resourceItems.Length; i++)
            {
                var equipmentItem = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _resourceItems[i]._MaterialSerial) as EquipmentItem;
                if (equipmentItem != null)
                {
                    powders[PowderNormalIndex] += equipmentItem._ItemTableInfo.Powder;
                    powders[PowderLuxuryIndex] += equipmentItem._ItemTableInfo.PremiumPowder;
                }
            }

            // When the daily decompose event is active, both totals are scaled and rounded. With
            // an event value of 20 the factor is 1.2, so 13 normal powder becomes RoundToInt(15.6)
            // = 16.
            EventInfo eventInfo = SingletonGameObjectBase<EventManager>.Instance.GetEventTypeCode(EventInfo.EventTypeCode.DailyUpDecomposePowder);
            if (eventInfo != null)
            {
                float percent = (100 + ((DailyEventInfo)eventInfo)._EventValue) * 0.01f;
                powders[PowderNormalIndex] = Mathf.RoundToInt(powders[PowderNormalIndex] * percent);
                powders[PowderLuxuryIndex] = Mathf.RoundToInt(powders[PowderLuxuryIndex] * percent);
            }
            return powders;
        }
        return powders;
    }
 
	/// <summary>
	/// Shows the first entries in the slots and clears the remaining slots. Entries beyond the slot
	/// count are not displayed, but GetPowders still counts every entry. A null or empty list
	/// clears all slots, zeroes the preview and disables the button; Reset relies on this when it
	/// passes null.
	/// </summary>
	public void SetIngredientSlots(ResourceItemInfo[] resourceitems)
	{
		_resourceItems = resourceitems;

        int enableState = PowderDisable;

		if ( _resourceItems != null && _resourceItems.Length > 0 )
		{
			int resourceMaxCount = _resourceItems.Length;

			for ( int i = 0; i < _ingredientCount; i++ )
			{
                if (i < resourceMaxCount)
				{
					ItemBase item = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _resourceItems[i]._MaterialSerial);
					_ingredientSlot[i]._uiItem.SetData(item);
                    SetIngredientSlot(i);
				}
				else
				{
					ClearIngredientSlot(i);
				}
			}

            if (resourceMaxCount > 0)
            {
                enableState = PowderEnable;
            }
            
            // Recomputes the preview counts from _resourceItems and enables the decompose button.
            SetDecomposeBtn(resourceMaxCount > 0);
        }
        else
        {
            ClearIngredientSlots();
            // Called with no argument, so the button is disabled.
            SetDecomposeBtn();

            for (int i = 0; i < PowderKindCount; i++)
            {
                _resultItem[i]._txtCount.Text = "0";
            }
		}

        // Runs in both branches, so the powder icons and output image always match the enable
        // state chosen above.
        for (int i = 0; i < PowderKindCount; i++)
        {
            _resultItem[i]._imgPowder.PlayAnim(enableState);
        }

        _imgOutput.PlayAnim(enableState);
	}

    /// <summary>
    /// A slot counts as filled only if its UIItem holds an item with a non-empty serial. Filled
    /// slots show state animation "2"; anything else falls back to the cleared state.
    /// </summary>
    public void SetIngredientSlot(int index)
    {
        if (_ingredientSlot[index]._uiItem._item == null)
        {
            ClearIngredientSlot(index);
            return;
        }

        string itemSerial = _ingredientSlot[index]._uiItem._item._ItemSerialCode;
        if (string.IsNullOrEmpty(itemSerial))
        {
            ClearIngredientSlot(index);
        }
        else
        {
            _ingredientSlot[index]._imgState.PlayAnim("2");
        }
    }

	/// <summary>
	/// Puts the preview into its disabled look and clears every slot, regardless of the current
	/// list.
	/// </summary>
	public void ClearIngredientSlots()
	{
        for (int i = 0; i < PowderKindCount; i++)
        {
            _resultItem[i]._imgPowder.PlayAnim(PowderDisable);
        }
        _imgOutput.PlayAnim(PowderDisable);

		for ( int i = 0; i < _ingredientCount; i++ )
		{
			ClearIngredientSlot(i);
		}
	}
	
	/// <summary>
	/// State animation "1" is the empty look, paired with clearing the slot's UIItem.
	/// </summary>
	public void ClearIngredientSlot(int index)
	{
        _ingredientSlot[index]._imgState.PlayAnim("1");
		_ingredientSlot[index]._uiItem.Clear();
	}

    /// <summary>
    /// Handles the server result and releases DecomposeProcess by clearing _isWaitResponse. Normal
    /// shows plain counts. Big and GreatBig add a colored bonus and show the success or bonus
    /// image, using animation 0 for Big and 1 for GreatBig. For example, powder 10 with bonus 5
    /// shows "10[#FAD12D]+5[#FFFFFF]". Any other result type leaves both texts empty.
    /// </summary>
    public void SetResponseData(int powder, int powderBonus, int luxuryPowder, int luxuryPowderBonus, ItemProtocol.DecomposeResultType resutType)
    {
        string normal = string.Empty;
        string luxury = string.Empty;

        switch (resutType)
        {
            case ItemProtocol.DecomposeResultType.Normal:
                normal = powder.ToString();
                luxury = luxuryPowder.ToString();
                break;
            case ItemProtocol.DecomposeResultType.Big:
            case ItemProtocol.DecomposeResultType.GreatBig:
                int resultType = resutType == ItemProtocol.DecomposeResultType.Big ? 0 : 1;
                if (powderBonus > 0)
                {
                    normal = powder + "[#FAD12D]+" + powderBonus + "[#FFFFFF]";
                    _imgSuccess.gameObject.SetActive(true);
                    _imgSuccess.PlayAnim(resultType);
                }
                else
                {
                    normal = powder.ToString();
                }
                if (luxuryPowderBonus > 0)
                {
                    luxury = luxuryPowder + "[#FAD12D]+" + luxuryPowderBonus + "[#FFFFFF]";
                    _imgBonus.gameObject.SetActive(true);
                    _imgBonus.PlayAnim(resultType);
                }
                else
                {
                    luxury = luxuryPowder.ToString();
                }
                break;
        }

        _resultType = resutType;

        _resultItem[PowderNormalIndex]._txtCount.Text = normal;
        _resultItem[PowderLuxuryIndex]._txtCount.Text = luxury;
        _isWaitResponse = false;
    }

	/// <summary>
	/// Always rewrites both preview counts from GetPowders. Called without an argument, it disables
	/// the button.
	/// </summary>
	public void SetDecomposeBtn(bool enable = false)
	{
        int[] powders = GetPowders();
        for (int i = 0; i < PowderKindCount; i++)
        {
            _resultItem[i]._txtCount.Text = powders[i].ToString();
        }
        _btnDecompose.controlIsEnabled = enable;
	}

	/// <summary>
	/// Closes the title bar, releases the decompose controller and destroys this container before
	/// invoking the close callback. If the equipment level-up UI is on the back-step stack, it is
	/// then refreshed.
	/// </summary>
	protected override void CloseProccess()
	{
		if( _commonTitle != null )
			_commonTitle.Close();
     
		SingletonBase<ItemManager>.Instance.ReleaseDecomposeEquipController();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);

        if (_closeAction != null)
        {
            _closeAction();
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistBackStepUI( UIEquipLevelUp.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer( UIEquipLevelUp.GetDefaultName() );
        }
	}

	protected void OnClickDecompose(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

            // If any filled slot has an item grade above 2, a confirmation popup is shown first;
            // only its OK button starts DecomposeProcess, and Cancel does nothing.
            bool isHighGrade = false;
            for (int i = 0; i < _ingredientSlot.Length; i++)
            {
                if (_ingredientSlot[i]._uiItem._item != null && _ingredientSlot[i]._uiItem._item._ItemTableInfo.GradeInt > 2)
                {
                    isHighGrade = true;
                }
            }

            if (isHighGrade)
            {
                UISystemPopUp.Show(new SystemPopupInfo(920809001, delegate()
                {
                    StartCoroutine(DecomposeProcess());
                }, (System.Action)null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
            }
            else
            {
                StartCoroutine(DecomposeProcess());
            }
        }
	}

	protected void OnClickIngredient(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {      
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

            // Derives the slot from the last digit of the tapped button's name: "_btnIngredient3"
            // gives 3, which maps to slot index 2.
            int index = Convert.ToInt32(ptr.targetObj.name[ptr.targetObj.name.Length - 1].ToString());
            
            if (_ingredientSlot[index - 1]._uiItem._item == null)
                return;

            // Empty slots and items with a sequence of zero or less are ignored. Otherwise the
            // item's serial is passed to the bag.
            if (_ingredientSlot[index - 1]._uiItem._item._ItemSequence <= 0)
                return;
            
            _uiBag.SetCheckedSlotFromParent(_ingredientSlot[index - 1]._uiItem._item._ItemSerialCode);
        }
	}

    /// <summary>
    /// UI references for one ingredient slot, filled once in SetChild.
    /// </summary>
    public class DecomposeIngredient
    {
        public UIButton             _btnIngredient = null;
        public PackedSprite         _imgState = null;
        public UIItem               _uiItem = null;
    }

    /// <summary>
    /// UI references for one powder preview, indexed by PowderNormalIndex and PowderLuxuryIndex.
    /// </summary>
    public struct ResultItem
    { 
        public BTButton             _imgBG;
        public PackedSprite         _imgPowder;
        public SpriteText           _txtCount;
        public Transform            _effBorder;
        public UnityEngine.Animation  _effAnimation;
    }

    /// <summary>
    /// Collects the items of active, filled slots and sends one request for all of them, then
    /// yields each frame until SetResponseData answers. It plays the result animations, swaps the
    /// decompose sound for the completion sound, and resets the panel. The loading indicator is
    /// hidden on both the success and the empty path.
    /// </summary>
    IEnumerator DecomposeProcess()
    {
        UILoadingIndicator.Show(DirectionTime * -1);

        List<ItemBase> items = new List<ItemBase>();
        for (int i = 0; i < _ingredientSlot.Length; i++)
        {
            if (_ingredientSlot[i]._uiItem != null && _ingredientSlot[i]._uiItem.gameObject.activeInHierarchy && _ingredientSlot[i]._uiItem._item != null)
            {
                items.Add(_ingredientSlot[i]._uiItem._item);
            }
        }
        // With no items, no request is sent; only an error is logged before the indicator is
        // hidden.
        if (items.Count == 0)
        {
             Debug.LogError("item count is zero");
        }
        else
        {
            _isWaitResponse = true;
            ProtocolManager.Instance.itemProtocol.RequestItemDecompose(items, ItemProtocol.DecomposeType.Normal, null);

            while (_isWaitResponse)
            {
                yield return null;
            }

            UISystemFadeOutPopUp.Confirm(920809002, null, new string[0]);

            // 디스어셈블 사운드 재생
            var soundHandle = UIContainerRoot.PlayUISound(UIConstants.UISound.effect_disassemble, 1f, false);
            ActiveDecomposeResultEffect(true);
            // IsPlayingDecomposeEffect turns false as soon as any one result animation stops, so
            // the wait ends when the first animation finishes.
            while (IsPlayingDecomposeEffect())
            {
                yield return 0;
            }
            // 애니메이션이 다 끝나면 사운드 끄고, 완료사운드 재생
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(soundHandle);
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete, 1f, false);

            Reset();
        }
        
        UILoadingIndicator.Hide();
    }

    /// <summary>
    /// Requires every result item to have its _effAnimation bound, which SetChild does for all
    /// PowderKindCount entries.
    /// </summary>
    bool IsPlayingDecomposeEffect()
    {
        for (int i = 0; i < _resultItem.Length; i++)
        {
            if (!_resultItem[i]._effAnimation.isPlaying) return false;
        }
        return true;
    }

    /// <summary>
    /// When active, shows the idle effect and hides the result area, target area, output image and
    /// decompose button; when inactive, it does the reverse. It always closes the bag tooltip.
    /// </summary>
    private void ActiveDecomposeEffect(bool isActive)
    {
        _effDecompose.gameObject.SetActive(isActive);
        _uiBag.CloseToolTip();
        _btnResultBg.gameObject.SetActive(!isActive);
        _btnTargetBg.gameObject.SetActive(!isActive);
        _imgOutput.gameObject.SetActive(!isActive);
        _btnDecompose.gameObject.SetActive(!isActive);
    }

    /// <summary>
    /// Returns the panel to its empty state: nulls _resourceItems through SetIngredientSlots, hides
    /// both effects and the success and bonus images, and clears the bag's ingredient list. Refresh
    /// then re-applies the now-null list.
    /// </summary>
    public void Reset()
    {
        SetIngredientSlots(null);
        ActiveDecomposeEffect(false);
        ActiveDecomposeResultEffect(false);

        _imgSuccess.gameObject.SetActive(false);
        _imgBonus.gameObject.SetActive(false);
        if(_uiBag)
        {
            _uiBag.ClearIngredientList();
        }       
        Refresh();
    }

    /// <summary>
    /// Shows or hides each result border and starts or stops its animation to match, which is what
    /// IsPlayingDecomposeEffect later polls.
    /// </summary>
    private void ActiveDecomposeResultEffect(bool isActive)
    {
        for (int i = 0; i < _resultItem.Length; i++)
        {
            _resultItem[i]._effBorder.gameObject.SetActive(isActive);
            if (isActive) _resultItem[i]._effAnimation.Play();
            else _resultItem[i]._effAnimation.Stop();
        }
    }
   
    /// <summary>
    /// Runs any refresh that Refresh skipped while the panel was inactive.
    /// </summary>
    void OnEnable()
    {
        if( _isRefresh == true )
        {
            _isRefresh = false;
            Refresh();
        }
    }

	/// <summary>
	/// When active, re-applies the stored ingredient list and refreshes the bag. When inactive, it
	/// only sets _isRefresh so OnEnable can do the work later.
	/// </summary>
	override public void Refresh()
	{
        if (transform.gameObject.activeInHierarchy)
        {
            SetIngredientSlots(_resourceItems);
            _uiBag.Refresh();
        }
        else
        {
            _isRefresh = true;
        }
	}
}
