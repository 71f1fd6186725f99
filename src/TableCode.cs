/// <summary>
/// Base codes of table rows that the client counts on from: a row's code is the base plus its
/// number (the VIP level's row is Vip + level).
/// </summary>
public enum TableCode
{
    /// <summary>
    /// Table 39 (VIP), category2 1: the VIP level rows.
    /// </summary>
    Vip = 390010000,
}
