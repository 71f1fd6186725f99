/// <summary>
/// The project's button: an EZ GUI UIButton placed on the prefabs under its own name.
/// </summary>
public class BTButton : UIButton
{
}
