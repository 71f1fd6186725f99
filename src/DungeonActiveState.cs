/*
 * Active state for the dungeon that adds nothing to BuildingActiveState.
 */
using UnityEngine;

using OBTARIX;

public class DungeonActiveState : BuildingActiveState
{
    public DungeonActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
