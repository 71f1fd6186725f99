/*
 * Trigger that matches when the object picked by the interaction selecter is in the Npc force
 * group, has the configured objectCode and currently offers the configured interaction type. It
 * then runs the callback and returns true. No selection, another force group, another code or an
 * unavailable interaction each return false without the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TriggerNpcInteraction : TriggerBase
{
	[SerializeField]
	public int objectCode;

	[SerializeField]
	public Constants.InterectionType _interectionType;

	public override bool MatchTrigger()
	{
		ObjectBase currectSelectedObj = SingletonGameObjectBase<InterectionObjectSelecter>.Instance.CurrectSelectedObj;
		if (currectSelectedObj == null)
		{
			return false;
		}
		if (currectSelectedObj._ForceGroup.Equals(Constants.ForceGroupType.Npc) && currectSelectedObj._ObjectCode.Equals(objectCode))
		{
			List<Constants.InterectionType> possibleInterectionTypes = currectSelectedObj._ObjectInterectionController.GetPossibleInterectionTypes();
			if (possibleInterectionTypes.Contains(_interectionType))
			{
				CallBack();
				return true;
			}
		}
		return false;
	}
}
