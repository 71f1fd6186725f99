/*
 * Runs every QualificationBase on the same game object as one group and fires a callback when the
 * group is satisfied. Init gathers and starts the conditions. A coroutine then polls their
 * _IsComplete flags each frame while FieldPlayManager reports play; with _isAllClear it waits for
 * all of them, otherwise for any one. Completion invokes the callback once, then destroys the
 * conditions and the controller itself, so a controller runs only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;


public class QualificationController : MonoBehaviour
{
    private List<QualificationBase> _qualificationList = new List<QualificationBase>();
    public float _completeWaitTime = 0.0f;
    public bool _isAllClear = true;    
    
    public bool _IsComplete { get; protected set; }

    protected System.Action CompleteAfterEvent;

    public void Init(System.Action completeAfterEvent)
    {
        CompleteAfterEvent = completeAfterEvent;

        // Only components on this game object are collected, not those on its children.
        QualificationBase[] qualificationList = gameObject.GetComponents<QualificationBase>();
        for (int i = 0; i < qualificationList.Length; i++)
        {
            _qualificationList.Add(qualificationList[i]);
        }

        for (int i = _qualificationList.Count - 1; i >= 0; i--)
        {
            if (_qualificationList[i] != null)
            {
                _qualificationList[i].Init();
            }
        }
        
        StartCoroutine(CheckQualification());
    }

    protected IEnumerator CheckQualification()
    {
        // The first count waits one frame, so each condition has already had the
        // CheckQualification call that its own coroutine makes on start.
        yield return new WaitForEndOfFrame();

        while (_IsComplete == false)
        {
            // Progress is not counted while play is not running, though the conditions keep
            // updating their own flags.
            if (SingletonGameObjectBase<FieldPlayManager>.Instance.IsPlaying())
            {
                int completeCount = 0;

                // Walking backwards lets destroyed conditions, which compare equal to null in
                // Unity, be removed without skipping entries.
                for (int i = _qualificationList.Count - 1; i >= 0; i--)
                {
                    if (_qualificationList[i] != null)
                    {
                        completeCount = _qualificationList[i]._IsComplete ? completeCount + 1 : completeCount;
                    }
                    else
                    {
                        _qualificationList.RemoveAt(i);
                    }
                }

                if (_isAllClear)
                {
                    // If every condition has been destroyed, the list is empty and 0 equals 0, so
                    // all-clear mode completes. Any-one mode never completes in that case.
                    if (completeCount == _qualificationList.Count)
                    {
                        Complete();
                    }
                }
                else
                {
                    if (completeCount > 0)
                    {
                        Complete();
                    }
                }
            }


            yield return new WaitForEndOfFrame();
        }
    }

    protected void Complete()
    {
        // Setting the flag ends the polling loop. The callback runs before the components are
        // destroyed.
        _IsComplete = true;
        if (CompleteAfterEvent != null)
        {
            CompleteAfterEvent();
        }
        QualificationDestroy();
    }

    public string GetQualificationInfos()
    {
        StringBuilder infoBuilder = new StringBuilder();
        foreach (var qualification in _qualificationList)
        {
            if (qualification != null)
            {
                infoBuilder.Append(qualification.GetQualificationInfo());
                // Each non-null condition's line ends with a newline, including the last. A
                // condition returning an empty string still adds a blank line.
                infoBuilder.Append("\n");
            }
        }

        return infoBuilder.ToString();
    }

    public void QualificationDestroy()
    {
        for (int i = _qualificationList.Count - 1; i >= 0; i--)
        {
            if (_qualificationList[i] != null)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_qualificationList[i], 0.0f);
            }
        }
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this, 0.0f);
    }
}
