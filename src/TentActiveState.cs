/*
 * Active state for the tent that adds nothing to BuildingActiveState.
 */
using UnityEngine;

public class TentActiveState : BuildingActiveState
{
    public TentActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
