/*
 * Shows the daily mission list as a scroll list of three-slot rows, with a completion button and a
 * title bar for gold, gems and stamina. Create builds the container and calls Setup. Setup hands a
 * server-fetch action to DailyInitManager and opens the window. When the fetch answers, rows are
 * built through the static CallInformSetup, so a response that arrives after the window is gone
 * builds nothing. Refresh later rewrites the rows already created. If the window is inactive,
 * Refresh only sets _isRefresh, and OnEnable runs it on the next activation.
 */
using System;
using System.Collections.Generic;
using OBTARIX;
using Holoville.HOTween;

public class UIDailyMission : UIContainerBase
{
	public enum DailyMissionState
	{
		Progress = 0,
		Move = 1,
		Reward = 2,
		Got = 3,
	}

	/// <summary>
	/// InformSetup and Refresh both sort with this, so a given row index always maps to the same
	/// achievements in both.
	/// </summary>
	public class SortCode : IComparer<AchievementInfo>
	{
		public SortCode()
		{
		}
		public int Compare(AchievementInfo x, AchievementInfo y)
		{
			return x._tableCode.CompareTo(y._tableCode);
		}
	}

	protected BTButton _btnOutBg;
	protected BTButton _btnInBg;
	protected BTButton _btnInTopBg;

	protected UICommonBase _uiTitle;

	protected UIScrollList _scrollList;

	protected UIBtnDailyCompleteMission _completeMission;

	/// <summary>
	/// Set when Refresh is called while the object is inactive in the hierarchy; OnEnable clears it
	/// and refreshes once.
	/// </summary>
	protected bool _isRefresh;

	public static string GetDefaultName() { return "UIDailyMission"; }
	
	public static UIDailyMission Create()
	{
		UIDailyMission ui = UIContainerBase.Create<UIDailyMission>(GetDefaultName(), 567786, false);
		ui.Setup();

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		Close();
	}

	/// <summary>
	/// Besides the base step handling, opening this window also hides the ClearDailyMission alert.
	/// </summary>
	protected override void _Awake()
	{
		BackStepUI();
		SingletonGameObjectBase<global::AlertManager>.Instance.HideAlert(Constants.AlertType.ClearDailyMission);
	}

	/// <summary>
	/// The title bar is a separate UI, so it is closed here before this container is destroyed by
	/// its _name.
	/// </summary>
	protected override void CloseProccess()
	{
		if (_uiTitle != null) { _uiTitle.Close(); }
		SingletonGameObjectBase<global::UIControlManager>.Instance.DestroyUIContainer(_name, null);
	}

	protected override void SetChild()
	{
		base.SetChild();
		
		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
		_btnInTopBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInTopBg");
		_scrollList = UIContainerRoot.FindChildComponent<UIScrollList>(_btnInBg.transform, "_scrollList");
	}
	
	public void Setup()
	{
		// The title bar and the completion button are each created only once, so calling Setup
		// again reuses them.
		if (_uiTitle == null) { _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIDailyMission, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.Stamina, UIConstants.Property.None); }
		if (_completeMission == null) { _completeMission = UIBtnDailyCompleteMission.Create(_btnInTopBg.transform, new UnityEngine.Vector3(0f, 2, -10)); }

		// After the daily info arrives the rows are built, then progress updates are chained.
		// DailyLogin runs first, DailyFirstComplete runs only if that reports true, and
		// DailySecondComplete only if DailyFirstComplete also reports true.
		System.Action<bool> action = (isSetup) =>
		{
			ProtocolManager.Instance.achievementProtocol.RequestInformDaily((res) =>
			{
				CallInformSetup();

				global::SingletonGameObjectBase<global::AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailyLogin, 1 // 출석
					,(obj) =>
					{
						if (obj)
						{
							global::SingletonGameObjectBase<global::AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailyFirstComplete, 0 // 급속
								, (obj1) =>
								{
									if (obj1)
									{
										global::SingletonGameObjectBase<global::AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailySecondComplete, 0 // 완벽
											, (obj2) =>
											{
												return;
											});
									}
								});
						}
					});
			});
		};
        
		// DailyInitManager decides whether and when the action runs; Open is called right away in
		// either case.
		SingletonGameObjectBase<global::DailyInitManager>.Instance.CheckRefreshUI(GetDefaultName(), action);

		Open();
	}
	
	/// <summary>
	/// The window is looked up by its default name instead of a captured instance, so a late server
	/// response finds no container and does nothing.
	/// </summary>
	public static void CallInformSetup()
	{
		if (SingletonGameObjectBase<global::UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			var ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIDailyMission;
			if (ui != null) { ui.InformSetup(); }
		}
	}

	public void InformSetup()
	{
		List<AchievementInfo> achieveInfoList = SingletonGameObjectBase<AchievementManager>.Instance.GetDailyAchieveList();

		achieveInfoList.Sort(new SortCode());

		int count = achieveInfoList.Count;
		// For example, 7 achievements give 6 / 3 + 1 = 3 rows; with 0 achievements, -1 / 3
		// truncates to 0, so one row is still created.
		int rowCount = (count - 1) / 3 + 1; // 3칸씩 한 row에 표기됨. count / 3은 1~3건일때 값은 0, 4~6건일때 값은 1 이어서 +1해줌

		for (int row = 0; row < rowCount; row++)
		{
			UIDailyListSlotRoot root = UIDailyListSlotRoot.Create(_scrollList); // row를 태운 item. 
			UIDailyListSlotBase slot = root._itemSlot as UIDailyListSlotBase; // row 안에 들어가는 진짜 item
            
			// If the first root has no UIDailyListSlotBase slot, one more root is created and its
			// slot used; InsertItem(row) then fills that row.
			if (slot == null)
			{
				root = UIDailyListSlotRoot.Create(_scrollList);
				slot = root._itemSlot as UIDailyListSlotBase;
			}

			slot.InsertItem(row);
		}
		
		// The completion button is set up only after every row exists.
		_completeMission.Setup(SingletonGameObjectBase<AchievementManager>.Instance.GetCompleteDailyAchieve());
	}
	
	private void OnEnable()
	{
		if (_isRefresh)
		{
			_isRefresh = false;
			Refresh();
		}
	}

	/// <summary>
	/// Reuses the rows InformSetup created, fetching each one by index from _scrollList, so that
	/// many items must already be in the list; items without a UIDailyListSlotRoot component are
	/// skipped.
	/// </summary>
	public override void Refresh()
	{
		if (gameObject.activeInHierarchy)
		{
			List<AchievementInfo> achieveInfoList = SingletonGameObjectBase<AchievementManager>.Instance.GetDailyAchieveList();

			achieveInfoList.Sort(new SortCode());
			
			int rowCount = (achieveInfoList.Count - 1) / 3 + 1;
            
			for (int row = 0; row < rowCount; row++)
			{
				UIDailyListSlotRoot itemRoot = _scrollList.GetItem(row).gameObject.GetComponent<UIDailyListSlotRoot>();
				if (itemRoot != null)
				{
					itemRoot._itemSlot.InsertItem(row);
				}
			}
			
			_completeMission.Setup(SingletonGameObjectBase<AchievementManager>.Instance.GetCompleteDailyAchieve());
		}
		else
		{
			// The refresh is deferred until OnEnable.
			_isRefresh = true;
		}
	}
}
