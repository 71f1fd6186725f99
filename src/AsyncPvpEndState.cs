/*
 * Returns from async PvP to the village scene, first adding a scene-load callback that runs the
 * AsyncPvp content once MyVillage has loaded.
 */
using UnityEngine;

public class AsyncPvpEndState : AsyncPvpState
{
    public override void Enter()
    {
        base.Enter();

        // The callback is added before the scene change so it exists when the village load
        // completes; it does nothing for other scene types.
        SingletonGameObjectBase<SceneManager>.Instance.AddSceneLoadCompleteAction(delegate(SceneType obj)
        {
            if(SceneType.MyVillage == obj)
            {
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AsyncPvp);
            }
        });

        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
    }
}
