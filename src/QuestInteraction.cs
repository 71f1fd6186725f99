/*
 * Builds the dialogue list for either the give side or the confirm side of a quest. Init picks the
 * npc and script columns that match the interaction type and reads the script string. It splits
 * that string on ':' into groups of a position word ('left' or 'right') followed by an npc code
 * and a ment code. Each group becomes a QuestDialogue. When there are several, only the last keeps
 * the Give or Reward type and the others become Normal.
 */
using System;
using System.Collections.Generic;

using Constants;

public class QuestInteraction
{
	public int _NpcCode
	{
		get; protected set;
	}

	public QuestInteractionType _InteractionType
	{
		get; protected set;
	}

	public QuestDialogue[] _Dialogues
	{
		get; protected set;
	}

	public QuestSortType _SortType { get; set; }

	public void Init(int queSeq, int questCode, QuestInteractionType questType)
	{
		//초기화.
		Constants.QuestColum[] colums = new Constants.QuestColum[2];
		QuestDialogueType questDialogueType = QuestDialogueType.Normal;

		// For any type other than Give or Confirm, both column slots keep the enum's zero value
		// and the dialogue type stays Normal.
		if (questType == QuestInteractionType.Give)
		{
			colums[0] = Constants.QuestColum.give_npc_code;
			colums[1] = Constants.QuestColum.give_script_code;
			questDialogueType = QuestDialogueType.Give;
		}
		else if (questType == QuestInteractionType.Confirm)
		{
			colums[0] = Constants.QuestColum.confirm_npc_code;
			colums[1] = Constants.QuestColum.confirm_script_code;
			questDialogueType = QuestDialogueType.Reward;
		}

		//초기화 값 읽기.
		_NpcCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, colums[0]);
		string scriptValue = Constants.GenericTable<Constants.QuestColum>.GetTable<string>(questCode, colums[1]) as string;

		// Example: "left:101:2001:right:102:2002" gives two dialogues, npc 101 with ment 2001 on
		// the left and npc 102 with ment 2002 on the right.
		string[] spliteStrings = scriptValue.Split(':');
		List<QuestDialogue> dialogues = new List<QuestDialogue>();

		for (int i = 0; i < spliteStrings.Length; i++)
		{
			//값읽기.
			int splitIndex = i;
			QuestDialogue questDialogue = null;

			// Only the exact lowercase words match. The number tokens fall through and are
			// ignored, because the position word before them has already consumed them.
			if (spliteStrings[i].CompareTo("left") == 0)
			{
				questDialogue = new QuestDialogue();
				questDialogue._NpcPosition = QuestDialogue.NpcPosition.Left;
			}

			else if (spliteStrings[i].CompareTo("right") == 0)
			{
				questDialogue = new QuestDialogue();
				questDialogue._NpcPosition = QuestDialogue.NpcPosition.Right;
			}

			if (questDialogue != null)
			{
				questDialogue._QuestSeq = queSeq;
				splitIndex++;
				// If a position word is one of the last two tokens, this index runs past the array
				// end. A token that is not numeric makes the conversion throw.
				questDialogue._NpcCode = Convert.ToInt32(spliteStrings[splitIndex]);
				splitIndex++;
				questDialogue._MentCode = Convert.ToInt32(spliteStrings[splitIndex]);
				questDialogue._questDialogueType = questDialogueType;
				questDialogue._isEmphasisMent = false;
				questDialogue._managerType = QuestBase.ManagerType.QuestEx;
				questDialogue._BackgroundType = QuestDialogue.BackgroundType.GrayBlock;
				dialogues.Add(questDialogue);
			}
		}

		// With a single dialogue nothing changes, because it already carries the interaction's
		// type.
		if (dialogues.Count > 1)
		{
			int index = dialogues.Count - 1;

			for (int i = 0; i < dialogues.Count; i++)
			{
				dialogues[i]._questDialogueType = QuestDialogueType.Normal;
			}

			dialogues[index]._questDialogueType = questDialogueType;
		}

		// With no dialogues, _Dialogues keeps its previous value, which is null on a new object.
		if (dialogues.Count > 0)
		{
			_Dialogues = dialogues.ToArray();
		}
	}
}
