/*
 * Runs one scripted stage sequence, called a direction. The object registers with the stage
 * command controller. It may wait on a QualificationController, then queues a StartDirection
 * command keyed by its _UID. When that command comes back through OnMessage, a coroutine calls
 * Enter, then calls DirectionProccess once per frame until _IsDirectionComplete is set. It then
 * calls Leave and destroys the GameObject.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class DirectionBase : MonoBehaviour, IStageCommander {
    /// <summary>
    /// Step counter for the per-frame state machines in subclasses; it starts at 0 and only
    /// subclasses advance it.
    /// </summary>
    protected int _step;
    [HideInInspector]
    public int _UID;
    public bool _IsStartDirection { get; protected set; }
    public bool _IsDirectionComplete { get; protected set; }

    protected void AddStageCommandController() {
        SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommander(this);
    }

    /// <summary>
    /// If a QualificationController is on the same GameObject, the start request waits for its
    /// callback; otherwise it is queued at once.
    /// </summary>
    protected void InitQualification() {
        QualificationController controller = gameObject.GetComponent<QualificationController>();
        if (controller != null) {
            controller.Init(SendStartDirectionEvent);
        }
        else {
            SendStartDirectionEvent();
        }
    }

    private void SendStartDirectionEvent() {
        // A direction that is already running does not queue a second start.
        if (_IsStartDirection) {
            return;
        }
        SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine(_UID, StageCommandType.StartDirection);
    }

    protected void StartDirection() {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so no
        // coroutine is started on it.
        if (this == null) { return; }

        StartCoroutine(Direction());
    }

    private IEnumerator Direction() {
        // This guard stops a second run if the StartDirection command arrives twice.
        if (_IsStartDirection) {
            yield break;
        }
        _IsStartDirection = true;

        Enter();
        while (_IsDirectionComplete == false) {
            DirectionProccess();
            yield return new WaitForEndOfFrame();
        }
        Leave();
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this.gameObject, 0f);
    }

    protected virtual void Enter() { }
    protected virtual void Leave() { }
    protected virtual void DirectionProccess() {
        Debug.LogError("must ovrride");
    }

    protected void DirectionSendToOtherClient() {
    }

    #region IStageCommander
    public int GetUID() {
        return _UID;
    }
    public virtual bool OnMessage(object sender, BaseEvent evt) {
        switch (evt._commonEventType) {
            case CommonEventType.StageCommand: {
                    StageCommandEvent info = evt as StageCommandEvent;
                    if (info != null) {
                        // Only StageCommand events addressed to this _UID act; every path returns
                        // false.
                        if (info._ToUID == this._UID) {
                            switch (info._StageCommandType) {
                                case StageCommandType.StartDirection:
                                    StartDirection();
                                    break;
                            }
                        }
                    }
                }
                break;
            default:
                break;
        }
        return false;
    }
    #endregion //#region IStageCommander
}
