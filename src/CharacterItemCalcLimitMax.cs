/// <summary>
/// Formula rows holding the cap of item stats per class, which the player caches.
/// </summary>
public enum CharacterItemCalcLimitMax
{
    Knight = 800102001,
    Wizard = 800102003,
}
