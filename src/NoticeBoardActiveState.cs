/*
 * Active state for the notice board that adds nothing to BuildingActiveState.
 */
using UnityEngine;

using OBTARIX;

public class NoticeBoardActiveState : BuildingActiveState
{
    public NoticeBoardActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
