/*
 * Runs one coroutine on its own throwaway GameObject and destroys that object once the coroutine
 * ends or Stop is called. Start_Coroutine creates the object, and RunAndMark nests the given
 * enumerator so that _finished is set only after it completes. Update then hands the object to
 * ResourceManager for destruction.
 */
using UnityEngine;
using System.Collections;

public class CoroutineHandler : MonoBehaviour
{
    public IEnumerator _enumerator
    {
        get;
        private set;
    }

    private bool _finished;

    void Coroutine(IEnumerator coroutine)
    {
        _enumerator = coroutine;
        StartCoroutine(RunAndMark(coroutine));
    }

    private IEnumerator RunAndMark(IEnumerator coroutine)
    {
        yield return StartCoroutine(coroutine);
        _finished = true;
    }


    void Update()
    {
        /// 끝나면
        if (_enumerator != null && _finished)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(gameObject); // 즉시 게임 오브젝트 제거
        }
    }

    public void Stop()
    {
        StopCoroutine(_enumerator.ToString());
        // Destroying the GameObject also ends any coroutine still running on this component.
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(gameObject);
    }

    public static CoroutineHandler Start_Coroutine(IEnumerator coroutine)
    {
        /// 게임 오브젝트 생성 후 
        GameObject coObject = new GameObject("CoroutineHandler"); 
        CoroutineHandler handler = coObject.AddComponent<CoroutineHandler>();
        if (handler)
        {
            handler.Coroutine(coroutine);
        }
        return handler;
    }
}
