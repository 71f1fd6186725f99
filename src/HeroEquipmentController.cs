/*
 * Applies and removes the stat and passive effects of a Player's equipped items. For each item in
 * the inherited _equipmentItems, every option code goes through SecondAddActorParameter: three
 * base codes set Original stats and all others become passives tagged with the item's sequence
 * number. Removal reverses this by subtracting those base codes' values through AddActorPrameter
 * and removing passives by the same sequence number. After the item options are applied, the
 * ItemManager's active option is added again as an invoked skill under a key derived from its
 * code, and PreSetPassive runs last.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// HeroEquipmentController
/// </summary>

public class HeroEquipmentController : ActorEquipmentControllerBase
{
    protected Player _actor;
    /// <summary>
    /// The _secretCounts dictionary, keyed by int, uses this class as its value type.
    /// </summary>
    protected class SecretCount
    {
        public int _NeedCount;
        public int _CurCount;
    }

    protected Dictionary<int, SecretCount> _secretCounts;

    /// <summary>
    /// Being private, it leaves the Player-taking constructor as the only one reachable from
    /// outside, so code in this class can rely on _actor being assigned.
    /// </summary>
    private HeroEquipmentController() { }
    public HeroEquipmentController(Player actor)
    {
        _actor = actor;
    }

    /// <summary>
    /// Refreshes parts only for a spawned actor; when the actor is inactive, the parts controller
    /// is only flagged to load asset bundles and the mesh is left as it is.
    /// </summary>
    protected override void SetMeshObject()
    {
        if (_actor._IsSpawned == false)
            return;

        if (_actor._IsActive == false)
        {
            if (_actor._PartsController != null)
            {
                _actor._PartsController.SetLoadAsssetbundle(true);
            }
            return;
        }


        if (_actor._PartsController != null)
        {
            _actor._PartsController.SetMeshObject();
        }
    }

    /// <summary>
    /// Moves an option code down by a fixed base so the result can serve as a passive id: a code of
    /// 152000007 gives 7.
    /// </summary>
    protected int MakeSecretKey(int optionCode)
    {
        return optionCode - 152000000;
    }

    /// <summary>
    /// Calls RemoveEquipItemParameters once for each equipped item, in the dictionary's enumeration
    /// order.
    /// </summary>
    protected override void RemoveEquipItemsParameters()
    {
        Dictionary<Constants.EquipmentParts, EquipmentItem>.Enumerator itemEnumerator =
            _equipmentItems.GetEnumerator();

        while (itemEnumerator.MoveNext())
        {
            RemoveEquipItemParameters(itemEnumerator.Current.Value);
        }
    }

    /// <summary>
    /// Item passives are tagged with item sequence numbers, while the active option's passive is
    /// tagged with the derived secret key, so the two sets are added and removed separately.
    /// </summary>
    protected override void AddEquiptemsPrameters()
    {
        Dictionary<Constants.EquipmentParts, EquipmentItem>.Enumerator itemEnumerator =
            _equipmentItems.GetEnumerator();

        while (itemEnumerator.MoveNext())
        {
            AddEquiItemParameters(itemEnumerator.Current.Value);
        }

        // A value of zero or less means there is no active option, and that step is skipped.
        int activeOption = SingletonBase<ItemManager>.Instance.GetActiveOptionCode();

        if (activeOption > 0)
        {
            // Removing by the same key first means that calling this method again replaces the
            // invoked skill rather than adding a second copy.
            _actor.RemovePassiveById(MakeSecretKey(activeOption));
            SecondAddActorParameter(MakeSecretKey(activeOption), activeOption, 0, true);
        }

        // Runs only after every item passive and the active option passive have been added.
        _actor.PreSetPassive();
    }

    /// <summary>
    /// Undoes AddEquiItemParameters for one item. Only the base attack and defense codes are
    /// subtracted from the status here; every passive carrying the item's sequence number is then
    /// removed in a single call.
    /// </summary>
    protected override void RemoveEquipItemParameters(EquipmentItem item)
    {
        int count = item.GetOptionCount();

        Constants.BuffCode keyValue;
        // Walks the options from last to first; the subtraction result is the same in either
        // order.
        for (int index = count - 1; 0 <= index; index--)
        {
            keyValue = (Constants.BuffCode)item.GetOptionCode(index);

            switch (keyValue)
            {
                case Constants.BuffCode.BasicAttackDamage:
                case Constants.BuffCode.BasicMinAttackDamage:
                case Constants.BuffCode.BasicMaxAttackDamage:
                case Constants.BuffCode.NormalDef:
                    // Subtracts by passing the negated option value back through AddActorPrameter
                    // with the same Original value type that SecondAddActorParameter used, so a
                    // base max attack of 25 is applied as -25.
                    AddActorPrameter(keyValue, -item.GetOptionValue((int)keyValue));
                    break;
            }
        }

        // Passives were tagged with item._ItemSequence when added, so this id finds all of this
        // item's passives.
        _actor.RemovePassiveById(item._ItemSequence);
    }

    /// <summary>
    /// Looks up each option's value by its code rather than by its index, and tags everything with
    /// the item's sequence number so that RemoveEquipItemParameters can find it again.
    /// </summary>
    protected override void AddEquiItemParameters(EquipmentItem item)
    {
        int count = item.GetOptionCount();
        int optionCode;

        for (int index = 0; index < count; index++)
        {
            optionCode = item.GetOptionCode(index);
            // Uses the default isInvoke of false, so non-base codes go through MakePassive with
            // the option's value.
            SecondAddActorParameter(item._ItemSequence, optionCode, item.GetOptionValue(optionCode));
        }
    }

    /// <summary>
    /// Same code-to-stat mapping as the costume controller, but takes a float value, which lets
    /// removal pass negated option values unchanged.
    /// </summary>
    protected override void AddActorPrameter(Constants.BuffCode optionCode, float value)
    {
        switch (optionCode)
        {
            case Constants.BuffCode.HpUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.MaxHp, value
                     , Constants.ObjectStatValueType.Constant);
                break;
            case Constants.BuffCode.MpUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.MaxMp, value
                     , Constants.ObjectStatValueType.Constant);
                break;
            case Constants.BuffCode.AttackSpeedUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.AttackSpeed, value
                    , Constants.ObjectStatValueType.Percent);
                break;
            case Constants.BuffCode.CriticalUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.CriProbability, value
                    , Constants.ObjectStatValueType.Constant);
                break;
            case Constants.BuffCode.BasicMinAttackDamage:
                _actor._Status.SetStatus(Constants.ObjectStatType.MinNormalAtk, value
                   , Constants.ObjectStatValueType.Original);

                break;
            case Constants.BuffCode.BasicMaxAttackDamage:
                _actor._Status.SetStatus(Constants.ObjectStatType.MaxNormalAtk, value
                   , Constants.ObjectStatValueType.Original);
                break;
            // Both ends of the attack range move by the same flat amount, keeping the gap between
            // minimum and maximum.
            case Constants.BuffCode.AttackDamgaeUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.MinNormalAtk, value
                   , Constants.ObjectStatValueType.Constant);
                _actor._Status.SetStatus(Constants.ObjectStatType.MaxNormalAtk, value
                   , Constants.ObjectStatValueType.Constant);

                break;
            case Constants.BuffCode.AttackDamagePercentUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.MinNormalAtk, value
                    , Constants.ObjectStatValueType.Percent);
                _actor._Status.SetStatus(Constants.ObjectStatType.MaxNormalAtk, value
                    , Constants.ObjectStatValueType.Percent);
                break;
            case Constants.BuffCode.NormalDef:
                _actor._Status.SetStatus(Constants.ObjectStatType.NormalDefense, value
                   , Constants.ObjectStatValueType.Original);
                break;
            case Constants.BuffCode.DefensePercentUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.NormalDefense, value
                   , Constants.ObjectStatValueType.Percent);
                break;
            case Constants.BuffCode.DefenseUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.NormalDefense, value
                   , Constants.ObjectStatValueType.Constant);
                break;
            // Scaled by 0.01, so a value of 120 adds 1.2 to both walk and run speed.
            case Constants.BuffCode.MoveSpeedUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.WalkSpeed, value * 0.01f
                    , Constants.ObjectStatValueType.Constant);
                _actor._Status.SetStatus(Constants.ObjectStatType.RunSpeed, value * 0.01f
                    , Constants.ObjectStatValueType.Constant);
                break;
            case Constants.BuffCode.ItemDropUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.FindItemProbability, value
                    , Constants.ObjectStatValueType.Constant);
                break;
            // Also scaled by 0.01: a value of 50 adds 0.5 to the looting range.
            case Constants.BuffCode.ItemGetRangeUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.RootingItemRange, value * 0.01f
                    , Constants.ObjectStatValueType.Constant);
                break;
            case Constants.BuffCode.ExpGetUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.ExpRewardBonus, value
                    , Constants.ObjectStatValueType.Constant);
                break;
            case Constants.BuffCode.GoldGetUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.GoldRewardBonus, value
                    , Constants.ObjectStatValueType.Constant);
                break;
            case Constants.BuffCode.FeverTimeUp:
                _actor._Status.SetStatus(Constants.ObjectStatType.FeverModeHoldingtime, value
                    , Constants.ObjectStatValueType.Constant);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Passes only the base max attack, base min attack and normal defense codes straight to the
    /// status as Original values; every other code is handed to a Passive factory with itemSeq as
    /// its id. The active option path calls this with the secret key as itemSeq, a value of 0 and
    /// isInvoke true.
    /// </summary>
    protected void SecondAddActorParameter(int itemSeq, int optionCode, float value, bool isInvoke = false)
    {
        switch ((Constants.BuffCode)optionCode)
        {
            case Constants.BuffCode.BasicMaxAttackDamage:
                _actor._Status.SetStatus(Constants.ObjectStatType.MaxNormalAtk, value
                    , Constants.ObjectStatValueType.Original);

                break;
            case Constants.BuffCode.BasicMinAttackDamage:
                _actor._Status.SetStatus(Constants.ObjectStatType.MinNormalAtk, value
                   , Constants.ObjectStatValueType.Original);

                break;
            case Constants.BuffCode.NormalDef:
                _actor._Status.SetStatus(Constants.ObjectStatType.NormalDefense, value
                   , Constants.ObjectStatValueType.Original);
                break;
            // Every code not handled above, including unknown ones, reaches this branch; whether a
            // passive results is decided by the factory.
            default:
                Passive passiveObj = null;
                if (isInvoke)
                {
                    passiveObj = Passive.MakeInvokeItemActiveSkill(_actor, optionCode, itemSeq);
                }
                else
                {
                    passiveObj = Passive.MakePassive(_actor, optionCode, value, itemSeq);
                }

                // A null from the factory is dropped, so that option adds no passive and leaves
                // the stats unchanged.
                if (passiveObj != null)
                {
                    _actor._MyPassives.Add(passiveObj);
                }
                else
                {
                }
                break;
        }
    }
}
