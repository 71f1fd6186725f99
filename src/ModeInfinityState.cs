/*
 * Infinity mode states; only Init acts on entry, counting one daily infinite-mode join and then
 * having ModeInfinityManager initialize the mode.
 */
using System;
using OBTARIX;
using UnityEngine;
using Object = UnityEngine.Object;

public class ModeInfinityState : State<Object>
{
}

public class ModeInfinityGlobalState : ModeInfinityState
{
}

public class ModeInfinityInitState : ModeInfinityState
{
	public override void Enter()
	{
		SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailyInfiniteJoin, 1);
		SingletonGameObjectBase<ModeInfinityManager>.Instance.InitInfinity();
	}
}

public class ModeInfinityWaitAssetNundleLoadedState : ModeInfinityState
{
}
