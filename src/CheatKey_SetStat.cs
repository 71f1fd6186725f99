using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "setstat atk def hp mp": gives the hero's status these constant bonuses.
/// </summary>
public class CheatKey_SetStat : CheatKeyBase
{
	public CheatKey_SetStat() : base("setstat")
	{
	}

	protected override ArrayList ParseParameters(List<string> paramList)
	{
		ArrayList result = new ArrayList();
		return TryParseInts(paramList, 4, result) ? result : null;
	}

	protected override bool DoCheat(ArrayList paramList)
	{
		if (paramList.Count < 4)
		{
			return false;
		}
		return ApplyStat((int)paramList[0], (int)paramList[1], (int)paramList[2], (int)paramList[3]);
	}

	/// <summary>
	/// Sets (not adds) the bonuses, so running the cheat again does not stack them.
	/// </summary>
	public static bool ApplyStat(int atk, int def, int hp, int mp)
	{
		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero == null || hero._ActorRoot == null)
		{
			return false;
		}
		Player player = hero._ActorRoot;
		player._StatusRenewal.SetStatus(ObjectStatusType.AddConstAtk, atk);
		player._StatusRenewal.SetStatus(ObjectStatusType.AddConstDef, def);
		player._StatusRenewal.SetStatus(ObjectStatusType.AddConstHp, hp);
		player._StatusRenewal.SetStatus(ObjectStatusType.AddConstMp, mp);
		return true;
	}
}
