using UnityEngine;

/// <summary>
/// The intro: clears what an earlier session left and loads the "Intro" level, whose IntroMain
/// runs the start-up (network check, logos, versions, downloads, tables, sign-in, server).
/// </summary>
public class IntroScene : SceneStateBase
{
    public IntroScene()
    {
    }

    public override void InitSteps()
    {
        _stepController = new StepController();
        AsyncOperation asyc = null;

        Step step = new Step();
        step.EnterAction = () =>
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();
            SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
            // Whatever sends the game back here (a log-out, a popup that ends the session) leaves it
            // as a first start: no popup still queued, and none of the services that the character
            // select releases only when it does not come from the intro.
            UISystemPopUp.Clear();
            if (!SingletonGameObjectBase<ChannelNetClient>.IsRelease())
            {
                SingletonGameObjectBase<ChannelNetClient>.Instance.RequestUnRegisterInfo(SingletonBase<GameInfo>.Instance._userInfo._Sequence);
            }
            SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
            SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
            SingletonBase<ShadowManager>.ReleaseInstance();
            SingletonGameObjectBase<StageCommandController>.ReleaseInstance();
            SingletonGameObjectBase<StageMissionManager>.ReleaseInstance();
            if (!SingletonGameObjectBase<QuestManager>.IsRelease())
            {
                SingletonGameObjectBase<QuestManager>.Instance.AllDelQuest();
            }
            SingletonGameObjectBase<ModeInfoManager>.ReleaseInstance();
            // The sign-in starts again: RequestVersion is only made before login.
            SingletonBase<GameInfo>.Instance.SetLogin(false);

            ++step._CompleteStep;
            asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Intro");
        };
        step.UpdateAction = () =>
        {
            if (asyc != null && asyc.isDone)
            {
                ++step._CurrentStep;
                asyc = null;
            }
        };
        _stepController.AddStep(step);

        _stepController.StartStep();
    }
}
