/*
 * Active state for storage that adds nothing to BuildingActiveState.
 */
using UnityEngine;

using OBTARIX;

public class StorageActiveState : BuildingActiveState
{
    public StorageActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
