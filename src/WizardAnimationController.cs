using UnityEngine;

/// <summary>
/// The wizard's animation: besides the body clips, the hair has clips of its own that are
/// loaded when needed (fishing) and registered under their asset names.
/// </summary>
public class WizardAnimationController : AnimationControllerBase
{
	public void LoadHairAnimation(string clipName, int pathKey)
	{
		if (IsHaveClip(clipName))
		{
			return;
		}
		LoadFishingAnimation(clipName, pathKey);
	}
}
