/*
 * Puppet knight knockback state for peer-to-peer play that overrides only _totalPlayTime from its
 * base.
 */
using UnityEngine;

public class P2PPuppetKnightKnockBackState : P2PPuppetPlayerKnockBackState
{
    public P2PPuppetKnightKnockBackState(P2PPuppetStateHandler handler) : base(handler)
	{
        _totalPlayTime = 0.977022f;
	}
	

}
