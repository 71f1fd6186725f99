using UnityEngine;

/// <summary>
/// The archer's animation: body clips normally also move the bow; NoBowPlay plays a clip on the
/// body alone (fishing, where the bow is put away).
/// </summary>
public class ArcherAnimationController : AnimationControllerBase
{
	public bool _IsBowHidden { get; private set; }

	public override float Play(string clipName, float aniSpeed, WrapMode mode, bool forced = false)
	{
		_IsBowHidden = false;
		return base.Play(clipName, aniSpeed, mode, forced);
	}

	public float NoBowPlay(string clipName, float aniSpeed, WrapMode mode, bool forced)
	{
		float playTime = base.Play(clipName, aniSpeed, mode, forced);
		_IsBowHidden = true;
		return playTime;
	}
}
