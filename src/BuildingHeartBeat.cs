/*
 * Pulses the brightness of a building's materials. Start collects the materials of all descendant
 * renderers, skipping objects whose names contain "ground", and sets them to the centre grey.
 * After OnHeartBeat, Update moves a grey value between the min and max bounds at the signal's rate
 * and writes it to every material. OffHeartBeat only requests a stop; the stop takes effect when
 * the value next comes near the centre, where Clear restores the centre colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingHeartBeat : MonoBehaviour
{
    /// <summary>
    /// OnHeartBeat plays this clip on the first object in the hierarchy whose Animation has it.
    /// </summary>
    public static readonly string _heartbeatAnimName = "building_active_ani";
    public static readonly int _heartbeatAnimKey = 4005;

    protected bool _heartBeat = false;
    protected bool _maybeStop = false;
    protected List<Material> _materialList;
    protected float _heartBeatColorMin = 0.4f;
    protected float _heartBeatColorMax = 0.87f;
    protected float _heartBeatColorCenter = 0.75f;
    /// <summary>
    /// Rate in grey units per second, with the sign giving the direction. Clear forces it negative,
    /// so each pulse starts by darkening.
    /// </summary>
    protected float _heartBeatSignal = -0.6f;
    protected float _heartBeatColor = 0.75f;

    protected void Start()
    {
        _materialList = new List<Material>();
        // The recursion starts at this transform's children, so the root object's own renderer is
        // not collected.
        SetChildList(transform);
        Clear();
    }

    public void SetColor(float min, float max, float center)
    {
        _heartBeatColorMin = min;
        _heartBeatColorMax = max;
        _heartBeatColorCenter = center;
        // Clear also stops a running pulse, so after a colour change OnHeartBeat is needed again.
        Clear();
    }

    protected virtual void SetChildList(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject childobj = parent.GetChild(i).gameObject;

            if (childobj.renderer != null && childobj.renderer.material != null && !childobj.name.Contains("ground"))
            {
                int childCount = childobj.renderer.materials.Length;
                for (int j = 0; j < childCount; j++)
                {
                    _materialList.Add(childobj.renderer.materials[j]);
                }
            }
            SetChildList(childobj.transform);
        }
    }

    protected virtual void Update()
    {
        if (true == _heartBeat)
        {
            // An overshoot is clamped back and the direction flips; e.g. with min 0.4, a value of
            // 0.39 becomes 0.4 and a signal of -0.6 becomes +0.6.
            if (_heartBeatColor < _heartBeatColorMin)
            {
                _heartBeatSignal *= -1f;
                _heartBeatColor = _heartBeatColorMin;
            }
            else if (_heartBeatColor > _heartBeatColorMax)
            {
                _heartBeatSignal *= -1f;
                _heartBeatColor = _heartBeatColorMax;
            }

            _heartBeatColor += (_heartBeatSignal * Time.deltaTime);

            // A pending stop waits until the value is within 0.01 of the centre, so the pulse ends
            // close to the centre brightness rather than at once.
            if (Mathf.Abs(_heartBeatColorCenter - _heartBeatColor) < 0.01f && true == _maybeStop)
            {
                Clear();
            }
            else
            {
                for (int i = 0; i < _materialList.Count; i++)
                {
                    _materialList[i].SetColor("_Color", new Color(_heartBeatColor, _heartBeatColor, _heartBeatColor, 1f));
                }
            }
        }
    }

    public void OnHeartBeat()
    {
        _heartBeat = true;
        // Cancels any pending stop, so a pulse that was winding down carries on.
        _maybeStop = false;

        Animation ani = GetAnimation(transform);
        if (null != ani)
        {
            ani.Play(_heartbeatAnimName);
        }
    }

    public void OffHeartBeat()
    {
        _maybeStop = true;
    }

    /// <summary>
    /// Depth-first search: returns this object's Animation if it holds the heartbeat clip,
    /// otherwise the first match among the children in order, or null.
    /// </summary>
    private Animation GetAnimation(Transform tf)
    {
        if (null != tf.gameObject.animation && null != tf.gameObject.animation.GetClip(_heartbeatAnimName))
        {
            return tf.gameObject.animation;
        }
        else
        {
            for (int i = 0; i < tf.childCount; i++)
            {
                Animation ani = GetAnimation(tf.GetChild(i));

                if (null != ani)
                {
                    return ani;
                }
            }
        }
        return null;
    }

    protected virtual void Clear()
    {
        _heartBeat = false;
        _maybeStop = false;

        if (null != _materialList)
        {
            for (int i = 0; i < _materialList.Count; i++)
            {
                _materialList[i].SetColor("_Color", new Color(_heartBeatColorCenter, _heartBeatColorCenter, _heartBeatColorCenter, 1f));
            }
        }

        _heartBeatColor = _heartBeatColorCenter;
        // Keeps the speed but forces the sign negative, e.g. +0.6 becomes -0.6.
        _heartBeatSignal = Mathf.Abs(_heartBeatSignal) * -1f;
    }
}
