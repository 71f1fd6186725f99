/*
 * Shows the level-up event panel with one slot per reward tier, and claims any reward tier the
 * hero has reached. Create calls Setup, and _Awake opens the container. Setup fills in the fixed
 * texts, then starts a coroutine that keeps the panel hidden while a compulsory tutorial runs.
 * After that, SetFromEventInfo rebuilds the slots and may request a reward from the event manager.
 * When the server confirms, the slots are refreshed through the static CallUpdateSlots, which does
 * nothing if the panel has been closed by then. The static entry points find the panel by its
 * default name, so outside code can refresh it without a reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OBTARIX;
using UnityEngine;

public class UILevelUpEvent : UIContainerBase
{
	protected BTButton _btnOutBg;
	protected SpriteText _txtTitle;
	protected SpriteText _txtDescription;
	protected BTButton _btnInBg;
	protected BTButton _btnRewardBg;
	protected SpriteText _txtReward;
	protected SpriteText _txtTip;
	protected UIButton _btnOk;
	protected UIButton _btnOutRange;
	protected SpriteText _txtOk;
	private Action _closeCallback;
	/// <summary>
	/// The slots are kept in the same order as the reward list. UpdateSlots relies on this when it
	/// pairs them by index.
	/// </summary>
	protected List<UIBtnLevelUpEvent> _btnList = new List<UIBtnLevelUpEvent>();

	public static string GetDefaultName()
	{
		return "UILevelUpEvent";
	}

	public static UILevelUpEvent Create(Action closeCallback = null)
	{
		var uILevelUpEvent = Create<UILevelUpEvent>(GetDefaultName(), 4008);
		uILevelUpEvent.Setup(closeCallback);
		return uILevelUpEvent;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickOk();
	}

	protected override void _Awake()
	{
		Open();
	}

	protected override void CloseProccess()
	{
		if (_closeCallback != null)
		{
			_closeCallback();
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
	}

	protected override void SetChild()
	{
		base.SetChild();
		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtTitle");
		_txtDescription = UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtDescription");
		_btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
		_btnRewardBg = UIContainerRoot.FindChildComponent<BTButton>(_btnInBg.transform, "_btnRewardBg");
		_txtReward = UIContainerRoot.FindChildComponent<SpriteText>(_btnRewardBg.transform, "_txtReward");
		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnInBg.transform, "_txtTip");
		_btnOk = UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnOk", OnClickOk);
		_txtOk = UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
		_btnOutRange = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnOutRange");
	}

	public void Setup(Action closeCallback)
	{
		_closeCallback = closeCallback;
		// If no LevelUp event is active, or the active one is not a LevelUpEventInfo, the fallback
		// title and description codes are used.
		var currentEventInfo = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventByEventType(EventInfo.EventType.LevelUp) as LevelUpEventInfo;
		if (currentEventInfo != null)
		{
			int titleTextCode = currentEventInfo._titleTextCode;
			int descTextCode = currentEventInfo._descTextCode;
			_txtTitle.Text = LocalizationUtil.GetMent(titleTextCode);
			_txtDescription.Text = LocalizationUtil.GetMent(descTextCode);
		}
		else
		{
			_txtTitle.Text = LocalizationUtil.GetMent(920223001);
			_txtDescription.Text = LocalizationUtil.GetMent(920223002);
		}
		_txtReward.Text = LocalizationUtil.GetMent(920223003);
		_txtTip.Text = LocalizationUtil.GetMent(920223005);
		_txtOk.Text = LocalizationUtil.GetMent(920223006);
		// The slots are not built here. SetFromEventInfo runs only after the coroutine finds no
		// compulsory tutorial in progress.
		StartCoroutine(WaitForCompulsionTutorial());
	}

	public static void CallSetFromEventInfo()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			var uILevelUpEvent = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UILevelUpEvent;
			if (uILevelUpEvent != null)
			{
				uILevelUpEvent.SetFromEventInfo();
			}
		}
	}

	public void SetFromEventInfo()
	{
		// Nothing is built or claimed when there is no active LevelUp event info.
		var levelUpEventInfo = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventByEventType(EventInfo.EventType.LevelUp) as LevelUpEventInfo;
		if (levelUpEventInfo != null)
		{
			SetSlots(levelUpEventInfo);
			// A negative index means no reward tier has been reached. A result of 0 or more is the
			// index of the tier that can be completed.
			int completableIndex = levelUpEventInfo.CheckRewardLevel();
			if (completableIndex >= 0)
			{
				// Tiers are numbered from 1 in requests, so tier index 2 is step 3. With
				// _completeCount 1 a claim for step 3 is sent, and with _completeCount 3 the slots
				// are only refreshed.
				if (levelUpEventInfo._completeCount < completableIndex + 1)
				{
					bool isComplete = levelUpEventInfo.IsComplate(completableIndex);
					if (!isComplete)
					{
						// The callback may run after the panel has closed. For that reason it
						// refreshes through the static lookup and not through this instance.
						SingletonGameObjectBase<EventManager>.Instance.RequestRewardEventInfo(EventInfo.EventType.LevelUp, completableIndex + 1, delegate(bool obj)
						{
							if (obj)
							{
								levelUpEventInfo.UpdateCompleteInfo(completableIndex + 1);
								UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
								CallUpdateSlots(levelUpEventInfo);
							}
						});
					}
				}
				else
				{
					CallUpdateSlots(levelUpEventInfo);
				}
			}
		}
	}

	private IEnumerator WaitForCompulsionTutorial()
	{
		_btnOutBg.gameObject.SetActive(false);
		_btnOutRange.gameObject.SetActive(false);
		// The loop waits one frame per pass until the quest manager reports no compulsory
		// tutorial, and the panel and the outside-click area stay hidden until then.
		while (SingletonGameObjectBase<QuestManager>.Instance.IsExistProgressCompulsionTutorial())
		{
			yield return 0;
		}
		_btnOutBg.gameObject.SetActive(true);
		_btnOutRange.gameObject.SetActive(true);
		SetFromEventInfo();
	}

	/// <summary>
	/// Slots from an earlier call are destroyed and _btnList is rebuilt on each call.
	/// </summary>
	private void SetSlots(LevelUpEventInfo levelUpEventInfo)
	{
		for (int j = 0; j < _btnList.Count; j++)
		{
			if (_btnList[j] != null)
			{
				UnityEngine.Object.Destroy(_btnList[j].gameObject);
			}
		}
		_btnList.Clear();
		List<LevelUpEventInfo.LevelUpRewardInfo> levelUpRewardList = levelUpEventInfo.GetLevelUpRewardList();
		for (int i = 0; i < levelUpRewardList.Count; i++)
		{
			var uIBtnLevelUpEvent = UIBtnLevelUpEvent.Create(_btnInBg.transform, levelUpRewardList[i]);
			if (uIBtnLevelUpEvent != null)
			{
				_btnList.Add(uIBtnLevelUpEvent);
			}
		}
		SetSlotPosition();
	}

	public static void CallUpdateSlots(LevelUpEventInfo levelUpEventInfo)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			var uILevelUpEvent = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UILevelUpEvent;
			if (uILevelUpEvent != null)
			{
				uILevelUpEvent.UpdateSlots(levelUpEventInfo);
			}
		}
	}

	public void UpdateSlots(LevelUpEventInfo levelUpEventInfo)
	{
		if (_btnList == null || _btnList.Count <= 0)
		{
			return;
		}
		// This assumes the reward list has at least as many entries as _btnList. It is normally
		// called after SetSlots built the slots from that same list.
		List<LevelUpEventInfo.LevelUpRewardInfo> levelUpRewardList = levelUpEventInfo.GetLevelUpRewardList();
		for (int i = 0; i < _btnList.Count; i++)
		{
			_btnList[i].UpdateState(levelUpRewardList[i]);
		}
	}

	/// <summary>
	/// The slots are laid out in a row centred on x = 0, 140 units apart. For three slots, tx is
	/// -140 and they sit at -140, 0 and 140. For four slots, tx is -280 + 70 = -210 and they sit at
	/// -210, -70, 70 and 210.
	/// </summary>
	public void SetSlotPosition()
	{
		float num = 140f;
		int num2 = _btnList.Count / 2;
		float tx = -(num * num2) + ((_btnList.Count % 2 != 0) ? 0f : (num * 0.5f));
		for (int i = 0; i < _btnList.Count; i++)
		{
			_btnList[i].transform.localPosition = new Vector3(tx + num * i, -10f, -10f);
		}
	}

	/// <summary>
	/// Only a tap closes the panel, after every other pointer has been detargeted. The back key
	/// reaches the same close path through OnInputBack.
	/// </summary>
	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickOk();
		}
	}

	private void OnClickOk()
	{
		UIContainerRoot.PlayClickAction(_btnOk.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		Close();
	}
}
