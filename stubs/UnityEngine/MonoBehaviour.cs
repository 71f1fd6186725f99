// Stands in for the Unity engine's MonoBehaviour: the scripted component whose Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable and OnDestroy the frame loop calls, and its coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Starts coroutines and Invoke timers through EngineLoop, and stops them by matching their
    /// root enumerator, method name or invoke name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = EngineLoop.InvokeForRoutine(this, methodName, value);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.StopCoroutines(this, c => c._root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopCoroutines(this, c => c._methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            // Invoke timers are coroutines in this stub, so this also cancels them; Unity's
            // StopAllCoroutines leaves Invoke calls running.
            EngineLoop.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(InvokeLater(methodName, time, repeatRate));
        }

        public void CancelInvoke()
        {
            EngineLoop.StopCoroutines(this, c => c._invokeName != null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.StopCoroutines(this, c => c._invokeName == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineLoop.HasCoroutine(this, c => c._invokeName == methodName);
        }

        private IEnumerator InvokeLater(string methodName, float time, float repeatRate)
        {
            EngineLoop.MarkInvoke(this, methodName);
            yield return new WaitForSeconds(time);
            EngineLoop.Invoke(this, methodName, null);
            while (repeatRate >= 0f)
            {
                yield return new WaitForSeconds(repeatRate);
                EngineLoop.Invoke(this, methodName, null);
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
