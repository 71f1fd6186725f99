/*
 * Turns costume option codes into changes on a Player's stats and passives. The costume array is
 * filled by SetOptionCostume and is held here. SecondAddActorParameter writes three base stats
 * directly and turns every other code into a Passive added to the player. AddActorPrameter maps
 * each known buff code to one or two status changes. SetMeshObject refreshes or defers the
 * player's visible parts depending on spawn and active state.
 */
using UnityEngine;

/// <summary>
/// HeroCostumeEquipController
/// </summary>

public class HeroCostumeEquipController
{

	protected Player _actor; 
    /// <summary>
    /// Has three slots; SetOptionCostume copies entries into it by index.
    /// </summary>
    protected CostumeItemBase[] _costumeEquipList = new CostumeItemBase[3];


    public HeroCostumeEquipController(Player actor)
    {
        _actor = actor;
    }

    /// <summary>
    /// Copies list[i] into slot i, leaving any slot past list.Length unchanged; a list longer than
    /// three runs past the array's end and throws IndexOutOfRangeException.
    /// </summary>
    public void SetOptionCostume(CostumeItemBase[] list)
    {
        for (int i = 0; i < list.Length; i++)
        {
            _costumeEquipList[i] = list[i];
        }
    }


    /// <summary>
    /// Does nothing until the actor is spawned; an inactive actor only has its parts controller
    /// told to load asset bundles, and only an active one gets SetMeshObject called.
    /// </summary>
    protected void SetMeshObject()
    {
		if( _actor._IsSpawned == false )
			return; 

		if( _actor._IsActive == false ) {
			if( _actor._PartsController != null ) {
				_actor._PartsController.SetLoadAsssetbundle(true); 
			}
			return; 
		}

		if( _actor._PartsController != null ) {
			_actor._PartsController.SetMeshObject(); 
		}
    }

    /// <summary>
    /// Only the base max attack, base min attack and normal defense codes are written to the status
    /// as Original values; any other code becomes a Passive tagged with itemSeq. With isInvoke true
    /// the item active skill is built from the code and item sequence alone, so value is not used
    /// on that path.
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
            default:
                // A null result from either factory is dropped, so the code adds no passive and
                // leaves the stats unchanged.
                Passive passiveObj = null;
                if (isInvoke)
                {
                    passiveObj = Passive.MakeInvokeItemActiveSkill(_actor, optionCode, itemSeq);
                }
                else
                {
                    passiveObj = Passive.MakePassive(_actor, optionCode, value, itemSeq);
                }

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

    /// <summary>
    /// Each known buff code maps to one or two SetStatus calls with a fixed value type; codes not
    /// listed fall to default and change nothing.
    /// </summary>
    protected void AddActorPrameter(Constants.BuffCode optionCode, int value)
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
            // Flat attack bonuses raise both ends of the attack range by the same amount, so a
            // value of 10 adds 10 to the minimum and 10 to the maximum.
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
            // Speed values are scaled by 0.01 before use, so a value of 150 adds 1.5 to both walk
            // and run speed.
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
            case Constants.BuffCode.ItemGetRangeUp:
                // Uses the same 0.01 scaling as speed: a value of 200 adds 2.0 to the looting
                // range.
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


}
