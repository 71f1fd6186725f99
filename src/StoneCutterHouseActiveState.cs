using UnityEngine;

/// <summary>
/// Active state for the stone cutter house with no added behaviour.
/// </summary>
public class StoneCutterHouseActiveState : BuildingActiveState
{
    public StoneCutterHouseActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
