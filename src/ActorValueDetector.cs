/// <summary>
/// Static checks on combat state: one reports whether a buff event's code is one of five listed
/// codes, the other whether an actor's current abnormal state is one of five listed types. Both
/// return false for null.
/// </summary>
public class ActorValueDetector
{
	/// <summary>
	/// 잠들 조건인 버프인지 체크.
	/// </summary>
	public static bool IsLeaveSleep(BuffEvent evt)
	{
		if(evt != null)
		{
			switch((BuffCodes)evt._BuffCode)
			{
				case BuffCodes.Hp_Down:
				case BuffCodes.Poison:
				case BuffCodes.Bleeding:
				case BuffCodes.FireDot:
				case BuffCodes.Poison2:
					return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// 상태 이상여부 체크.
	/// </summary>
	public static bool IsStateAbnormal(Actor actor)
	{
		if(actor != null)
		{
			switch(actor._CurrentAbnormal)
			{
				case Constants.AbnormalType.Stun:
				case Constants.AbnormalType.Frozen:
				case Constants.AbnormalType.Sleep:
				case Constants.AbnormalType.Fear:
				case Constants.AbnormalType.Stone:
					return true;
			}
		}

		return false;
	}
}
