/// <summary>
/// The wizard hero class.
/// </summary>
public class WizardBase : Player
{
}
