/*
 * Active state for the post office that adds nothing to BuildingActiveState.
 */
using UnityEngine;

using OBTARIX;

public class PostOfficeActiveState : BuildingActiveState
{
    public PostOfficeActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
