/// <summary>
/// The wizard hero class.
/// </summary>
public class WizardBase : Player
{
	/// <summary>
	/// A class actor is the user's hero unless the character that loads it marks it otherwise.
	/// </summary>
	protected override void SetTypes()
	{
		base.SetTypes();
		_ExistType = Constants.ActorExistType.Player;
	}

	public override int GetEffectPathKey(string effectName)
	{
		return effectName == "defaultatk" ? WizardBaseEffect.DefaultAtk : base.GetEffectPathKey(effectName);
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();
		UserClassAttackState.InitStateMachine(this);
	}

}
