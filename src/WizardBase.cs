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

	/// <summary>
	/// Marks the actor as an AI hero or a puppet (AI | Player, Puppet | Player ...).
	/// </summary>
	public void SetExistType(Constants.ActorExistType existType)
	{
		_ExistType = existType;
	}

}
