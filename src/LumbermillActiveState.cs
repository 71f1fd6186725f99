/*
 * Active state that, on entry and after the base Enter, loops the "_idle" clip on the part named
 * by GetPartsName(2).
 */
using UnityEngine;

using OBTARIX;

public class LumbermillActiveState : BuildingActiveState
{
    public LumbermillActiveState(BuildingBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();
        PlayIdleAni();
    }

    protected void PlayIdleAni()
    {
        string aniName = "_idle";
        _owner._BuildingAniController.Play(_owner.GetPartsName(2), aniName, WrapMode.Loop);
    }
}
