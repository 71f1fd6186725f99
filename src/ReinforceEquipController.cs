/// <summary>
/// Enchanting: the mileage the failures have built up and the end of an enchant.
/// </summary>
public class ReinforceEquipController
{
    public int _mileage;

    public string _LastEnchantSerial { get; private set; }
    public bool _LastEnchantSuccess { get; private set; }

    /// <summary>
    /// Records the result and refreshes the bag and the hero's gear.
    /// </summary>
    public void CompleteEnchant(string serialCode, bool isSuccess)
    {
        _LastEnchantSerial = serialCode;
        _LastEnchantSuccess = isSuccess;
        SingletonBase<ItemManager>.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq).RefreshHeroEquipment();
        UICharacterState.CallBagRefresh();
    }
}
