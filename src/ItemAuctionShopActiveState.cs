/*
 * Active state for the item auction shop that adds nothing to BuildingActiveState.
 */
using UnityEngine;

using OBTARIX;

public class ItemAuctionShopActiveState : BuildingActiveState
{
    public ItemAuctionShopActiveState(BuildingBase owner)
        : base(owner)
    {
    }
}
