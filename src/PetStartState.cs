/// <summary>
/// A pet's first state: the pet has appeared and goes on to its active skill.
/// </summary>
public class PetStartState : State<object>
{
	protected PetBase _owner;

	public PetStartState(PetBase owner)
	{
		_owner = owner;
	}

	public override void Enter()
	{
		_owner.ChangeState(Constants.ObjectState.PetActive, true);
	}
}
