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

}
