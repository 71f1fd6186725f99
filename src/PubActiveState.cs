/*
 * Active state for the pub that adds nothing to BuildingActiveState.
 */
using UnityEngine;

using OBTARIX;

public class PubActiveState : BuildingActiveState
{
    public PubActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
