/*
 * HP bar for party members that stays visible at all times and labels the bar with the actor's
 * name.
 */
using UnityEngine;

public class UICtnHpBarParty : UICtnHpBarBase
{
	protected SpriteText _uiSpriteText;

	protected override void SetFixedVisible()
	{
		_isFixedVisible = true;
	}

	public static string GetDefaultName()
	{
		return "UICtnHpBarParty";
	}

	protected override void SetChild()
	{
		// The label is looked up under the progress bar, so the background and bar must be found
		// first.
		_uiPackedSpriteProgressBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "UIPackedSpriteParty");
		_uiProgressBar = UIContainerRoot.FindChildComponent<UIProgressBar>(_uiPackedSpriteProgressBarBg.transform, "UIProgressBarParty");
		_uiSpriteText = UIContainerRoot.FindChildComponent<SpriteText>(_uiProgressBar.transform, "UISpriteTextParty");
	}

	public override void Setup(Actor actor, Vector3 offSet)
	{
		base.Setup(actor, offSet);
		_uiSpriteText.Text = actor.name;
	}

	public static UICtnHpBarParty Create(Actor actor, Vector3 offSet)
	{
		if (null == actor)
		{
			return null;
		}
		// Returns null for a missing actor; the container name is built from the actor's hash code
		// rather than a unique code.
		string strName = GetDefaultName() + actor.GetHashCode();
		UICtnHpBarParty uICtnHpBarParty = UIContainerBase.Create<UICtnHpBarParty>(strName, 351091, false, null);
		uICtnHpBarParty.Setup(actor, offSet);
		return uICtnHpBarParty;
	}
}
