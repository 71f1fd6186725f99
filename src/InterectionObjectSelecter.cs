using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The objects the hero stands close enough to deal with (their interaction zones took the hero
/// in), and the one selected among them: the nearest. The selected object's interaction is on and
/// the interaction button shows it.
/// </summary>
public class InterectionObjectSelecter : SingletonGameObjectBase<InterectionObjectSelecter>
{
    private List<ObjectBase> _objects = new List<ObjectBase>();

    public ObjectBase CurrectSelectedObj { get; private set; }

    public void AddObject(ObjectBase obj)
    {
        if (obj != null && !_objects.Contains(obj))
        {
            _objects.Add(obj);
        }
        UpdateSelecter();
    }

    public void RemoveObject(ObjectBase obj)
    {
        _objects.Remove(obj);
        UpdateSelecter();
    }

    /// <summary>
    /// Selects the nearest object to the hero again, turning the interaction of the one left off
    /// and of the new one on.
    /// </summary>
    public void UpdateSelecter()
    {
        _objects.RemoveAll((ObjectBase obj) => obj == null);

        ObjectBase nearest = null;
        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        if (hero != null && hero._ActorRoot != null)
        {
            Vector3 heroPosition = hero._ActorRoot.transform.position;
            float nearestDistance = float.MaxValue;
            for (int i = 0; i < _objects.Count; i++)
            {
                float distance = (_objects[i].transform.position - heroPosition).sqrMagnitude;
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = _objects[i];
                }
            }
        }

        if (nearest != CurrectSelectedObj)
        {
            if (CurrectSelectedObj != null && CurrectSelectedObj._ObjectInterectionController != null)
            {
                CurrectSelectedObj._ObjectInterectionController.Interection_Off();
            }
            CurrectSelectedObj = nearest;
            if (CurrectSelectedObj != null && CurrectSelectedObj._ObjectInterectionController != null)
            {
                CurrectSelectedObj._ObjectInterectionController.Interection_On();
            }
        }

        UIInterectionObject ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIInterectionObject.GetDefaultName()) as UIInterectionObject;
        if (ui != null)
        {
            if (CurrectSelectedObj != null)
            {
                ui.EnableActionButton(CurrectSelectedObj);
            }
            else
            {
                ui.DisableActionButton();
            }
        }
    }

    /// <summary>
    /// Forgets every object (a new scene).
    /// </summary>
    public void Clear()
    {
        _objects.Clear();
        CurrectSelectedObj = null;
    }
}
