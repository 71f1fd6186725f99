/*
 * Active state for the blacksmith that adds nothing to BuildingActiveState.
 */
using UnityEngine;

using OBTARIX;

public class BlacksmithActiveState : BuildingActiveState
{
    public BlacksmithActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
