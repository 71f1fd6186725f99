/*
 * Active state for the guild agit that adds nothing to BuildingActiveState.
 */
using UnityEngine;

public class GuildAgitActiveState : BuildingActiveState
{
    public GuildAgitActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
