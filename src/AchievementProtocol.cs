/*
 * Sends achievement, daily-achievement and training requests to the server and applies the
 * server's replies to the game's managers and UI. Each Request method builds a payload, sends it
 * under a numeric request id and registers the optional callback for that id through
 * SetProcessAfterEvent. Most payloads are keyed by the hero's character sequence; the training
 * requests use the account user sequence. Replies come back through Process, which reads the
 * command number and hands the reply to one Receive or Recv handler. Those handlers unpack nested
 * ArrayLists and push the values into AchievementManager, TrainingAssignmentManager, GameInfo and
 * the UI containers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Constants.Networks.Protocols;
using Constants.Networks;

public class AchievementProtocol : ProtocolBase
{
	/// <summary>
	/// The achievement object passed to the most recent RequestUpdate that was actually sent.
	/// Together with _lastRequestUpdateProgress it lets RequestUpdate drop a repeat of the same
	/// update. It stays null until the first send, so the first call always goes out.
	/// </summary>
	private AchievementInfo _lastRequestUpdateInfo;
	// Progress value of the last update sent, copied at send time, since the caller may reuse the
	// same achievement object for later progress.
	private object _lastRequestUpdateProgress;
    public AchievementProtocol() { }
	#region OverrideFuctions

    public override void Error(Dictionary<string, object> receivedData)
    { }
    /// <summary>
    /// Calls base.Process first, then converts the Command entry to the Achieve enum and dispatches
    /// on it. Command values not in the switch are ignored. The Command entry must be present and
    /// convertible to an int, or the indexer or Convert.ToInt32 throws.
    /// </summary>
    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);
        Achieve processCommand = (Achieve)System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);

        switch (processCommand)
        {
            case Achieve.InformAchieve :          ReceiveInformAchieve(receivedData); break;
            case Achieve.CreateAchieve :          ReceiveCreateAchieve(receivedData); break;
            case Achieve.UpdateAchieve:           ReceiveUpdateAchieve(receivedData); break;
            case Achieve.CompleteAchieve :        ReceiveCompleteAchieve(receivedData); break;
            case Achieve.RewardAchieve :          ReceiveRewardAchieve(receivedData); break;

            case Achieve.InformDaily :            ReceiveInformDaily(receivedData); break;
            case Achieve.UpdateDaily :            ReceiveUpdateDaily(receivedData); break;
            case Achieve.RewardDaily :            ReceiveRewardDaily(receivedData); break;
			//일일 미션 변경
			case Achieve.InfoTraining:			RecvInfoTraining(receivedData);			break;
			case Achieve.TrainingProgress:		RecvProgressTrainingInfo(receivedData);	break;
            default : break;
        }
    }
    #endregion

    #region Achievements
    /// <summary>
    /// Asks the server for the hero's achievement list with request 240003. The loading indicator
    /// is shown here and HideLodingIndicator is appended to afterEvent. With a null afterEvent the
    /// delegate becomes just the hide handler, so the indicator is still handled.
    /// </summary>
    public void RequestInfromAchieves(Action<bool> afterEvent = null)
    {
        ProtocolData data = new ProtocolData();
        data.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;
        int requestID = NetworkManager.instance.SendRequest(240003, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }
    /// <summary>
    /// Each entry is packed as a three-element list [tableCode, progressValue, state] under the
    /// Achieve key, in the same order ReceiveCreateAchieve reads items back. No loading indicator
    /// is shown for this request.
    /// </summary>
    public void RequestCreate(List<AchievementInfo> infoList, Action<bool> afterEvent = null)
    {
        ArrayList achievesList = new ArrayList();
        foreach (var item in infoList)
        {
            ArrayList a = new ArrayList();
            a.Add(item._tableCode);
            a.Add(item._progressValue);
            a.Add(item._state);
            achievesList.Add(a);
        }

        ProtocolData data = new ProtocolData();
        data.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("Achieve", achievesList);

        int requestID = NetworkManager.instance.SendRequest(11200, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }
    /// <summary>
    /// Sends one achievement's progress with request 240004 as [[tableCode, progressValue]]. The
    /// call returns early, with no request and no callback, when IsCompare matches the last sent
    /// achievement and the progress equals the value stored at that send. In that case afterEvent
    /// is never invoked, so callers must not rely on it firing.
    /// </summary>
    public void RequestUpdate(AchievementInfo achieve, Action<bool> afterEvent = null)
    {
		//중복 요청 방지.
		if(_lastRequestUpdateInfo != null && _lastRequestUpdateInfo.IsCompare(achieve) == true
			&& object.Equals(_lastRequestUpdateProgress, achieve._progressValue))
		{
			return;
		}

        ArrayList achievesList = new ArrayList();
        ArrayList a = new ArrayList();
        a.Add(achieve._tableCode);
        a.Add(achieve._progressValue);
        achievesList.Add(a);

        ProtocolData data = new ProtocolData();
        data.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("Achieve", achievesList);

		// Recorded before SendRequest, so the duplicate check already covers this send. Example
		// with one reused object: a send at progress 3 is followed by another call at 3, which is
		// skipped. The caller then raises it to 4, and the 3 stored here no longer equals 4, so
		// that update is sent.
		_lastRequestUpdateInfo = achieve;
		_lastRequestUpdateProgress = achieve._progressValue;

        int requestID = NetworkManager.instance.SendRequest(240004, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }
    /// <summary>
    /// Unlike RequestCreate and RequestUpdate, the Achieve value here is one flat list [tableCode,
    /// progressValue, state], not a list of lists. The state is always AchieveState.Complete,
    /// whatever state the object holds.
    /// </summary>
    public void RequestComplete(AchievementInfo achieve, Action<bool> afterEvent = null)
    {
        ArrayList a = new ArrayList();
        a.Add(achieve._tableCode);
        a.Add(achieve._progressValue);
        a.Add((int)AchieveState.Complete);

        ProtocolData data = new ProtocolData();
        data.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("Achieve", a);

        int requestID = NetworkManager.instance.SendRequest(11400, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }
    /// <summary>
    /// Claims rewards for several achievements in one request (240002). Only table codes are sent,
    /// as a flat list. An empty array still sends a request, with an empty list.
    /// </summary>
    public void RequestReward(AchievementInfo[] achieveArray, Action<bool> afterEvent = null)
    {
        int userSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;

		ArrayList achievesList = new ArrayList();
        foreach (var item in achieveArray)
        {
			achievesList.Add(item._tableCode);
        }

        ProtocolData data = new ProtocolData();
        data.AddData(Constants.Networks.ProtocolKey.CharacterSeq, userSeq);
		data.AddData("Achieve", achievesList);

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;
        int requestID = NetworkManager.instance.SendRequest(240002, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }
    #endregion

    #region Dailys
    /// <summary>
    /// Requests daily achievement data (240001) with the same loading-indicator handling as
    /// RequestInfromAchieves.
    /// </summary>
    public void RequestInformDaily(Action<bool> afterEvent = null)
    {
        ProtocolData data = new ProtocolData();
        data.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;
        int requestID = NetworkManager.instance.SendRequest(240001, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }
    /// <summary>
    /// Takes a raw table code and value rather than an AchievementInfo and has no duplicate check.
    /// The Daily payload is nested as [[tableCode, currentValue]].
    /// </summary>
    public void RequestUpdateDaily(int tableCode, int currentValue, Action<bool> afterEvent = null)
    {
        ArrayList achievesList = new ArrayList();
        ArrayList a = new ArrayList();
        a.Add(tableCode);
        a.Add(currentValue);
        achievesList.Add(a);

        ProtocolData data = new ProtocolData();
        data.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("Daily", achievesList);

        int requestID = NetworkManager.instance.SendRequest(240006, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }
    /// <summary>
    /// Reward claim for one daily achievement (240005). Here the Daily key holds a flat one-element
    /// list [tableCode], not the nested shape that RequestUpdateDaily sends.
    /// </summary>
    public void RequestRewardDaily(AchievementInfo achieve, Action<bool> afterEvent = null)
    {
        ArrayList alReward = new ArrayList();
        alReward.Add(achieve._tableCode);

        ProtocolData data = new ProtocolData();
        data.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("Daily", alReward);

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;
        int requestID = NetworkManager.instance.SendRequest(240005, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }
    #endregion
    #region ReceiveMethod
    /// <summary>
    /// Reply data lives under the DataField entry. The Achieve list goes to SetAchieves, then every
    /// code in ClearAchieve is registered as an achievement whose reward was already taken. Either
    /// key may be absent and is then skipped.
    /// </summary>
    private void ReceiveInformAchieve(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> recvData = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (recvData.ContainsKey("Achieve"))
            {
                ArrayList achieveList = recvData["Achieve"] as ArrayList;
                SingletonGameObjectBase<AchievementManager>.Instance.SetAchieves(achieveList);
            }

            if (recvData.ContainsKey("ClearAchieve"))
            {
                ArrayList alClear = recvData["ClearAchieve"] as ArrayList;
                for(int i=0; i<alClear.Count; ++i)
                {
                    SingletonGameObjectBase<AchievementManager>.Instance.AddGotRewardAchieve(System.Convert.ToInt32(alClear[i]));
                }
            }
        }
    }

    /// <summary>
    /// Unlike the other achievement handlers, this one reads Achieve from the top level of the
    /// reply, not from DataField. Each item is [tableCode, progressValue, state], the shape
    /// RequestCreate sends. The achievement UI is refreshed once, after all items are created.
    /// </summary>
    private void ReceiveCreateAchieve(Dictionary<string, object> receivedData)
    {
        ArrayList achieveList = receivedData["Achieve"] as ArrayList;
        for (int i = 0; i < achieveList.Count; i++)
        {
            ArrayList item = achieveList[i] as ArrayList;
            int tableCode = System.Convert.ToInt32(item[0]);
            int progressValue = System.Convert.ToInt32(item[1]);
            int state = System.Convert.ToInt32(item[2]);
            SingletonGameObjectBase<AchievementManager>.Instance.CreateAchieve(tableCode, progressValue, (AchieveState)state);
        }
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIAchieve.GetDefaultName());
    }

    /// <summary>
    /// Each Achieve item under DataField is [tableCode, progressValue, state] and goes to
    /// UpdateAchieve. A NewAchieve list, when present, goes through SetAchieves only after all
    /// updates are applied. No UI refresh happens in this handler.
    /// </summary>
    private void ReceiveUpdateAchieve(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> recvData = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (recvData.ContainsKey("Achieve"))
            {
                ArrayList achieveList = recvData["Achieve"] as ArrayList;
                for (int i = 0; i < achieveList.Count; i++)
                {
                    ArrayList item = achieveList[i] as ArrayList;
                    int tableCode = System.Convert.ToInt32(item[0]);
                    int progressValue = System.Convert.ToInt32(item[1]);
                    int state = System.Convert.ToInt32(item[2]);
                    SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieve(tableCode, progressValue, (AchieveState)state);
                }
            }
            if (recvData.ContainsKey("NewAchieve"))
            {
                ArrayList achieveList = recvData["NewAchieve"] as ArrayList;
                SingletonGameObjectBase<AchievementManager>.Instance.SetAchieves(achieveList);
            }
        }
    }
    /// <summary>
    /// Reads a single flat [tableCode, progressValue, state] from the top-level Achieve key, the
    /// same shape RequestComplete sends. No UI refresh happens here.
    /// </summary>
    private void ReceiveCompleteAchieve(Dictionary<string, object> receivedData)
    {
        ArrayList item = receivedData["Achieve"] as ArrayList;
        int tableCode = System.Convert.ToInt32(item[0]);
        int progressValue = System.Convert.ToInt32(item[1]);
        int state = System.Convert.ToInt32(item[2]);
        SingletonGameObjectBase<AchievementManager>.Instance.CompleteAchieve(tableCode, progressValue, (AchieveState)state);
    }
    /// <summary>
    /// Marks each returned table code as rewarded. When exactly one code came back, the achievement
    /// UI's slot-complete routine is also called. For several codes only the container refresh
    /// below runs.
    /// </summary>
    private void ReceiveRewardAchieve(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> recvData = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (recvData.ContainsKey("Achieve"))
            {
                ArrayList achieveList = recvData["Achieve"] as ArrayList;
                for (int i = 0; i < achieveList.Count; i++)
                {
                    SingletonGameObjectBase<AchievementManager>.Instance.RewardAchieve(System.Convert.ToInt32(achieveList[i]));
                }
                if (achieveList.Count == 1)
                    UIAchieve.CallSetSlotComplete();
            }

            // When TotalCash is present, it is stored as the VIP purchase count and passed to
            // UpdateVipLevel.
            if (recvData.ContainsKey("TotalCash"))
            {
                int tCash = System.Convert.ToInt32(recvData["TotalCash"]);
				int vlv = SingletonGameObjectBase<VipBenefitInfo>.Instance.CalcVipLevel(tCash);
				SingletonGameObjectBase<VipBenefitInfo>.Instance._BuyGemCount = tCash;
				SingletonGameObjectBase<VipBenefitInfo>.Instance.UpdateVipLevel(tCash);
			}
			// The money update and the UI refresh run whenever DataField is present, even when it
			// holds neither Achieve nor TotalCash.
			SingletonBase<GameInfo>.Instance.SetMoney(recvData);
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIAchieve.GetDefaultName());

		}
    }

    /// <summary>
    /// Initializes daily achievements from the Daily list. Unlike the daily update and reward
    /// handlers, it does no UI refresh.
    /// </summary>
    private void ReceiveInformDaily(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> recvData = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (recvData.ContainsKey("Daily"))
            {
                ArrayList achieveList = recvData["Daily"] as ArrayList;
                SingletonGameObjectBase<AchievementManager>.Instance.InitDailyAchieves(achieveList);
            }
        }
    }
    private void ReceiveUpdateDaily(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> recvData = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (recvData.ContainsKey("Daily"))
            {
                ArrayList achieveList = recvData["Daily"] as ArrayList;
                // This call differs from the one in ReceiveRewardDaily only in its second
                // argument: 0 here, 1 there.
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieve(achieveList, 0);
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIDailyMission.GetDefaultName());
            }
        }
    }

    private void ReceiveRewardDaily(Dictionary<string, object> receivedData)
    {
        if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> recvData = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            // This is the one handler that checks for a DataField that is not a dictionary. It
            // logs and returns before any money or UI changes.
            if(recvData == null)
            {
                Debug.LogError("ReceiveRewarDaily DataField NULL Value");
                return;
            }
                
            if (recvData.ContainsKey("Daily"))
            {
                ArrayList receivedDaily = recvData["Daily"] as ArrayList;
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieve(receivedDaily, 1);
            }
            
            //탐험 스태미아 회복.
            if(recvData.ContainsKey("current_stamina"))
            {
                // The hero's stamina is set to the server's absolute value, not increased by an
                // amount.
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaCount(Convert.ToInt32(recvData["current_stamina"]));
            }
            
            //보상받은 아이템들 생성.
            
            if (recvData.ContainsKey("Item"))
            {
                // Each Item entry is a list passed to CreateAndAddItem. Only items actually
                // created (non-null) have their sequence collected. The whole list then goes to
                // AddNewItemSeqList in one call, even when it is empty.
                List<int> receivedItemSeqList = new List<int>();
				ArrayList getItemList = recvData["Item"] as ArrayList;
                int userSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
                for(int i=0; i < getItemList.Count; ++i)
                {
                    ItemBase newItem = SingletonBase<ItemManager>.Instance.CreateAndAddItem(userSeq, getItemList[i] as ArrayList);
                    if(newItem != null)
                        receivedItemSeqList.Add(newItem._ItemSequence);
                }
                
                SingletonBase<ItemManager>.Instance.AddNewItemSeqList(receivedItemSeqList);
			}
			//골드 등의 재화 정보 입력.
			SingletonBase<GameInfo>.Instance.SetMoney(recvData);
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIDailyMission.GetDefaultName());
        }
    }

	//----------------------------- 일일미션 -----------------------------------
	/// <summary>
	/// 일일미션 정보를 가져온다.
	/// </summary>
	/// <param name="afterEvent"> 콜백 </param>
	public void RequestInfoTraining(Action<bool> afterEvent = null)
	{
		// Training requests identify the player by the account user sequence from GameInfo, not by
		// the hero sequence used above. The payload is a Dictionary built by Dic from key/value
		// pairs. No loading indicator is shown.
		int userSeq = SingletonBase<GameInfo>.Instance._userInfo._Sequence;
		Dictionary<string, object> data = Dic(new object[] {ProtocolKey.UserSeq, userSeq
		});

		int requestID = NetworkManager.instance.SendRequest (11102, data);
		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 일일 미션을 진행한다.
	/// </summary>
	public void RequestProgressTraining(int count, Action<bool> afterEvent = null)
	{
		int userSeq = SingletonBase<GameInfo>.Instance._userInfo._Sequence;
		int charSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;

		Dictionary<string, object> data = Dic(new object[] {ProtocolKey.UserSeq, userSeq,
			ProtocolKey.CharacterSeq, charSeq,
			"Count", count
		});

		int requestID = NetworkManager.instance.SendRequest (11302, data);
		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 일일미션수신
	/// 응답 : {Achieve:Achieve, ErrorCode:ErrorCode, RemainTime:RemainTime, CurrentDay:CurrentDay, Training:[DayStatus, DayStatus, ...]};
	/// </summary>
	/// <param name="recv">Recv.</param>
	private void RecvInfoTraining(Dictionary<string, object> recv)
	{
		// Stored training data is cleared first, so the loop below rebuilds one entry per Training
		// element in index order. RemainTime, CurrentDay and Training are read from the top level
		// of the reply, not from DataField, and all three must be present.
		SingletonGameObjectBase<TrainingAssignmentManager>.Instance.ClearTrainingData();
		int remainTime = System.Convert.ToInt32 (recv ["RemainTime"]);
		int currentDay = System.Convert.ToInt32 (recv ["CurrentDay"]);
		SingletonGameObjectBase<TrainingAssignmentManager>.Instance.SetRemainTime (remainTime);

		ArrayList trainingArrayList = recv["Training"] as ArrayList;
		int missionState = 0;
		for (int i = 0; i < trainingArrayList.Count; i++) 
		{
			// Example with CurrentDay 2 and four elements. Indexes 0 and 1 keep their received
			// value cast to MissionState, with the flag false. Index 2 is stored as ing with the
			// flag true, unless its value equals MissionState.complete, in which case it stays
			// complete with true. Index 3 is stored as none with false, whatever the server sent.
			missionState = System.Convert.ToInt32 (trainingArrayList [i]);
			/// 수신 데이터  1:완료, 2:현재진행중, 3:QTE 이벤트
			if (i == currentDay) 
			{
				/// 진행중인 미션, 보상 지급이 안된상태
				if(missionState != (int)TrainingAssignment.MissionState.complete)
				{
					SingletonGameObjectBase<TrainingAssignmentManager>.Instance.AddTrainingData (i, TrainingAssignment.MissionState.ing, true);
				}
				else
				{
					SingletonGameObjectBase<TrainingAssignmentManager>.Instance.AddTrainingData (i, (TrainingAssignment.MissionState)missionState, true);
				}
			} else if (i > currentDay) 
			{
				/// 아직 미션을 시작하지 않음.
				SingletonGameObjectBase<TrainingAssignmentManager>.Instance.AddTrainingData (i, TrainingAssignment.MissionState.none, false);
			} else 
			{
				/// 클리어
				SingletonGameObjectBase<TrainingAssignmentManager>.Instance.AddTrainingData (i, (TrainingAssignment.MissionState)missionState, false);
			}
		}
		// The UI is updated only when the training container can be obtained. The data stored
		// above is kept either way.
		UITrainingAssignment trainingAssignmentUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase (UITrainingAssignment.GetDefaultName ()) as UITrainingAssignment;
		if (trainingAssignmentUI != null) 
		{
			trainingAssignmentUI.ChangeMissionState ();
			trainingAssignmentUI.ChangeToday ();
			trainingAssignmentUI.SetRemainTime (remainTime);
		}
	}

	/// <summary>
	/// 일일미션, 진행중
	/// </summary>
	/// <param name="recv">Recv.</param>
	private void RecvProgressTrainingInfo(Dictionary<string, object> recv)
	{
		// Overwrites the state of each existing assignment by index, without clearing or re-adding
		// entries. It expects RecvInfoTraining to have already built an entry for every index in
		// Training. States are stored exactly as received, with no CurrentDay adjustment.
		ArrayList trainingArrayList = recv["Training"] as ArrayList;
		int missionState = 0;
		for (int i = 0; i < trainingArrayList.Count; i++) 
		{
			missionState = System.Convert.ToInt32 (trainingArrayList [i]);
			/// 수신 데이터  1:완료, 2:현재진행중, 3:QTE 이벤트
			SingletonGameObjectBase<TrainingAssignmentManager>.Instance.GetAssingmentByIndex (i)._missionState = (TrainingAssignment.MissionState)missionState;

		}
		// Only the mission states are refreshed on the UI. Today and the remaining time stay as
		// RecvInfoTraining set them.
		UITrainingAssignment trainingAssignmentUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase (UITrainingAssignment.GetDefaultName ()) as UITrainingAssignment;
		if (trainingAssignmentUI != null) 
		{
			trainingAssignmentUI.ChangeMissionState ();
		}
	}
    #endregion
}
