/*
 * Defines the pooled prefab root for a rune design scroll row and the slot logic that fills it.
 * InsertSlot stores the item table info and design type, marks the slot used and enables the
 * child. SetChildObject finds the sprites and texts and attaches the Registration and Create tap
 * handlers. Initialize shows name, grade, icon and the hero's held count. Registration hands the
 * scroll to the design-compose screen. Create stores the design type on RuneManager and asks
 * ContentsExcuteManager to run item design creation. DetachChildObject removes both handlers and
 * returns the prefab to the pool.
 */
using UnityEngine;

public class UIRuneScrollSlot : UIContainerRoot
{

	public UIRuneScrollSlot( )
	{
	}

    public static int GetPrefabPathKey() { return 351271; }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}

public class UIRuneScrollSlotBase : UILItemChildContainerBase
{
    protected UIRuneScrollSlot _uiRoot;
    protected PackedSprite _imgBgListSlot;
    protected UIButton _btnRegistration;
    protected SpriteText _txtRegistration;
    protected UIButton _btnCreate;
    protected SpriteText _txtCreate;
    protected SpriteText _txtScrollName;
    protected SpriteText _txtScrollHoldingCount;
    protected SimpleSprite _imgItem;
    protected PackedSprite _imgItemGrade;

    private ItemTableInfo _itemTableInfo;
    private RuneConstant.RuneDesignType _runeDesignType;

    public UIRuneScrollSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
    }

    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent<UIRuneScrollSlot>();

        if (_uiRoot != null)
        {
            // SetChildObject adds both handlers on every bind, so they are removed here before the
            // prefab is pooled and reused elsewhere.
            _btnRegistration.RemoveInputDelegate(OnClickRegistration);
            _btnCreate.RemoveInputDelegate(OnClickCreate);
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIRuneScrollSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIRuneScrollSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        UIRuneScrollSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIRuneScrollSlot).ToString()) as UIRuneScrollSlot;
        return resource == null ? null : resource.gameObject;
    }
    protected override void SetChildObject()
    {
        if (_child != null)
        {
            _uiRoot = _child.GetComponent<UIRuneScrollSlot>();

            _imgBgListSlot = UIRuneScrollSlot.FindChildComponent<PackedSprite>(_child.transform, "_imgBgListSlot");
            // AddInputDelegate both finds the button and attaches its tap handler.
            _btnRegistration = UIRuneScrollSlot.AddInputDelegate<UIButton>(_imgBgListSlot.transform, "_btnRegistration", OnClickRegistration);
            _txtRegistration = UIRuneScrollSlot.FindChildComponent<SpriteText>(_btnRegistration.transform, "_txtRegistration");
            _btnCreate = UIRuneScrollSlot.AddInputDelegate<UIButton>(_imgBgListSlot.transform, "_btnCreate", OnClickCreate);
            _txtCreate = UIRuneScrollSlot.FindChildComponent<SpriteText>(_btnCreate.transform, "_txtCreate");
            _txtScrollName = UIRuneScrollSlot.FindChildComponent<SpriteText>(_imgBgListSlot.transform, "_txtScrollName");
            _txtScrollHoldingCount = UIRuneScrollSlot.FindChildComponent<SpriteText>(_imgBgListSlot.transform, "_txtScrollHoldingCount");
            _imgItem = UIRuneScrollSlot.FindChildComponent<SimpleSprite>(_imgBgListSlot.transform, "_imgItem");
            _imgItemGrade = UIRuneScrollSlot.FindChildComponent<PackedSprite>(_imgItem.transform, "_imgItemGrade");
        }
    }

    protected override void Initialize()
    {
        // Reads _itemTableInfo, so InsertSlot must have stored it first.
        SetScroll(_itemTableInfo.IconPathKey, _itemTableInfo.GradeInt, _itemTableInfo.ItemName);
        int count = SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemTableInfo._ItemCode);
        // A count of zero or less is shown as 0 and disables Registration; Create stays usable
        // with none held.
        if ( count <= 0)
        {
            count = 0;
            _btnRegistration.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
        else
        {
            _btnRegistration.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
        // The localized held-count text gets the count inserted, for example "3" when three
        // scrolls are in the hero's inventory.
        _txtScrollHoldingCount.Text = GameUtil.InsertName(LocalizationUtil.GetMent(920266605), count.ToString());
        _txtRegistration.Text = LocalizationUtil.GetMent(920266606);
        _txtCreate.Text = LocalizationUtil.GetMent(920266607);
    }

    private void OnClickRegistration(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIRuneScrollSlot.PlayClickAction(ptr.targetObj.transform);
            UIRuneScrollSlot.PlayUISound(UIConstants.UISound.button_basic);

            UIRuneDesignCompose uiRuneDesignCompose = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneDesignCompose>(UIRuneDesignCompose.GetDefaultName());
            if((bool)uiRuneDesignCompose)
            {
                // Registration only proceeds when the design-compose container is returned.
                uiRuneDesignCompose.RegisterScroll(_runeDesignType, _itemTableInfo);
            }
        }
    }

    private void OnClickCreate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIRuneScrollSlot.PlayClickAction(ptr.targetObj.transform);
            UIRuneScrollSlot.PlayUISound(UIConstants.UISound.button_basic);
            
            // The design type is stored on RuneManager before the design creation content runs.
            SingletonBase<RuneManager>.Instance.SetRuneDesignType(_runeDesignType);
            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CreateItemDesign);
        }
    }

    public void InsertSlot(ItemTableInfo itemTableInfo, RuneConstant.RuneDesignType runeDesignType)
    {
        _runeDesignType = runeDesignType;
        _itemTableInfo = itemTableInfo;
        _isInit = true;
        EnableChildObject();

        // Clipping is refreshed once the row's child is enabled, and again in SetScroll when the
        // icon finishes loading.
        _uiLitemRoot.RefreshClipedRect();
    }

    private void SetScroll(int pathKey, int itemGrade, string itemName)
    {
        _txtScrollName.Text = itemName;
        // GradeInt is used as the frame index directly, unlike the rune slot's rank minus one.
        _imgItemGrade.PlayAnim(itemGrade);
        // The icon is set at 56 by 56, and the callback refreshes clipping only when it reports
        // success.
        _uiRoot.ChangeSimpleSprite(_imgItem, pathKey, 56, 56, false, delegate (bool obj) {
            if (obj)
            {
                _uiLitemRoot.RefreshClipedRect();
            }
        }, true);
    }
}
