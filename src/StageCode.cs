/// <summary>
/// The stages that start an area's line: nothing needs to be cleared before them.
/// </summary>
public enum StageCode
{
    /// <summary>
    /// The first stage of the grassland, normal mode.
    /// </summary>
    Grassland_N = 611010001,
    /// <summary>
    /// The first stage of the desert, normal mode.
    /// </summary>
    Desert_N = 610020001,
}
