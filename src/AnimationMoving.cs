/*
 * Applies the forward travel an animation writes into _position.z, moving the owner on each
 * ManualUpdate by the change since the last call.
 */
using UnityEngine;

public class AnimationMoving : MonoBehaviour
{
    public Actor _owner;
    public Vector3 _position;

    protected float _prevTotalDelta = 0;
    protected float _aniRatio = 1;

    public void ManualUpdate()
    {
        if( _owner == null )
        {
            return;
        }

        // Only the increment is used: prev 0.2, z 0.5 and ratio 2 give 0.6 units along the owner's
        // forward.
        Vector3 tpos = ( _position.z - _prevTotalDelta ) * _owner.transform.forward * _aniRatio;

        if ( _owner._NavAgentController != null && 
            _owner._NavAgentController.enabled )
        {
            _owner._MoveController.Move(tpos);
        }
        else
        {
            _owner.transform.position += tpos;
        }

        _prevTotalDelta = _position.z;
    }

    public void SetAnyRatio(float ratio)
    {
        _aniRatio = ratio;
    }

    public void AnimationMovingStart()
    {
        // Resetting the baseline makes the first step measure from zero.
        _prevTotalDelta = 0;
        enabled = true;
    }

    public void AnimationMovingEnd()
    {
        _aniRatio = 1;
        _prevTotalDelta = 0;
        enabled = false;
    }

    /// <summary>
    /// 풀링 오브젝트에서 사용시 Reset처리
    /// </summary>
    public void Reset()
    {
        _owner = null;
        AnimationMovingEnd();
    }
}
