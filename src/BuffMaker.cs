/*
 * Factory that turns a BuffEvent into the Buff subclass registered for its numeric code. Many stat
 * codes come in pairs that share one case; StatChangeBuff later reads the sign from a digit of the
 * code, so one class serves both codes of a pair. Where a code supports both constant and percent
 * values, the event's value type picks the status type. The caller gets null for a null argument,
 * for a code with no case or an empty case, and for a value type that an inner switch does not
 * list.
 */
using UnityEngine;

public class BuffMaker
{
	public static Buff MakeBuff( BuffEvent buffEvent, ObjectBase receiver )
	{
		// Both arguments are required. A null for either yields no buff rather than an exception.
		if( buffEvent == null || receiver == null )
		{
			return null;
		}
		
		// Stays null for any code or value type that no case below assigns.
		Buff makedBuff = null;
		
		switch( buffEvent._BuffCode )
		{
		case 330120001:
			makedBuff = new CurrentHpDown( buffEvent, receiver );
			break;
		// This code creates a healing buff, while its paired code 330120001 above creates
		// CurrentHpDown. These two are not served by a single class.
		case 330110001:
			makedBuff = new CurrentHpUp( buffEvent, receiver );
			break;
		// Both codes reach CurrentMpChange, which uses the event value exactly as given, so the
		// value's own sign decides whether MP goes up or down.
		case 330110003:
		case 330120003:
			makedBuff = new CurrentMpChange( buffEvent, receiver );
			break;
		case 330110002:
		case 330120002:
			// Constant maps to the AddConst status type and Percent to the AddPer one. Any other
			// value type leaves the result null.
			switch( buffEvent._BuffValueType )
			{
			case BuffValueType.Constant:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddConstHp );
				break;
			case BuffValueType.Percent:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddPerHp );
				break;
			}
			break;
		case 330110004:
		case 330120004:
			switch( buffEvent._BuffValueType )
			{
			case BuffValueType.Constant:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddConstMp );
				break;
			case BuffValueType.Percent:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddPerMp );
				break;
			}
			break; 
		case 330110008:
		case 330120008:
			// Attack speed always uses the percent status type, whatever the event's value type.
			makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddPerAtkSpeed );
			break;
		case 330110005:
		case 330120005:
			switch( buffEvent._BuffValueType )
			{
			case BuffValueType.Constant:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddConstAtk );
				break;
			case BuffValueType.Percent:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddPerAtk );
				break;
			}
			break;
		case 330110006:
		case 330120006:
			switch( buffEvent._BuffValueType )
			{
			case BuffValueType.Constant:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddConstDef );
				break;
			case BuffValueType.Percent:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddPerDef );
				break;
			}
			break;
		case 330110007:
		case 330120007:
			// Critical probability always uses the constant status type, whatever the event's
			// value type.
			makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddConstCriProbability );
			break;
		case 330110024:
		case 330120018:
			makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.CriAtk );
			break;
		case 330110025:
		case 330120019:
			// SkillAtk is kept only when the value type is neither Constant nor Percent, because
			// the inner switch replaces it in those two cases.
			makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.SkillAtk );
			switch( buffEvent._BuffValueType )
			{
			case BuffValueType.Constant:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddConstSkillAtk );
				break;
			case BuffValueType.Percent:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddPerSkillAtk );
				break;
			}
			break;
		case 330110009:
		case 330120009:
			switch( buffEvent._BuffValueType )
			{
			case BuffValueType.Constant:
				// Passing two status types makes one buff move both run and walk speed by the same
				// amount.
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddConstRunSpeed, ObjectStatusType.AddConstWalkSpeed );
				break;
			case BuffValueType.Percent:
				makedBuff = new StatChangeBuff( buffEvent, receiver, ObjectStatusType.AddPerRunSpeed, ObjectStatusType.AddPerWalkSpeed );
				break;
			}
			break;
		// This code has a case but creates nothing, so it returns null like an unknown code; the
		// same holds for 330210001 below.
		case 330110019:
			break;
		case 330120016:
			// Cool time, MP cost, fever time, gold reward and exp reward go through
			// ReverseStatChangeBuff rather than StatChangeBuff.
			makedBuff = new ReverseStatChangeBuff( buffEvent, receiver, ObjectStatusType.SkillCoolTime );
			break;
		case 330120017:
			makedBuff = new ReverseStatChangeBuff( buffEvent, receiver, ObjectStatusType.SkillMpCost );
			break;
		case 330110016:
			makedBuff = new ReverseStatChangeBuff( buffEvent, receiver, ObjectStatusType.FeverTime );
			break;
		case 330110017:
			makedBuff = new ReverseStatChangeBuff( buffEvent, receiver, ObjectStatusType.DungeonGoldReward );
			break;
		case 330110018:
			makedBuff = new ReverseStatChangeBuff( buffEvent, receiver, ObjectStatusType.DungeonExpReward );
			break;
		case 330210001:
			break;
		case 330130005:
			makedBuff = new KnockBackBuff( buffEvent, receiver );
			break;
		case 330130016:
			makedBuff = new KnockBackWeakenBuff( buffEvent, receiver );
			break;
		case 330130010:
			makedBuff = new OustBuff( buffEvent, receiver );
			break;
		case 330130014:
			makedBuff = new Oust2Buff( buffEvent, receiver );
			break;
		case 330130008:
			makedBuff = new StoneBuff( buffEvent, receiver );
			break;
		case 330130011:
			makedBuff = new BashBuff( buffEvent, receiver );
			break;
		case 330130009:
			makedBuff = new MagnetBuff( buffEvent, receiver );
			break;
		case 330110023:
			makedBuff = new UnholyShieldBuff( buffEvent, receiver );
			break;
		case 330130021:
			makedBuff = new WaterShieldBuff( buffEvent, receiver );
			break;
		case 330130024:
			makedBuff = new ManaShieldBuff( buffEvent, receiver );
			break;
		case 330130022:
			makedBuff = new InvokeShieldBuff( buffEvent, receiver );
			break;
		case 330130013:
			makedBuff = new Magnet2Buff( buffEvent, receiver );
			break;
		case 330130015:
			makedBuff = new HpDrain( buffEvent, receiver );
			break;
		case 330130001:
			makedBuff = new StunBuff( buffEvent, receiver );
			break;
		case 330130019:
			makedBuff = new FrozenBuff( buffEvent, receiver );
			break;
		case 330130004:
			makedBuff = new SleepBuff( buffEvent, receiver );
			break;
		case 330130007:
			makedBuff = new FearBuff( buffEvent, receiver );
			break;
		case 330130003:
			// The three slow codes share the run and walk speed pair but each uses its own class.
			makedBuff = new SlowBuff( buffEvent, receiver, ObjectStatusType.AddPerRunSpeed, ObjectStatusType.AddPerWalkSpeed );
			break;
		case 330130017:
			makedBuff = new SlowIceBuff( buffEvent, receiver, ObjectStatusType.AddPerRunSpeed, ObjectStatusType.AddPerWalkSpeed );
			break;
		case 330130018:
			makedBuff = new SlowTreeBuff( buffEvent, receiver, ObjectStatusType.AddPerRunSpeed, ObjectStatusType.AddPerWalkSpeed );
			break;
		case 330130002:
			makedBuff = new PoisonBuff( buffEvent, receiver );
			break;
		case 330130020:
			// Two codes, 330130002 and 330130020, both map to PoisonBuff.
			makedBuff = new PoisonBuff( buffEvent, receiver );
			break;
		case 330130012:
			makedBuff = new DotDamageBuff( buffEvent, receiver );
			break;
		case 330130006:
			makedBuff = new BleedingBuff( buffEvent, receiver );
			break;
		// The negative code -1 also produces a CurrentHpDown, the same as 330120001.
		case -1:
			makedBuff = new CurrentHpDown( buffEvent, receiver );
			break;
		case 100:
		case 101:
			// Codes 100 and 101 both create ClearMoveMent on the run and walk speed pair.
			makedBuff = new ClearMoveMent( buffEvent, receiver, ObjectStatusType.AddPerRunSpeed, ObjectStatusType.AddPerWalkSpeed );
			break;
		case 330130023:
			// This code reuses OustBuff, as 330130010 does.
			makedBuff = new OustBuff( buffEvent, receiver );
			break;
		case 330130025:
			// This case goes through the ObjectStatType constructor of StatChangeBuff rather than
			// the ObjectStatusType one used everywhere else.
			makedBuff = new StatChangeBuff( buffEvent, receiver, Constants.ObjectStatType.TakeDamageUp );
			break;
		}
		
		
		
		return makedBuff;
	}
}
