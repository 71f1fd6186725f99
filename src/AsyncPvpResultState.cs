/*
 * Ends the battle view by removing the skill bar, the move controller, the async PvP HUD container
 * and the HUD, then asks the manager for the result once they are gone.
 */
using UnityEngine;

public class AsyncPvpResultState : AsyncPvpState
{
    public override void Enter()
    {
        SingletonGameObjectBase<InputController>.Instance.DestroySkillBar();
        SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();
        
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIAsyncPvpHud.GetDefaultName(), null);
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyHud();
        SingletonGameObjectBase<AsyncPvpManager>.Instance.RequestResult();
    }
}
