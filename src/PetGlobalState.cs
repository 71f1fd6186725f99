/// <summary>
/// Runs beside every pet state: a pet cannot be hit, so buffs sent to it are swallowed.
/// </summary>
public class PetGlobalState : State<object>
{
	protected PetBase _owner;

	public PetGlobalState(PetBase owner)
	{
		_owner = owner;
	}

	public override bool OnMessage(object sender, BaseEvent evt)
	{
		return evt != null && evt._commonEventType == CommonEventType.BuffEvent;
	}
}
