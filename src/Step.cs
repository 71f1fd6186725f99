/// <summary>
/// One step of a StepController. EnterAction runs when the step starts and raises _CompleteStep
/// once for each piece of work the step waits on; each finished piece raises _CurrentStep, and
/// UpdateAction runs every frame until the two counts meet.
/// </summary>
public class Step
{
    public System.Action EnterAction;
    public System.Action UpdateAction;
    public int _CompleteStep;
    public int _CurrentStep;

    public bool _IsComplete
    {
        get { return _CurrentStep >= _CompleteStep; }
    }
}
