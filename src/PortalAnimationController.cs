/*
 * Animation controller with nothing added to AnimationControllerBase.
 */
using UnityEngine;

public class PortalAnimationController : AnimationControllerBase
{
}
