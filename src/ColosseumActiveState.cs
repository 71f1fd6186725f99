/*
 * Active state for the colosseum that adds nothing to BuildingActiveState.
 */
using UnityEngine;

public class ColosseumActiveState : BuildingActiveState
{
    public ColosseumActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
