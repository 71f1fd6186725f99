/// <summary>
/// Global state for this pet; OnMessage simply defers to the base handler.
/// </summary>
public class PetKaiusGlobalState : PetGlobalState
{
	public PetKaiusGlobalState(PetBase owner)
		: base(owner)
	{
	}

	public override bool OnMessage(object sender, BaseEvent evt)
	{
		return base.OnMessage(sender, evt);
	}
}
