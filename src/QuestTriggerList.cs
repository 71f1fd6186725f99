/*
 * Holds the QuestTrigger components of one quest step and passes each lifecycle call, message and
 * per-frame update to all of them in list order. Adding and removing are coroutines that wait for
 * the end of the frame before changing the list. HandleUpdate removes and destroys triggers that
 * report completion right after updating them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 완료 조건 달성 트리거 집합 클래스 
/// </summary>

[System.Serializable]
public class QuestTriggerList
{
    /// <summary>
    /// Filled by Unity serialization; no constructor creates it, so it must be populated before
    /// Init or any loop here runs.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    protected List<QuestTrigger> _questTriggerList;

    [SerializeField]
    protected QuestStepBase      _step;

    public QuestTriggerList(QuestStepBase step)
    {
        _step = step;
    }

    /// <summary>
    /// Rebinds the step, which may differ from the serialized one, and re-initialises every
    /// trigger.
    /// </summary>
    public void Init(QuestStepBase step)
    {
        _step = step;

        for (int i = 0; i < _questTriggerList.Count; i++)
        {
            _questTriggerList[i].Init();
        }
    }
	
    public void StartTriggers()
    {
        for (int i = 0; i < _questTriggerList.Count; i++)
        {
            _questTriggerList[i].StartTrigger(_step);
        }
    }

    public void StopTriggers()
    {
        for (int i = 0; i < _questTriggerList.Count; i++)
        {
            _questTriggerList[i].StopTrigger();
        }
    }
    
    /// <summary>
    /// Does nothing until a MonoBehaviour starts it as a coroutine. After the end-of-frame wait, it
    /// parents the trigger under the step and adds it, then calls Init before StartTrigger.
    /// </summary>
    public IEnumerator AddTrigger(QuestTrigger questTrigger)
    {
        yield return new WaitForEndOfFrame();

        questTrigger.transform.parent = _step.transform;
        _questTriggerList.Add(questTrigger);
        questTrigger.Init();
        questTrigger.StartTrigger(_step);
    }

    public IEnumerator RemoveTrigger(QuestTrigger questTrigger)
    {
        yield return new WaitForEndOfFrame();

        _questTriggerList.Remove(questTrigger);

        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(questTrigger.gameObject, 0f);
    }

    public IEnumerator RemoveTriggerAll()
    {
        yield return new WaitForEndOfFrame();

        // Destroys the triggers in reverse order, then clears the list in one step.
        for (int i = _questTriggerList.Count - 1; i >= 0; i--)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_questTriggerList[i].gameObject, 0f);
        }

        _questTriggerList.Clear();
    }
    
    public void OnMessage(object sender, BaseEvent evt)
    {
        for (int i = 0; i < _questTriggerList.Count; i++)
        {
            _questTriggerList[i].OnMessage(sender, evt);
        }
    }

    public void HandleUpdate()
    {
        // Completed triggers are collected first and removed after the loop, so removal never
        // shifts indices during the iteration.
        List<QuestTrigger> deleteList = null;
        for (int i = 0; i < _questTriggerList.Count; i++)
        {
            _questTriggerList[i].HandleUpdate();
            if (_questTriggerList[i]._IsComplete)
            {
                if (deleteList == null)
                {
                    deleteList = new List<QuestTrigger>();
                }
                deleteList.Add(_questTriggerList[i]);
            }
        }

        if (deleteList != null)
        {
            for (int i = 0; i < deleteList.Count; i++)
            {
                // Removed directly here, since this class cannot start the RemoveTrigger coroutine.
                _questTriggerList.Remove(deleteList[i]);
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(deleteList[i].gameObject, 0f);
            }
        }
    }
}
