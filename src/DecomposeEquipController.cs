/// <summary>
/// The equipment chosen for decomposing in the decompose window.
/// </summary>
public class DecomposeEquipController
{
    public ResourceItemInfo[] _IngredientEquips;

    public void SetIngredientEquips(ResourceItemInfo[] items)
    {
        _IngredientEquips = items;
    }
}
