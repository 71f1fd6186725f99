/*
 * Trigger that fires when a UI container exists whose name is the enum name string of the
 * configured title UI.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerUiOpen : TriggerBase
{
	[SerializeField]
	public UIConstants.TitleUI uiName;

	public override bool MatchTrigger()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName.ToString()))
		{
			CallBack();
			return true;
		}
		return false;
	}
}
