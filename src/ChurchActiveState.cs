/*
 * Active state for the church that adds nothing to BuildingActiveState.
 */
using UnityEngine;

using OBTARIX;

public class ChurchActiveState : BuildingActiveState
{
    public ChurchActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
