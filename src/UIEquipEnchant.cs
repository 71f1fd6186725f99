using UnityEngine;

/// <summary>
/// The enchant window: opens on the equipment whose serial it is given, or on the bag to pick one
/// when it has none (the equipment tapped there becomes the target). It shows the item's enchant
/// and what the next one takes (the enchant row's gold and stones); Enchant asks the server, and
/// the result window shows success or failure.
/// </summary>
public class UIEquipEnchant : UIContainerBase
{
    protected UICommonBase _uiTitle;

    /// <summary>
    /// Serial of the equipment being enchanted; empty while none is picked.
    /// </summary>
    public string _targetItemSerial = string.Empty;

    protected bool _isSelectFromBag;

    protected UIBag _uiBag;

    protected UIItem _uiItem;
    protected SpriteText _txtName;
    protected SpriteText _txtEnchant;
    protected SpriteText _txtNeedGold;
    protected SpriteText _txtNeedStone;

    public static string GetDefaultName()
    {
        return "UIEquipEnchant";
    }

    public static UIEquipEnchant Create(string itemSerial, bool isSelectFromBag)
    {
        UIEquipEnchant ui = Create<UIEquipEnchant>(GetDefaultName(), 568307, false);
        ui.Setup(itemSerial, isSelectFromBag);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void SetChild()
    {
        base.SetChild();
        Transform bg = FindChildComponent<PackedSprite>(transform, "_imgBg").transform;
        _uiItem = UIItem.Create(bg.FindChild("_slotItem"), Vector2.zero);
        _txtName = FindChildComponent<SpriteText>(bg, "_txtName");
        _txtEnchant = FindChildComponent<SpriteText>(bg, "_txtEnchant");
        _txtNeedGold = FindChildComponent<SpriteText>(bg, "_txtNeedGold");
        _txtNeedStone = FindChildComponent<SpriteText>(bg, "_txtNeedStone");
        AddInputDelegate<UIButton>(bg, "_btnEnchant", OnClickEnchant);
    }

    protected override void CloseProccess()
    {
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(string itemSerial, bool isSelectFromBag)
    {
        _targetItemSerial = itemSerial;
        _isSelectFromBag = isSelectFromBag;
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipEnchant, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, Close);
        }
        if (_isSelectFromBag && _uiBag == null)
        {
            _uiBag = UIBag.Create(transform, UIBag.BagState.UIEquipEnchant, InventoryCategory.Equip);
            _uiBag.SetCmdSelectedItem(SelectTarget);
        }
        Refresh();
        Open();
    }

    /// <summary>
    /// Makes the equipment tapped in the bag the target.
    /// </summary>
    private void SelectTarget(ItemBase item)
    {
        if (item is EquipmentItem)
        {
            _targetItemSerial = item._ItemSerialCode;
            Refresh();
        }
    }

    public EquipmentItem _TargetEquip
    {
        get { return SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _targetItemSerial) as EquipmentItem; }
    }

    /// <summary>
    /// The enchant row of the target's next enchant level; 0 with no target.
    /// </summary>
    protected int NextEnchantCode
    {
        get
        {
            EquipmentItem target = _TargetEquip;
            return target == null ? 0 : target._ItemTableInfo.EnchantCode(target._EnchantLevel + 1);
        }
    }

    public override void Refresh()
    {
        EquipmentItem target = _TargetEquip;
        if (target == null)
        {
            return;
        }
        int next = NextEnchantCode;
        int stoneCode = GameUtil.ReadInt(next, "need_item_code");
        _uiItem.SetData(target);
        _txtName.Text = target._ItemTableInfo.ItemName + (target._EnchantLevel > 0 ? " +" + target._EnchantLevel : string.Empty);
        _txtEnchant.Text = "+" + target._EnchantLevel + " -> +" + (target._EnchantLevel + 1);
        _txtNeedGold.Text = GameUtil.ReadInt(next, "need_gold").ToString("N0");
        _txtNeedStone.Text = SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, stoneCode)
            + "/" + GameUtil.ReadInt(next, "need_item_count");
    }

    /// <summary>
    /// Enchants the target when the hero holds the row's gold and stones; the not-enough-gold
    /// popup or the materials warning refuses it before any request.
    /// </summary>
    private void OnClickEnchant(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        EquipmentItem target = _TargetEquip;
        if (target == null || target._EnchantLevel >= target._ItemTableInfo.MaxEnchant())
        {
            return;
        }
        int next = NextEnchantCode;
        if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(GameUtil.ReadInt(next, "need_gold")))
        {
            return;
        }
        if (SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, GameUtil.ReadInt(next, "need_item_code")) < GameUtil.ReadInt(next, "need_item_count"))
        {
            UISystemFadeOutPopUp.Warning(920845012);
            return;
        }
        ProtocolManager.Instance.itemProtocol.RequestItemEnchant(target._ItemIdx, false, false, false, (isSuccess) =>
        {
            if (!isSuccess)
            {
                return;
            }
            bool enchanted = SingletonBase<ItemManager>.Instance._ReinforceEquipController._LastEnchantSuccess;
            EquipmentItem result = _TargetEquip ?? target;
            UIEquipUpgradeResult.Create(enchanted ? UIEquipUpgradeResult.ResultType.ReinforceSuccess : UIEquipUpgradeResult.ResultType.ReinforceFail, result, result._EnchantLevel);
            Refresh();
            if (_uiBag != null)
            {
                _uiBag.Refresh();
            }
        });
    }
}
