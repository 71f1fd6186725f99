/// <summary>
/// A slow by ice: the run and walk speed loss of SlowBuff.
/// </summary>
public class SlowIceBuff : SlowBuff
{
	public SlowIceBuff(BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None)
		: base(buffEvent, receiver, firstStatType, secondStatType)
	{
	}
}
