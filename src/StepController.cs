using System.Collections.Generic;

/// <summary>
/// Runs steps one after another: StartStep enters the first, and each Update runs the current
/// step's UpdateAction and, once that step's finished work has reached its expected work, enters
/// the next one. _IsComplete turns true after the last step has finished.
/// </summary>
public class StepController
{
    private List<Step> _steps = new List<Step>();

    /// <summary>
    /// Index of the step that runs now.
    /// </summary>
    public int _CurrentStep { get; private set; }
    public int _StepCount { get { return _steps.Count; } }
    public bool _IsComplete { get; private set; }

    public void AddStep(Step step)
    {
        _steps.Add(step);
    }

    public void StartStep()
    {
        _CurrentStep = 0;
        _IsComplete = false;
        EnterCurrentStep();
    }

    public void Update()
    {
        if (_IsComplete || _CurrentStep >= _steps.Count)
        {
            return;
        }
        Step step = _steps[_CurrentStep];
        if (step.UpdateAction != null)
        {
            step.UpdateAction();
        }
        if (step._IsComplete)
        {
            ++_CurrentStep;
            EnterCurrentStep();
        }
    }

    private void EnterCurrentStep()
    {
        if (_CurrentStep >= _steps.Count)
        {
            _IsComplete = true;
            return;
        }
        Step step = _steps[_CurrentStep];
        if (step.EnterAction != null)
        {
            step.EnterAction();
        }
    }
}
