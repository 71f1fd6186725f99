/*
 * Queues quests whose table entry sets auto_give. LateUpdate gives at most one queued quest per
 * frame, in first-in order, and only when the scene and UI allow it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GivingQuestController : SingletonGameObjectBase<GivingQuestController>
{
	protected List<Quest> _waitList	= new List<Quest>();

	public bool IsWaitListEmpty()
	{
		if( _waitList.Count > 0)
		{
			return false;
		}

		return true;
	}

	public void TryAddWaitList( Quest quest )
	{
		if( quest == null )
		{
			return;
		}

		// The table value goes through Convert.ToBoolean; quests without the flag are never
		// queued. Nothing stops the same quest from being added twice.
		bool isAutoGive = System.Convert.ToBoolean( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( quest._Code, "auto_give" ));

		if( isAutoGive == true)
		{
			_waitList.Add( quest );
		}
	}
	
	public void LateUpdate()
	{
		TryDequeueWaitList ();
	}

	/// <summary>
	/// Removes only the head of the list, so several waiting quests are given on successive frames.
	/// A null entry is dropped without giving anything.
	/// </summary>
	public void TryDequeueWaitList()
	{
		if( IsGivingCondition() == true )
		{
			Quest quest = _waitList[0];
			
			_waitList.RemoveAt(0);

			if( quest != null )
			{
				quest.GiveQuest ();
			}
		}
	}

	/// <summary>
	/// The checks run from cheapest to costliest; any one failing keeps the whole queue waiting and
	/// loses nothing.
	/// </summary>
	bool IsGivingCondition()
	{
		if( _waitList.Count == 0 )
		{
			return false;
		}

		// Giving happens only in the MyVillage and Square scenes; every other scene type waits.
		switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
		{
		case SceneType.MyVillage:
		case SceneType.Square:
			break;
		default:
			return false;
		}

		// A scene that is still loading also defers giving until a later frame.
		if( SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false )
		{
			return false;
		}

		// 강제진행 퀘스트 있을 때는 UI처리 퀘스트 받지 못함
		if( SingletonGameObjectBase<QuestManager>.Instance.IsExistProgressCompulsionTutorial() == true )	// 진행중인 강제 퀘스트가 있다면.
		{
			return false;
		}

		// 우선 순위의 UI가 열려있을 땐, 퀘스트 받지 못하게 처리
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UILevelUnlockPopup.GetDefaultName() ) == true ||
		    SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIAttendance.GetDefaultName() ) == true || 
		    SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIAttendanceReward.GetDefaultName() ) == true ||
		    SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIQuestChapterStart.GetDefaultName() ) == true ||
		    SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UILevelUpEvent.GetDefaultName() ) == true)	
		{
			return false;
		}

		return true;
	}
}
