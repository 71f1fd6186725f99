/*
 * Active state for the fishery that adds nothing to BuildingActiveState.
 */
using UnityEngine;

using OBTARIX;

public class FisheryActiveState : BuildingActiveState
{
    public FisheryActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
