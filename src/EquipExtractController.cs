using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Extracts the soul stones of an equipment item: sends the item to the server.
/// </summary>
public class EquipExtractController
{
    public void TryExtract(string itemSerial)
    {
        ItemBase item = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial);
        if (item == null)
            return;

        ArrayList itemArray = new ArrayList();
        Dictionary<string, object> itemDict = new Dictionary<string, object>();
        itemDict.Add("item_idx", item._ItemIdx);
        itemDict.Add("item_code", item._ItemCode);
        itemArray.Add(itemDict);
        ProtocolManager.Instance.itemProtocol.RequestRaidMaterialExtract(itemArray, new ArrayList());
    }
}
