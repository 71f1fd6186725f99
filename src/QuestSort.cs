/*
 * Orders quests for display. The comparer ranks them first by state, then by the category of their
 * code, and finally by sequence number. It returns the first comparison that is not zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class QuestSort
{
	public class Sorting : IComparer<Quest> 
	{
		public int Compare(Quest x, Quest y)
		{
			int result = 0;

			result = QuestStateSort(x, y);

			if (result != 0) 
			{
				return (result);
			}

			result = QuestTypeSort(x, y);

			if (result != 0) 
			{
				return (result);
			}
			
			// Seq
			result = x._Seq.CompareTo(y._Seq);
			
			return result;
		}
		
		int QuestStateSort(Quest x, Quest y)
		{			
			int xValue = GetStateValue(x._CurrentQuestState);
			int yValue = GetStateValue(y._CurrentQuestState);
			
			int result = xValue.CompareTo (yValue);
			
			return result;
		}

		private int GetStateValue(QuestState questState)
		{
			// The ranks are Give 1, Complete 2 and Progress 3. For example, a Give quest with
			// sequence 9 sorts before a Complete quest with sequence 2.
			switch( questState )
			{
			case QuestState.Give: 
				return 1;
			case QuestState.Complete:
				return 2;
			case QuestState.Progress:
				return 3;
			}

			// Any other state ranks 0 and so sorts ahead of all three listed states.
			return 0;
		}

		int QuestTypeSort(Quest x, Quest y)
		{			
			int xValue = (int)Constants.Constans.GetCategory( x._Code );
			int yValue = (int)Constants.Constans.GetCategory( y._Code );
			
			int result = xValue.CompareTo (yValue);
			
			return result;
		}
	}
}
