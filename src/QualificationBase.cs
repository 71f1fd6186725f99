/*
 * Base for one completion condition attached to a game object. After Init, a coroutine calls the
 * subclass's CheckQualification once per frame until the subclass calls Complete.
 * QualificationController reads _IsComplete to decide when its whole set is done, and
 * GetQualificationInfo gives subclasses a place for a progress line.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class QualificationBase : MonoBehaviour
{
    public QualificationBase()
    {
    }

    public bool _IsComplete { get; protected set; }

    protected void AddQualificationController()
    {
        // This runs only in the editor, so placing a condition on an object also gives that object
        // the controller that runs it.
        if (Application.isPlaying == false)
        {
            if (gameObject.GetComponent<QualificationController>() == null)
            {
                gameObject.AddComponent<QualificationController>();
            }
        }
    }

    protected virtual void UpdateChildInEditor()
    {
    }

    public void Init()
    {
        _IsComplete = false;
        StartCoroutine(HandleUpdate());
    }

    IEnumerator HandleUpdate()
    {
        // The flag is checked before each call, so a Complete() during one check ends the loop at
        // the next pass.
        while (_IsComplete == false)
        {
            CheckQualification();
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Subclasses must override this; the base only logs an error on every frame.
    /// </summary>
    protected virtual void CheckQualification()
    {
        Debug.LogError("must override" + gameObject.name);
    }

    public void Complete()
    {
        _IsComplete = true;
    }

    public virtual string GetQualificationInfo()
    {
        return string.Empty;
    }
}
