/*
 * Holds one networked puppet snapshot: position, facing direction, object state and the time of
 * that state change.
 */
using UnityEngine;

public class P2PPuppetAct
{
	public Vector3 _position;
	public Vector3 _direction; 
	public Constants.ObjectState _state;
	public float _changeStateTime;
	public P2PPuppetAct() { }
	public P2PPuppetAct(Vector3 pos, Vector3 dir, Constants.ObjectState state) 
	{
		_position = pos;
		_direction = dir;
		_state = state;
	}
}
