/// <summary>
/// The first stage, played as the tutorial: loads like a field, with the tutorial's assets. It
/// comes straight from the character select, so the hero's items (which the village's start-up
/// otherwise asks for) are asked for first: the hero wears them in the field. Leaving it, the
/// tutorials are asked for again: the server has recorded the one the clear finished, so the
/// quest manager keeps only its code, and the village holds no compulsory tutorial.
/// </summary>
public class TutorialFieldScene : FieldScene
{
    public TutorialFieldScene()
    {
    }

    public override void InitSteps()
    {
        // The tutorial plays the stage its first quest leads into (the quest's quick move target).
        Quest tutorial = SingletonGameObjectBase<QuestManager>.Instance.FindTutorial((int)HeroesHamburger.TableEnum.QuestCode.FirstQuest);
        if (tutorial != null)
        {
            SingletonGameObjectBase<StageManager>.Instance.SetStageCode(tutorial._QuickMoveTargetCode);
        }
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareTutorialAssets();
        base.InitSteps();
    }

    protected override void AddStageStartStep()
    {
        Step step = new Step();
        step.EnterAction = () =>
        {
            ++step._CompleteStep;
            ProtocolManager.Instance.itemProtocol.RequestInvenItems(isSuccess => ++step._CurrentStep);
        };
        step.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step);
    }

    public override void Leave()
    {
        base.Leave();
        ProtocolManager.Instance.questProtocol.RequestInformQuests(QuestManager.TutorialManageType);
    }
}
