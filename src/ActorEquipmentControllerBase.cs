/*
 * Keeps an actor's equipped items keyed by body part and keeps the actor's parameters in step with
 * them. Replacing the whole set removes the old items' bonuses before storing and adding the new
 * ones, and a single swap subtracts one item's options and adds another's. Both paths finish by
 * rebuilding the meshes. Subclasses supply the mesh step and the bulk add and remove steps; the
 * base versions only log an error.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActorEquipmentControllerBase
{
    protected Dictionary<Constants.EquipmentParts, EquipmentItem> _equipmentItems = new Dictionary<Constants.EquipmentParts, EquipmentItem>();

    public void SetEquipedItems(Dictionary<Constants.EquipmentParts, EquipmentItem> items)
    {
        // Removal has to run while the old dictionary is still stored, so it subtracts exactly the
        // bonuses that were applied.
        RemoveEquipItemsParameters();
        // The caller's dictionary object itself is kept, so later changes through either reference
        // affect both.
        _equipmentItems = items;
        AddEquiptemsPrameters();
        SetMeshObject();
    }
    protected virtual void SetMeshObject()
    {
        Debug.LogError("must override");
    }
    protected virtual void RemoveEquipItemsParameters()
    {
        Debug.LogError("must override");
    }
    protected virtual void AddEquiptemsPrameters()
    {
        Debug.LogError("must override");
    }
    protected virtual void AddEquiItemParameters(EquipmentItem item)
    {

        int optionCount = item.GetOptionCount();
        int code;
        for (int i = 0; i < optionCount; i++)
        {
            code = item.GetOptionCode(i);
            AddActorPrameter((Constants.BuffCode)code, item.GetOptionValue(code));
        }
    }
    protected virtual void RemoveEquipItemParameters(EquipmentItem item)
    {
        int optionCount = item.GetOptionCount();
        int code;
        for (int i = 0; i < optionCount; i++)
        {
            code = item.GetOptionCode(i);
            // Negating the value lets removal reuse the add path: an option worth 5 adds 5 on
            // equip and -5 on unequip, netting zero.
            AddActorPrameter((Constants.BuffCode)code, - item.GetOptionValue(code));
        }
    }
    protected virtual void AddActorPrameter(Constants.BuffCode optionCode, float value)
    {
    }
    public virtual void ChangeEquipItem(EquipmentItem unequipItem, EquipmentItem equipItem)
    {
        // If either item is null, nothing changes, so this method cannot fill an empty part or
        // only unequip.
        if (unequipItem == null)
        {
            return;
        }
        if(equipItem == null)
        {
            return;
        }

        // Both items are expected to use the same part. The old entry is removed first to free the
        // key, and Dictionary.Add throws if the new item's part still holds an entry.
        _equipmentItems.Remove(unequipItem._EquipedParts);
        _equipmentItems.Add(equipItem._EquipedParts, equipItem);
        RemoveEquipItemParameters(unequipItem);
        AddEquiItemParameters(equipItem);
        SetMeshObject();
    }
    
	public Dictionary<Constants.EquipmentParts, EquipmentItem> GetEquipItemList()
    {

        var retList = new Dictionary<Constants.EquipmentParts, EquipmentItem>();
        // A new dictionary is returned, so adding or removing keys in it leaves the equipped set
        // untouched.
        GenericHelper.DicAddAll(retList, _equipmentItems);

        return retList;
    }	

    public void Clear()
    {
        // Only the map is emptied; no parameters are subtracted and the meshes are not rebuilt.
        _equipmentItems.Clear();
    }
}
