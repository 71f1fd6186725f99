/// <summary>
/// Contract for a roll skill whose direction is set and queried as a forward flag.
/// </summary>
public interface IRollSkill
{
	bool IsForwardDirection();

	void SetDirection(bool forward);
}
