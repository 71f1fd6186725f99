using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the objects whose interaction zone the hero stands in (ObjectInterectionController adds
/// and removes them) and selects the one nearest to the hero: the selected object's interaction is
/// turned on and the interaction button shows it; the one it replaces is turned off.
/// </summary>
public class InterectionObjectSelecter : SingletonGameObjectBase<InterectionObjectSelecter>
{
    private List<ObjectBase> _objects = new List<ObjectBase>();

    /// <summary>
    /// The object the interaction button acts on; null when the hero is in no zone.
    /// </summary>
    public ObjectBase CurrectSelectedObj { get; private set; }

    public void AddObject(ObjectBase obj)
    {
        if (obj == null || _objects.Contains(obj))
        {
            return;
        }
        _objects.Add(obj);
        UpdateSelecter();
    }

    public void RemoveObject(ObjectBase obj)
    {
        _objects.Remove(obj);
        UpdateSelecter();
    }

    /// <summary>
    /// Forgets every object without turning their interaction off: used when a scene's objects
    /// are being replaced.
    /// </summary>
    public void Clear()
    {
        _objects.Clear();
        CurrectSelectedObj = null;
    }

    private void Update()
    {
        UpdateSelecter();
    }

    /// <summary>
    /// Selects again from the objects that still live and can be interacted with, and shows the
    /// selection on the interaction button when it is there.
    /// </summary>
    public void UpdateSelecter()
    {
        _objects.RemoveAll(obj => obj == null);

        ObjectBase selected = null;
        float nearest = float.MaxValue;
        Vector3 heroPosition = GetHeroPosition();
        for (int i = 0; i < _objects.Count; i++)
        {
            ObjectInterectionController controller = _objects[i]._ObjectInterectionController;
            if (controller == null || controller.GetPossibleInterectionType() == Constants.InterectionType.None)
            {
                continue;
            }
            float distance = (_objects[i].transform.position - heroPosition).sqrMagnitude;
            if (distance < nearest)
            {
                nearest = distance;
                selected = _objects[i];
            }
        }

        if (selected != CurrectSelectedObj)
        {
            if (CurrectSelectedObj != null && CurrectSelectedObj._ObjectInterectionController != null)
            {
                CurrectSelectedObj._ObjectInterectionController.Interection_Off();
            }
            CurrectSelectedObj = selected;
            if (selected != null)
            {
                selected._ObjectInterectionController.Interection_On();
            }
            RefreshButton(true);
        }
        else
        {
            RefreshButton(false);
        }
    }

    private static Vector3 GetHeroPosition()
    {
        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        if (hero != null && hero._ActorRoot != null)
        {
            return hero._ActorRoot.transform.position;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Shows the button for the selection, or hides it when nothing is selected. A button already
    /// showing the same selection is left alone.
    /// </summary>
    private void RefreshButton(bool isChanged)
    {
        UIControlManager uiControlManager = SingletonGameObjectBase<UIControlManager>.Instance;
        if (!uiControlManager.IsExistUIContainer(UIInterectionObject.GetDefaultName()))
        {
            return;
        }
        UIInterectionObject button = uiControlManager.GetUIContainerBase(UIInterectionObject.GetDefaultName()) as UIInterectionObject;
        if (button == null)
        {
            return;
        }

        if (CurrectSelectedObj == null)
        {
            if (button.gameObject.activeSelf)
            {
                button.DisableActionButton();
            }
        }
        else if (isChanged || !button.gameObject.activeSelf)
        {
            button.EnableActionButton(CurrectSelectedObj);
        }
    }
}
