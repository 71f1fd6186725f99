/*
 * Active state for the black market that adds nothing to BuildingActiveState.
 */
using UnityEngine;

public class BlackmarketActiveState : BuildingActiveState
{
    public BlackmarketActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
