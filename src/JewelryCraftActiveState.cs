/*
 * Active state for the jewelry craft building that adds nothing to the base.
 */
using UnityEngine;

public class JewelryCraftActiveState : BuildingActiveState
{
    public JewelryCraftActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
