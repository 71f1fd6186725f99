/// <summary>
/// Action kinds starting with Action_None at 0; Action_Count is 9, one past the last action.
/// </summary>
public enum DoAction
{
	Action_None,
	Action_ExistItem,
	Action_GiveQuest,
	Action_RewardQuest,
	Action_ShowDialogue,
	Action_ShowQuestDialogue,
	Action_ShowUI,
	Action_ExistSkill,
	Action_DelSkill,
	Action_Count
}
