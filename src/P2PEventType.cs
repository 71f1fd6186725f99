/*
 * Peer-to-peer event kinds; SmoothMove, at value 0, is the only one.
 */
using Nettention.Proud;
using UnityEngine;

using MsgPack.Serialization;
using MsgPack;

public enum P2PEventType
{
	SmoothMove,
}
