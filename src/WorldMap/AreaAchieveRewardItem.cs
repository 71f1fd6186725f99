/*
 * Value struct holding one reward item's path key, count and grade.
 */
using UnityEngine;

namespace WorldMap
{
	public struct AreaAchieveRewardItem
	{
		public int itemPathkey;
		public int itemCount;
		public int itemGrade;
	}
}
