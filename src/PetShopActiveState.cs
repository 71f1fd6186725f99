/*
 * Active state that refreshes the pet shop's preview model on entry and destroys it on leave, each
 * time after the base behaviour has run.
 */
using UnityEngine;

public class PetShopActiveState : BuildingActiveState
{
    public PetShopActiveState(BuildingBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        PetShop petShop = _owner as PetShop;
        petShop.RefreshPetPreviewModel();
    }

    public override void Leave()
    {
        base.Leave();

        PetShop petShop = _owner as PetShop;
        petShop.DestroyPetPreviewModel();
    }
}
