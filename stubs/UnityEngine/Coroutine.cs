// Stands in for the Unity engine's coroutine handles and yield instructions
// (Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, AsyncOperation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _root;
        internal readonly string _methodName;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal string _invokeName;
        internal object _wait;
        internal float _resumeAt;
        internal int _stepFrame = -1;
        internal int _stepPhase;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            _owner = owner;
            _root = root;
            _methodName = methodName;
            _stack.Push(root);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool _isDone;
        internal float _progress;
        internal bool _additive;

        public bool isDone
        {
            get { return _isDone; }
        }

        public float progress
        {
            get { return _progress; }
        }

        /// <summary>
        /// Only stored: EngineLoop never reads it, so a load finishes even while this is false,
        /// whereas Unity holds the load near progress 0.9 until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }
    }
}
