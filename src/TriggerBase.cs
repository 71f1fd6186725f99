using System;

/// <summary>
/// Base of the quest and tutorial triggers (in the village, in a mode, a dungeon entered or
/// cleared ...): MatchTrigger checks the trigger's condition and runs the trigger action through
/// CallBack when it holds.
/// </summary>
[Serializable]
public abstract class TriggerBase
{
	/// <summary>
	/// What the trigger sets off; set by whoever listens to it.
	/// </summary>
	[NonSerialized]
	public Action _TriggerAction;

	public abstract bool MatchTrigger();

	protected void CallBack()
	{
		if (_TriggerAction != null)
		{
			_TriggerAction();
		}
	}
}
