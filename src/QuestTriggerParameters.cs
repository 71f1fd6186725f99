/*
 * Defines parameter holders for quest triggers that are stored through the inspector. A base
 * component has virtual methods that do nothing, a serializable list ties parameter components to
 * their parent trigger, and a subclass keeps UnityEngine.Object values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 완료 조건 파라미터(UnityObject) - 오브젝트 안의 QuestTrigger 스크립트에 넣어준다
/// </summary>

[ExecuteInEditMode]
public class QuestTriggerParameters : MonoBehaviour
{
    public virtual void Clear() { }

    /// <summary>
    /// Replaces any stored values with the single given object, calling Clear before adding.
    /// </summary>
    public void SetParameter(object obj)
    {
        Clear();
        AddTriggerTargetObject(obj);
    }

    public virtual void AddTriggerTargetObject(object obj) { }
    public virtual object[] GetParameters() { return null; }
    public virtual object GetFirstParameter() { return null; }	
}

/// <summary>
/// 트리거 파라미터 리스트
/// </summary>
[System.Serializable]
public class QuestTriggerParametersList
{
    [HideInInspector]
    [SerializeField]
    protected QuestTrigger _parentTrigger;

    [HideInInspector]
    [SerializeField]
    protected QuestTriggerParameters[] _questTriggerTargetList;

    public QuestTriggerParametersList(QuestTrigger parentTrigger)
    {
        _parentTrigger = parentTrigger;
    }

    public QuestTrigger _ParentTrigger
    {
        get { return _parentTrigger; }
    }
}

/// <summary>
/// C#의 파라미터가 Object인 컴포넌트
/// </summary>
public class QuestTriggerObjectParameters : QuestTriggerParameters
{
    [SerializeField]
    [HideInInspector]
    protected List<Object> _parameterList = new List<Object>();   

    public override void Clear() 
    {
        _parameterList.Clear();
    }

    public override void AddTriggerTargetObject(object obj) 
    {
        // The as-cast gives null for a value that is not a UnityEngine.Object, and that null is
        // still added.
        _parameterList.Add(obj as Object);
    }

    public override object[] GetParameters() 
    { 
        return _parameterList.ToArray();
    }

    /// <summary>
    /// Returns null when the list is empty.
    /// </summary>
    public override object GetFirstParameter()
    {
        if (0 < _parameterList.Count)
        {
            return _parameterList[0];
        }

        return null;
    }
}
