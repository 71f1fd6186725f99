using System.Collections.Generic;

/// <summary>
/// Finite state machine: holds one State per key and runs the current one, plus an optional
/// global state that runs every frame before it. A change to a key with no registered state is
/// ignored and the current state stays. A change that the current state refuses (IsAbleChange)
/// is kept as the next state and made on a later Update, once the current state allows it.
/// </summary>
public class StateMachine<TKey, T> where T : class
{
    private Dictionary<TKey, State<T>> _states = new Dictionary<TKey, State<T>>();
    private State<T> _globalState;
    private bool _hasNextState;
    private TKey _nextStateKey;
    private object[] _nextStateArgs;

    public Dictionary<TKey, State<T>> _States { get { return _states; } }
    public State<T> _CurrentState { get; private set; }
    public TKey _CurrentKey { get; private set; }

    public void AddState(TKey key, State<T> state)
    {
        _states[key] = state;
    }

    public void RemoveState(TKey key)
    {
        _states.Remove(key);
    }

    public State<T> GetState(TKey key)
    {
        State<T> state;
        _states.TryGetValue(key, out state);
        return state;
    }

    public bool IsExistKey(TKey key)
    {
        return _states.ContainsKey(key);
    }

    public List<TKey> GetStateKeys()
    {
        return new List<TKey>(_states.Keys);
    }

    public void SetGlobalState(State<T> state)
    {
        _globalState = state;
    }

    /// <summary>
    /// Queues a change for the next Update; a key with no registered state clears the queue when
    /// it is made.
    /// </summary>
    public void SetNextState(TKey key, params object[] args)
    {
        _hasNextState = true;
        _nextStateKey = key;
        _nextStateArgs = args;
    }

    /// <summary>
    /// Leaves the current state and enters the one under key, even when it is the current one.
    /// Returns false when key has no state or the current state refuses to change.
    /// </summary>
    public bool ChangeState(TKey key, params object[] args)
    {
        State<T> nextState = GetState(key);
        if (nextState == null)
        {
            return false;
        }
        if (_CurrentState != null && !_CurrentState.IsAbleChange())
        {
            SetNextState(key, args);
            return false;
        }
        _hasNextState = false;
        _nextStateArgs = null;
        if (args != null && args.Length > 0)
        {
            nextState.SetActionValue(args);
        }
        if (_CurrentState != null)
        {
            _CurrentState.Leave();
        }
        _CurrentKey = key;
        _CurrentState = nextState;
        _CurrentState.Enter();
        return true;
    }

    public void Update()
    {
        if (_globalState != null)
        {
            _globalState.Update();
        }
        if (_hasNextState && (_CurrentState == null || _CurrentState.IsAbleChange()))
        {
            _hasNextState = false;
            object[] args = _nextStateArgs;
            _nextStateArgs = null;
            ChangeState(_nextStateKey, args);
        }
        if (_CurrentState != null)
        {
            _CurrentState.Update();
        }
    }

    public void LateUpdate()
    {
        if (_globalState != null)
        {
            _globalState.LateUpdate();
        }
        if (_CurrentState != null)
        {
            _CurrentState.LateUpdate();
        }
    }

    /// <summary>
    /// Offers the event to the current state first, then to the global state.
    /// </summary>
    public bool OnMessage(T sender, BaseEvent evt)
    {
        if (_CurrentState != null && _CurrentState.OnMessage(sender, evt))
        {
            return true;
        }
        if (_globalState != null && _globalState.OnMessage(sender, evt))
        {
            return true;
        }
        return false;
    }
}
