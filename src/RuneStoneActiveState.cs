/*
 * Active state for the rune stone that adds nothing to BuildingActiveState.
 */
using UnityEngine;

public class RuneStoneActiveState : BuildingActiveState
{
    public RuneStoneActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
