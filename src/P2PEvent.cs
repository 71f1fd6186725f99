/*
 * Tags a BaseEvent as a P2P event, holding its subtype and the caller's argument list by
 * reference, uncopied.
 */
using UnityEngine;
using System.Collections.Generic;

public class P2PEvent : BaseEvent
{
	public P2PEventType					_P2PEventType	{ get; protected set; }
	public List<object>					_Args			{ get; protected set; }

	public P2PEvent( P2PEventType type, List<object> args )
	{
		_commonEventType			= CommonEventType.P2PEvent;
		_P2PEventType				= type;
		_Args						= args;
	}
}
