/*
 * Runs queued actions one at a time in the order they were added. Run starts the first, and each
 * later one starts only when something calls Next, which invokes the final action once the queue
 * is empty.
 */
using System;
using System.Collections.Generic;

public class OrderProcessController
{
    private Queue<Action> _processes;
    private Action _lastAction;

    private bool _isRun = false;

    public OrderProcessController(Action lastAction)
    {
        _lastAction = lastAction;
    }

    public void Add(Action process)
    {
        if (process == null)
            return;

        if (_processes == null)
            _processes = new Queue<Action>();

        _processes.Enqueue(process);
    }

    public void Run()
    {
        // _isRun is never reset, so a second Run does nothing.
        if (_isRun)
            return;
        _isRun = true;
        Next();
    }

    public void Next()
    {
        if (_processes != null && 0 < _processes.Count)
        {
            Action action = _processes.Dequeue();
            if (action != null)
                action();
        }
        else
        {
            if (_lastAction != null)
                _lastAction();
        }
    }
}
