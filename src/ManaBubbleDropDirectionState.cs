/*
 * Animates a dropped mana bubble flying to the player and then loots it through ItemDropManager.
 * Enter plays the pickup clip once and uses its length as the flight time, or 2 seconds when there
 * is no animation. Update moves the bubble from its start position toward the player's current
 * position each frame. It loots when the time is up or the bubble is horizontally close.
 */
using UnityEngine;

public class ManaBubbleDropDirectionState : ManaBubbleDropStateBase
{
    private const string _clip = "manarecovery_get";

    private float _totalTime;
    private float _totalTimeRatio;
    private float _elapsedTime;
    private Vector3 _start = Vector3.zero;

    public ManaBubbleDropDirectionState(DropItemBase item)
        : base(item)
    {
    }

    public override void Enter()
    {
        base.Enter();

        if (_ani != null)
        {
            AnimationClip clip = _ani.GetClip(_clip);
            clip.wrapMode = WrapMode.Once;
            _totalTime = clip.length;
            _ani.Play(_clip);
        }
        else
            _totalTime = 2f;

        // Stored as a reciprocal so Update can multiply instead of divide.
        _totalTimeRatio = 1f / _totalTime;
        _start = _item.transform.position;
    }

    public override void Update()
    {
        base.Update();

        _elapsedTime += Time.deltaTime;
        // The clamp keeps the easing input from dropping below 0.
        if (_totalTime < _elapsedTime) _elapsedTime = _totalTime;

        // Recomputed every frame so the bubble follows a moving player, aiming slightly above the
        // player's position.
        Vector3 delta = _item._Player.transform.position + new Vector3(0, 0.005f, 0) - _start;
        _item.transform.position = _start + delta * (1f - GameUtil.EaseOutQuart(0, 1, 1f - _elapsedTime * _totalTimeRatio));

        // Only horizontal distance is measured; height is ignored.
        float distance = Vector3.Distance(new Vector3(_item._Player.transform.position.x, 0, _item._Player.transform.position.z), new Vector3(_item.transform.position.x, 0, _item.transform.position.z));

        if (_elapsedTime >= _totalTime || distance < 0.005f)
            SingletonGameObjectBase<ItemDropManager>.Instance.Rooting(_item, _start, true);
    }
}
