/*
 * Queues quest dialogue lines first in, first out and shows them one at a time in UIQuestMent.
 * _currentDialogue acts as a busy marker: TryShowNextDialogue pops and shows only while it is
 * null, so ClearCurrentDialogue must run before the next line can appear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



[System.Serializable]
public class QuestDialogue
{
	[HideInInspector]
	public int _QuestSeq;

	public enum BackgroundType
	{
		GrayBlock,
		AlphaBlock,
		None,
	}

	public enum NpcPosition
	{
		Left,
		Right,
	}

	public int _NpcCode;

	public int _MentCode;

	public QuestDialogueType _questDialogueType;

	public NpcPosition _NpcPosition;

	public BackgroundType _BackgroundType;

	public bool _isEmphasisMent;

	public QuestBase.ManagerType _managerType;
};


public class QuestDialogueController : SingletonBase<QuestDialogueController>
{
	protected List<QuestDialogue> _questDialogueList = new List<QuestDialogue>();

	protected QuestDialogue _currentDialogue;					//! 객체 수명 컨트롤 말고는 사용하지 말라..


	/// <summary>
	/// Appends in array order after any lines already queued.
	/// </summary>
	public void AddDialogue(QuestDialogue[] questDialogueList)
	{
		_questDialogueList.AddRange(questDialogueList);
	}

	public QuestDialogue PopNextDialogue()
	{
		if (_questDialogueList.Count <= 0) return null;			// 리스트에서 팝한다.

		var dialogue = _questDialogueList[0];
		_questDialogueList.RemoveAt(0);

		return dialogue;
	}

	public bool TryShowNextDialogue()
	{
		if (_currentDialogue != null) return false;				// 이미 퀘스트 대사가 진행 중일 경우는 창을 오픈하지 않는다. 

		_currentDialogue = PopNextDialogue();

		// On an empty queue the busy marker stays null and any open UIQuestMent container is
		// closed.
		if (_currentDialogue == null)
		{
			if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestMent.GetDefaultName()))
			{
				SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuestMent.GetDefaultName());
			}

			return false;
		}

		UIQuestMent.Show(_currentDialogue);

		return true;
	}

	public void ClearCurrentDialogue()
	{
		_currentDialogue = null;
	}

	public bool IsExistNextDialogue()
	{
		if (_questDialogueList.Count > 0)
		{
			return true;
		}
		return false;
	}


	public void Clear()
	{
		ClearCurrentDialogue();
		_questDialogueList.Clear();
	}


	/// <summary>
	/// Walks backwards so RemoveAt does not shift entries not yet visited.
	/// </summary>
	public void RemoveQuestDialogue(int questSeq)
	{
		for(int i = _questDialogueList.Count - 1 ; i >= 0 ; i--)
		{
			if(_questDialogueList[i]._QuestSeq == questSeq)
			{
				_questDialogueList.RemoveAt(i);
			}
		}
	}
}
