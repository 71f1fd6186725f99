/*
 * Active state for the mercenary guild that adds nothing to BuildingActiveState.
 */
using UnityEngine;

using OBTARIX;

public class MercenaryGuildActiveState : BuildingActiveState
{
    public MercenaryGuildActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
