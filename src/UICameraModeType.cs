/*
 * UI camera modes: None is 0 and FollowObject is 1.
 */
using UnityEngine;
using MEC;

public enum UICameraModeType
{
    None,
    FollowObject,
}
