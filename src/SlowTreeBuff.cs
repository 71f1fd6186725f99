/// <summary>
/// A slow by vines: the run and walk speed loss of SlowBuff.
/// </summary>
public class SlowTreeBuff : SlowBuff
{
	public SlowTreeBuff(BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None)
		: base(buffEvent, receiver, firstStatType, secondStatType)
	{
	}
}
