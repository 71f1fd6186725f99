/*
 * Gives an object a trigger collider that exists only while at least one registered interaction is
 * possible, and relays player contact and interaction requests back to the owner. Interaction
 * entries are kept per type, and adding, removing or enabling entries or switching collider shape
 * rebuilds the collider through RenewCollider. When a Player-tagged rigidbody enters or leaves the
 * trigger, the owner is added to or removed from the InterectionObjectSelecter singleton.
 * Interection_On, Interection_Off and Interection run optional effect callbacks or the entry's own
 * action, then send an ObjectInterectionEvent to the owner's OnMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// 오브젝트 같은걸 상호작용 할수 있게끔 콜라이더 주는 역할
public class ObjectInterectionController : MonoBehaviour
{
    public ObjectBase _owner { get; protected set; }

    protected ColliderType _colliderType;

    /// <summary>
    /// Holds at most one entry per interaction type; AddInterection replaces an existing entry of
    /// the same type rather than adding a second one.
    /// </summary>
    protected Dictionary<Constants.InterectionType, InterectionInfo> _interectionInfoList = new Dictionary<Constants.InterectionType, InterectionInfo>();

    protected System.Action _EnableInterectionEffectAction;
    protected System.Action _DisableInterectionEffectAction;

    protected Collider _collider;

    /// <summary>
    /// Set by Interection_On and cleared by Interection_Off; nothing else in this class reads it.
    /// </summary>
    public bool _IsInterectionOn;

    /// <summary>
    /// Builds a new GameObject, adds this component and runs Init, so the controller becomes a
    /// child of the owner; with no entries yet, no collider is created.
    /// </summary>
    public static ObjectInterectionController Create(ObjectBase owner, Vector3 localPosition, Vector3 localScale, ColliderType colliderType)
    {
        var gameObject = new GameObject("ObjectInterectionController");
        var objectInterectionController = gameObject.AddComponent<ObjectInterectionController>();

        objectInterectionController.Init(owner, localPosition, localScale, colliderType);

        return objectInterectionController;
    }

    public void Init(ObjectBase owner, Vector3 localPosition, Vector3 localScale, ColliderType colliderType)
    {
        _owner = owner;

        // Parenting first makes the following position and scale relative to the owner's
        // transform.
        transform.parent = owner.transform;
        transform.localPosition = localPosition;
        transform.localScale = localScale;
        transform.localRotation = new Quaternion(0, 0, 0, 0);

        // When colliderType equals the field's current value (its default on a fresh component),
        // ChangeColliderType returns early and no rebuild runs; the collider then appears on the
        // next rebuild, such as from AddInterection.
        ChangeColliderType(colliderType);
    }

    public void AddInterection(InterectionInfo interectionInfo)
    {
        if (!_interectionInfoList.ContainsKey(interectionInfo._InterectionType))
            _interectionInfoList.Add(interectionInfo._InterectionType, interectionInfo);
        else
            _interectionInfoList[interectionInfo._InterectionType] = interectionInfo;

        RenewCollider();
    }

    public void RemoveInterection(Constants.InterectionType interectionType)
    {
        if (_interectionInfoList.ContainsKey(interectionType))
        {
            _interectionInfoList.Remove(interectionType);

            RenewCollider();
        }
    }

    public void ChangeColliderType(ColliderType colliderType)
    {
        if (_colliderType == colliderType)
            return;

        _colliderType = colliderType;

        RenewCollider();
    }

    /// <summary>
    /// Always destroys the old collider first, then creates a fresh one only when at least one
    /// entry is possible; with no entries or only impossible ones the object is left without a
    /// collider and cannot be detected.
    /// </summary>
    protected void RenewCollider()
    {
        // 기존 콜라이더 제거 
        DestroyCollider();

        // 제거만 하면 될 경우
        if (_interectionInfoList.Count == 0)
            return;

        // 현재 상호작용 불가능한 타입만 존재 할 경우
        if (GetPossibleInterectionType() == Constants.InterectionType.None)
            return;

        switch (_colliderType)
        {
            case ColliderType.Capsule:
                _collider = gameObject.AddComponent<CapsuleCollider>();
                break;

            case ColliderType.Box:
                _collider = gameObject.AddComponent<BoxCollider>();
                break;
        }

        // Made a trigger so contacts raise OnTriggerEnter and OnTriggerExit instead of physical
        // collisions.
        _collider.isTrigger = true;
    }

    protected void DestroyCollider()
    {
        if (_collider != null)
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_collider);
    }

    /// <summary>
    /// A collider with no Rigidbody entering this trigger is ignored.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.attachedRigidbody == null)
            return;

        // 콜라이더가 rigidbody 를 가지고 있다면 
        if (col.attachedRigidbody.collider != null)
        {
            // rigidbody의 자기자신 collider가 아니라면 체크 하지 않기 
            if (col != col.attachedRigidbody.collider)
                return;
        }

        if (GetPossibleInterectionType() == Constants.InterectionType.None)
            return;

        // The tag is read from the rigidbody's GameObject, not from the touching collider's, so a
        // Player-tagged body counts even through an untagged collider.
        switch (col.attachedRigidbody.tag)
        {
            case "Player":
                SingletonGameObjectBase<InterectionObjectSelecter>.Instance.AddObject(_owner);
                break;
        }
    }

    /// <summary>
    /// Mirrors OnTriggerEnter with the same filters, but removes the owner from the selecter when
    /// the player body leaves.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (col.attachedRigidbody == null)
            return;

        // 콜라이더가 rigidbody 를 가지고 있다면 
        if (col.attachedRigidbody.collider != null)
        {
            // rigidbody의 자기자신 collider가 아니라면 체크 하지 않기 
            if (col != col.attachedRigidbody.collider)
                return;
        }

        if (GetPossibleInterectionType() == Constants.InterectionType.None)
            return;

        switch (col.attachedRigidbody.tag)
        {
            case "Player":
                SingletonGameObjectBase<InterectionObjectSelecter>.Instance.RemoveObject(_owner);
                break;
        }
    }

    /// <summary>
    /// Either callback may be null; Interection_On and Interection_Off then skip the effect but
    /// still send their event.
    /// </summary>
    public void SetInterection_OnOff_Effect(System.Action enableEffect, System.Action disableEffect)
    {
        _EnableInterectionEffectAction = enableEffect;
        _DisableInterectionEffectAction = disableEffect;
    }

    /// <summary>
    /// The OnStart event carries every currently possible type, not just the top-priority one.
    /// </summary>
    public void Interection_On()
    {
        _IsInterectionOn = true;

        if (_EnableInterectionEffectAction != null)
            _EnableInterectionEffectAction();

        // 이벤트 전달
        ObjectInterectionEvent ev = new ObjectInterectionEvent(Constants.InterectionEventType.OnStart, GetPossibleInterectionTypes());
        _owner.OnMessage(this, ev);
    }

    public void Interection_Off()
    {
        _IsInterectionOn = false;

        if (_DisableInterectionEffectAction != null)
            _DisableInterectionEffectAction();

        // 이벤트 전달
        ObjectInterectionEvent ev = new ObjectInterectionEvent(Constants.InterectionEventType.OffStart, GetPossibleInterectionTypes());
        _owner.OnMessage(this, ev);

    }

    /// <summary>
    /// An unknown type changes nothing, but the collider is still rebuilt.
    /// </summary>
    public void EnableInterection(Constants.InterectionType interectionType, bool isEnable)
    {
        if (_interectionInfoList.ContainsKey(interectionType))
            _interectionInfoList[interectionType].SetEnable(isEnable);

        RenewCollider();
    }

    /// <summary>
    /// Sorts the possible types ascending and returns the first, so the lowest enum value wins; for
    /// example, possible types with values 3 and 1 give the one with value 1. Returns None when
    /// nothing is possible.
    /// </summary>
    public Constants.InterectionType GetPossibleInterectionType()
    {
        List<Constants.InterectionType> types = new List<Constants.InterectionType>();
        types = GetPossibleInterectionTypes();

        if (types.Count > 0)
        {
            types.Sort(); // 우선순위가 높은 순으로 정렬

            return types[0];
        }

        return Constants.InterectionType.None;
    }

    /// <summary>
    /// Builds a new list on every call, in the dictionary's enumeration order, holding each type
    /// whose entry has _IsPassible set.
    /// </summary>
    public List<Constants.InterectionType> GetPossibleInterectionTypes()
    {
        List<Constants.InterectionType> types = new List<Constants.InterectionType>();

        var etr = _interectionInfoList.Values.GetEnumerator();
        while (etr.MoveNext())
        {
            if (etr.Current._IsPassible)
                types.Add(etr.Current._InterectionType);
        }

        return types;
    }

    /// <summary>
    /// Runs the entry only when it exists and is possible, then sends an Action event listing just
    /// this type; otherwise it does nothing and sends no event.
    /// </summary>
    public void Interection(Constants.InterectionType interectionType)
    {
        if (_interectionInfoList.ContainsKey(interectionType))
        {
            if (_interectionInfoList[interectionType]._IsPassible)
            {
                _interectionInfoList[interectionType].Interection();

                // 이벤트 전달
                List<Constants.InterectionType> types = new List<Constants.InterectionType>();
                types.Add(interectionType);

                ObjectInterectionEvent ev = new ObjectInterectionEvent(Constants.InterectionEventType.Action, types);
                _owner.OnMessage(this, ev);
            }
        }
    }
}
