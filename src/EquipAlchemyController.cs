/// <summary>
/// Declares an empty class with one parameterless constructor and nothing else.
/// </summary>
public class EquipAlchemyController
{
    public EquipAlchemyController()
    {
    }

}
