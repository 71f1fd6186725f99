/*
 * Loads the staging data for a quest's help NPC from the quest table: two popup dialogues, two
 * bubble ment codes, a position and a Y rotation. Init reads these only when help_npc_code is
 * positive. Otherwise the other properties keep their defaults and _PopupDialogues stays null.
 * StartStageProduce queues the popup dialogues with the dialogue controller, so Init has to run
 * first.
 */
using System;

using Constants;

using UnityEngine;

public class QuestStageProduce
{
	public int _HelpNpcCode
	{
		get; protected set;
	}

	public QuestDialogue[] _PopupDialogues
	{
		get; protected set;
	}

	public int[] _BubbleMentCodes
	{
		get; protected set;
	}

	public Vector3 _Transform
	{
		get; protected set;
	}

	public float _RotationY
	{
		get; protected set;
	}


	public void Init(int questCode)
	{
		_HelpNpcCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, QuestColum.help_npc_code);

		if (_HelpNpcCode > 0)
		{
			string value = Constants.GenericTable<QuestColum>.GetTable<string>(questCode, QuestColum.help_npc_popup_ment);
			// The popup string is read at indexes 1, 2, 4 and 5, so it needs at least six
			// ':'-separated tokens, and tokens 0 and 3 are never read. For example,
			// "left:101:2001:right:102:2002" yields npc 101 with ment 2001 and npc 102 with ment
			// 2002.
			string[] spliteStrings = value.Split(':');

			_PopupDialogues = new QuestDialogue[2];
			_PopupDialogues[0] = new QuestDialogue();
			_PopupDialogues[1] = new QuestDialogue();

			// Here _QuestSeq receives the quest code itself.
			_PopupDialogues[0]._QuestSeq = questCode;
			_PopupDialogues[0]._NpcCode = Convert.ToInt32(spliteStrings[1]);
			_PopupDialogues[0]._MentCode = Convert.ToInt32(spliteStrings[2]);

			_PopupDialogues[1]._QuestSeq = questCode;
			_PopupDialogues[1]._NpcCode = Convert.ToInt32(spliteStrings[4]);
			_PopupDialogues[1]._MentCode = Convert.ToInt32(spliteStrings[5]);

			value = Constants.GenericTable<QuestColum>.GetTable<string>(questCode, QuestColum.help_npc_bubble_ment);
			// Only the first two tokens of the bubble string are converted, and any further tokens
			// are ignored.
			spliteStrings = value.Split(':');
			_BubbleMentCodes = new int[2] { Convert.ToInt32(spliteStrings[0]), Convert.ToInt32(spliteStrings[1]) };

			float x = Constants.GenericTable<QuestColum>.GetTable<float>(questCode, QuestColum.transform_x);
			float y = Constants.GenericTable<QuestColum>.GetTable<float>(questCode, QuestColum.transform_y);
			float z = Constants.GenericTable<QuestColum>.GetTable<float>(questCode, QuestColum.transform_z);
			float rotationY = Constants.GenericTable<QuestColum>.GetTable<float>(questCode, QuestColum.rotation_y);

			_Transform = new Vector3(x, y, z);
			_RotationY = rotationY;
		}
	}


	public void StartStageProduce()
	{
		// When Init found no help NPC, this passes null.
		SingletonBase<QuestDialogueController>.Instance.AddDialogue(_PopupDialogues);
	}


	public void StageProduceBubbleMent()
	{

	}
}
