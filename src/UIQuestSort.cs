/*
 * Orders quests for display by four keys in turn: state, the category derived from the quest code,
 * sort type, and finally sequence number. Each key maps its values to small integers compared in
 * ascending order, so Give comes before Complete and Complete before Progress. Any unlisted state
 * or sort type maps to 0 and sorts first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class UIQuestSort
{
	//퀘스트 정렬.
	public class Sorting : IComparer<RenewalQuest>
	{
		///진행 상태 (보상 / 완료 / 진행)
		///종류
		///영웅 순서
		///번호 순서
		public int Compare(RenewalQuest x, RenewalQuest y)
		{
			//상태 순서
			int result = QuestStateSort(x, y);
			if (result != 0)	return result;

			//타입 순서.
			result = QuestTypeSort(x, y);
			if (result != 0)	return result;

			//영웅 순서.
			result = QuestHeroSort(x, y);			
			if (result != 0) return result;

			// Sequence is the final tie-breaker, so two quests compare equal only when every key
			// and their _Seq values match.
			result = x._Seq.CompareTo(y._Seq);
			return result;
		}


		private int QuestStateSort(RenewalQuest x, RenewalQuest y)
		{
			int leftValue = GetStateValue(x._CurrentQuestState);
			int rightValue = GetStateValue(y._CurrentQuestState);

			return leftValue.CompareTo(rightValue);
		}


		private int GetStateValue(QuestState questState)
		{
			switch(questState)
			{
				case QuestState.Give:		return 1;
				case QuestState.Complete:	return 2;
				case QuestState.Progress:	return 3;
			}

			return 0;
		}


		private int QuestTypeSort(RenewalQuest x, RenewalQuest y)
		{
			// The category enum's integer value decides the order, and lower values come first.
			int leftValue = (int)Constants.Constans.GetCategory(x._Code);
			int rightValue = (int)Constants.Constans.GetCategory(y._Code);
			return leftValue.CompareTo(rightValue);
		}


		private int GetSortValue(QuestSortType questSort)
		{
			switch(questSort)
			{
				case QuestSortType.Hero:	return 1;
				case QuestSortType.Sub:		return 2;
				case QuestSortType.Chapter:	return 3;
			}

			return 0;
		}


		private int QuestHeroSort(RenewalQuest x, RenewalQuest y)
		{
			// Hero maps to 1, Sub to 2 and Chapter to 3, so hero quests come before sub and
			// chapter quests when state and category are equal.
			int leftValue = GetSortValue(x._SortType);
			int rightValue = GetSortValue(y._SortType);
			return leftValue.CompareTo(rightValue);
		}
	}
}
