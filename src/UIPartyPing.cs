/*
 * Shows a ping readout in the lower-left corner. Create calls Setup to anchor the container there,
 * and SetPing rewrites the label with the given value after a fixed prefix.
 */
using UnityEngine;

public class UIPartyPing : UIContainerBase
{
	protected Transform _lowerLeftContainer;

	protected SpriteText _txtPing;

	public static string GetDefaultName()
	{
		return "UIPartyPing";
	}

	public static UIPartyPing Create()
	{
		UIPartyPing uIPartyPing = UIContainerBase.Create<UIPartyPing>(UIPartyPing.GetDefaultName(), 351152, false, null);
		uIPartyPing.Setup();
		return uIPartyPing;
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();
		this._lowerLeftContainer = UIContainerRoot.FindChildComponent<Transform>(base.transform, "_lowerLeftContainer");
		// The label is searched for under _lowerLeftContainer, so that container must be found
		// first.
		this._txtPing = UIContainerRoot.FindChildComponent<SpriteText>(this._lowerLeftContainer, "_txtPing");
	}

	public void Setup()
	{
		UIContainerBase.SetAnchorPosition(this._lowerLeftContainer, UIConstants.Anchor.Lower_Left);
	}

	public void SetPing(string ping)
	{
		this._txtPing.Text = "pingMs : " + ping;
	}
}
