/// <summary>
/// A boss raid monster: a monster that belongs to one raid (its sequence number); only hits on
/// the boss of the current raid count for the raid's damage record.
/// </summary>
public class RaidMonsterBase : MonsterRootBase
{
	public int _RaidSeq { get; protected set; }

	public void SetRaidSeq(int raidSeq)
	{
		_RaidSeq = raidSeq;
	}

	/// <summary>
	/// A raid monster belongs to the raid being fought (the raid manager's).
	/// </summary>
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		SetRaidSeq(SingletonGameObjectBase<BossRaidManager>.Instance._MonsterSeq);
	}
}
