using UnityEngine;

/// <summary>
/// Pet roles follow UnDefined at 0; Count equals 4, the number of members before it.
/// </summary>
public enum enumPetType
{
    UnDefined,
    Offensive,
    Deffensive,
    Assitive,

    Count,
}
