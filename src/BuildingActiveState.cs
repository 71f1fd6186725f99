/*
 * Base active state for buildings; its Update override does nothing each frame.
 */
using UnityEngine;

using OBTARIX;

public class BuildingActiveState : BuildingState
{
    public BuildingActiveState(BuildingBase owner)
        : base(owner)
    {
    }

    public override void Update()
    {
    }
}
