/// <summary>
/// Start state that turns off automatic animation playback, then switches the owner straight to
/// active.
/// </summary>
public class PetKaiusStartState : PetStartState
{
	public PetKaiusStartState(PetBase owner)
		: base(owner)
	{
	}

	public override void Enter()
	{
		_owner._AnimationController.animation.playAutomatically = false;
		_owner.ChangeState(Constants.ObjectState.PetActive, true);
	}
}
