using System;
using System.Collections;
using System.Collections.Generic;
using Constants.Networks;
using Protocols = Constants.Networks.Protocols;
using Constants.Networks.Protocols;

public class FriendProtocol : ProtocolBase
{
#region Struct
	public struct RequestRandomMatchingInfo
	{
		#region Member
		private int _level;
		private int _stage;
		private int _requestCount;
		#endregion
		#region Constructor
		public RequestRandomMatchingInfo(int level, int stage)
		{
			_level = level;
			_stage = stage;
			_requestCount = 0;
		}
		#endregion
		#region Property
		public int _Level		{		get	{ return _level; }		}
		public int _Stage		{		get	{ return _stage; }		}
		public int _RequestCount { get { return _requestCount; } }
		#endregion
		public RequestRandomMatchingInfo AddReqCount()
		{
			_requestCount++;
			return this;
		}
	}
#endregion

#region Member variable
	private RequestRandomMatchingInfo _reqRandomMatchingInfo;
#endregion

#region Constructor
	public FriendProtocol() { }
#endregion

#region Process
	public override void Error(Dictionary<string, object> receivedData)
	{
		base.Error(receivedData);
	}

	public override void Process(Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);

		var command = (Protocols.Friend)Convert.ToInt32(receivedData[ProtocolKey.Command]);

		switch (command)
		{
			case Protocols.Friend.InformFriends: this.ReceiveInformFriends(receivedData); break;
			case Protocols.Friend.InformFriend: this.ReceiveInformFriend(receivedData); break;
			case Protocols.Friend.InformWait: this.ReceiveInformWait(receivedData); break;
			case Protocols.Friend.InformInvite: this.ReceiveInformInvite(receivedData); break;
			case Protocols.Friend.SendFriendship: this.ReceiveSendFriendship(receivedData); break;
			case Protocols.Friend.CheckFriend: this.ReceiveCheckFriend(receivedData); break;
			case Protocols.Friend.CancelRequestFriendship: this.ReceiveCancelFriendship(receivedData); break;
			case Protocols.Friend.CreateFriend: this.ReceiveCreateFriend(receivedData); break;
			case Protocols.Friend.OnlineFriend: this.ReceiveOnlineFriend(receivedData); break;
			case Protocols.Friend.DelFriendship: this.ReceiveDelFriend(receivedData); break;
			case Protocols.Friend.RandomFriend: this.ReceiveRandomFriend(receivedData); break;
			case Protocols.Friend.RandomPlayer: this.ReceiveRandomPlayer(receivedData); break;
			case Protocols.Friend.RefusalFriendship: this.ReceiveRefusalFriendship(receivedData); break;
			case Protocols.Friend.SendStamina: this.ReceiveSendStamina(receivedData); break;

			case Protocols.Friend.GetFriendList: this.ReceiveGetFriendList(receivedData); break;
			case Protocols.Friend.CheckChange: this.ReceiveCheckChange(receivedData); break;
			case Protocols.Friend.FindFriend: this.ReceiveFindFriend(receivedData); break;
			case Protocols.Friend.Invite: this.ReceiveInvite(receivedData); break;
			case Protocols.Friend.Create: this.ReceiveCreate(receivedData); break;
			case Protocols.Friend.Refuse: this.ReceiveRefuse(receivedData); break;
			case Protocols.Friend.Delete: this.ReceiveDeleteFriend(receivedData); break;
			default: break;
		}

	}
#endregion
#region 기존 친구 프로토콜

#region InformFriends
	public void RequestInformFriends(Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData("ListType", 1);

		var requestCount = NetworkManager.instance.SendRequest((int)Protocols.Friend.InformFriends, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveInformFriends(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey("MaxFriend") == true)
		{
			var maxCount = Convert.ToInt32(receivedData["MaxFriend"]);
			SingletonGameObjectBase<FriendManager>.Instance.SetMaxFriendCount(maxCount);
		}

		if (receivedData.ContainsKey("friend") == true && receivedData.ContainsKey("ListType") == true)
		{
			var listType = Convert.ToInt32(receivedData["ListType"]);
			var arrayList = receivedData["friend"] as ArrayList;
			var friendInfoList = new List<FriendInfo>();

			for (int i = 0; i < arrayList.Count; i++)
			{
				friendInfoList.Add(new FriendInfo(arrayList[i] as ArrayList));
			}

			switch (listType)
			{
				case 1: SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.SetFriendList(friendInfoList);
					SingletonGameObjectBase<FriendManager>.Instance._MyFriendList._isSet = true;
					break;
			}
		}

		if (receivedData.ContainsKey("DeleteFriend") == true)
		{
			var arrayList = receivedData["DeleteFriend"] as ArrayList;

			var currentCount = Convert.ToInt32(arrayList[0]);
			var maxCount = Convert.ToInt32(arrayList[1]);

			SingletonGameObjectBase<FriendManager>.Instance.SetDelFriendCount(currentCount, maxCount);
		}

		if (receivedData.ContainsKey("SendFriend") == true)
		{
			var arrayList = receivedData["SendFriend"] as ArrayList;

			var currentCount = Convert.ToInt32(arrayList[0]);
			var maxCount = Convert.ToInt32(arrayList[1]);

			SingletonGameObjectBase<FriendManager>.Instance.SetSendFriendCount(currentCount, maxCount);
		}

		SingletonGameObjectBase<FriendManager>.Instance.SetLatestCheckTime();
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
	}
#endregion

#endregion

#region 친구 프로토콜
	public void RequestGetFriendList(Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.GetFriendList, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveGetFriendList(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
		{
			var arrayList = receivedData[Constants.Networks.ProtocolKey.DataField] as ArrayList;
			var friendList = new List<FriendInfo>();
			var waitList = new List<FriendInfo>();

			for (int i = 0; i < arrayList.Count; i++)
			{
				var friendInfo = arrayList[i] as Dictionary<string, object>;

				var state = Convert.ToInt32(friendInfo["state"]);

				var newFriendInfo = new FriendInfo(friendInfo);

				if (state == 1)
				{
					friendList.Add(newFriendInfo);
				}
				else
				{
					waitList.Add(newFriendInfo);
				}
			}

			SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.SetFriendList(friendList);
			SingletonGameObjectBase<FriendManager>.Instance._MyFriendList._isSet = true;
			SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.SetFriendList(waitList);

			SingletonGameObjectBase<FriendManager>.Instance.SetMaxFriendCount(50);
			SingletonGameObjectBase<FriendManager>.Instance.SetDelFriendCount(0, 10);
			SingletonGameObjectBase<FriendManager>.Instance.SetSendFriendCount(0, 50);


			SingletonGameObjectBase<FriendManager>.Instance.SetLatestCheckTime();
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
		}
	}

	public void RequestCheckChange(Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.AddData("check_time", SingletonGameObjectBase<FriendManager>.Instance._LatestTime);

		int requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.CheckChange, sendData);

		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveCheckChange(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
		{
			var dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

			if (dataField.ContainsKey("add_friend") == true)
			{
				var arrayList = dataField["add_friend"] as ArrayList;
				if (arrayList != null)
				{
					var friendList = new List<FriendInfo>();
					var waitList = new List<FriendInfo>();

					for (int i = 0; i < arrayList.Count; i++)
					{
						var friendInfo = arrayList[i] as Dictionary<string, object>;
						var state = Convert.ToInt32(friendInfo["state"]);
						var newFriendInfo = new FriendInfo(friendInfo);

						if (state == 1)
						{
							friendList.Add(newFriendInfo);
						}
						else
						{
							waitList.Add(newFriendInfo);
						}
					}

					SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.AddFriends(friendList);
					SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.AddFriends(waitList);
					SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.RemoveFriends(friendList);
					SingletonGameObjectBase<FriendManager>.Instance._RequestedFriendshipList.RemoveFriends(friendList);
				}
			}

			if (dataField.ContainsKey("drop_friend") == true)
			{
				var arrayList = dataField["drop_friend"] as ArrayList;
				if (arrayList != null)
				{
					for (int i = 0; i < arrayList.Count; i++)
					{
						var friendInfo = arrayList[i] as Dictionary<string, object>;
						var targetSeq = Convert.ToInt32(friendInfo["target_seq"]);

						SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.RemoveFriend(targetSeq);
					}
				}
			}
			SingletonGameObjectBase<FriendManager>.Instance.SetLatestCheckTime();
		}
	}

	public void RequestInformInvite(List<int> userSeqList, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData("target_seq", userSeqList[0]);

		var requestCount = NetworkManager.instance.SendRequest((int)Protocols.Friend.InformInvite, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	public void RequestInvite(List<int> charSeqList, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.AddData("target_seq", charSeqList[0]);

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.Invite, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveInformInvite(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey("Invite") == true)
		{
			var arrayList = receivedData["Invite"] as ArrayList;
			var friendInfoList = new List<FriendInfo>();

			for (int i = 0; i < arrayList.Count; i++)
			{
				friendInfoList.Add(new FriendInfo(arrayList[i] as ArrayList));
			}

			SingletonGameObjectBase<FriendManager>.Instance._RequestedFriendshipList.SetFriendList(friendInfoList);
		}
	}

	void ReceiveInvite(Dictionary<string, object> receivedData)
	{
		var popupInfo = new SystemPopupInfo(920821206, null, UISystemPopUp.ButtonTextCode.Done);

		UISystemPopUp.Show(popupInfo);
	}

	public void RequestInformWait(Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);

		var requestCount = NetworkManager.instance.SendRequest((int)Protocols.Friend.InformWait, sendData);
		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveInformWait(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey("Wait") == true)
		{
			var arrayList = receivedData["Wait"] as ArrayList;
			var friendInfoList = new List<FriendInfo>();

			for (int i = 0; i < arrayList.Count; i++)
			{
				friendInfoList.Add(new FriendInfo(arrayList[i] as ArrayList));
			}

			SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.SetFriendList(friendInfoList);
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
			UIVillageMenu.RefreshFriendCount();
		}
	}

	public void RequestInformFriend(int toUserSeq, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData("ToUserSeq", toUserSeq);

		var requestCount = NetworkManager.instance.SendRequest((int)Protocols.Friend.InformFriend, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveInformFriend(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey("friend") == true)
		{
			var arrayList = receivedData["friend"] as ArrayList;

			if (arrayList != null)
			{
			}
		}
	}

	public void RequestSearchFriend(string charName, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData("name", charName);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest(2104, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	public void RequestFindFriend(string targetSeq, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.AddData("target_seq", targetSeq);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.FindFriend, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveFindFriend(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
		{
			var friendInfo = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
			var friendList = new List<FriendInfo>();


			if (friendInfo != null)
			{
				var newFriendInfo = new FriendInfo(friendInfo);

				if (newFriendInfo._CharSeq != SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
				{
					friendList.Add(newFriendInfo);
				}
				else //자기 자신입니다.
				{
					var popupInfo = new SystemPopupInfo(920821205, null, UISystemPopUp.ButtonTextCode.Done);
					UISystemPopUp.Show(popupInfo);
				}
			}
			else //없습니다.
			{
				var popupInfo = new SystemPopupInfo(920821204, null, UISystemPopUp.ButtonTextCode.Done);
				UISystemPopUp.Show(popupInfo);
			}

			SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList.SetFriendList(friendList);
		}
	}

	public void RequestSendFriendship(int userSeq, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData("ToUserSeq", userSeq);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest((int)Protocols.Friend.SendFriendship, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveSendFriendship(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey("friend") == true)
		{
			var arrayList = receivedData["friend"] as ArrayList;

			if (arrayList != null)
			{
				var info = new FriendInfo(arrayList);
				SingletonGameObjectBase<FriendManager>.Instance._RequestedFriendshipList.AddFriend(info);
				var popupInfo = new SystemPopupInfo(920821206, null, UISystemPopUp.ButtonTextCode.Done);
				UISystemPopUp.Show(popupInfo);
				SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
			}
		}
	}

	public void RequestCancelFriendship(int userSeq, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData("ToUserSeq", userSeq);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest((int)Protocols.Friend.CancelRequestFriendship, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveCancelFriendship(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey(ProtocolKey.UserSeq) == true && receivedData.ContainsKey("ToUserSeq") == true)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
		}
	}

	public void RequestRefusalFriendship(int userSeq, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData("ToUserSeq", userSeq);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest((int)Protocols.Friend.RefusalFriendship, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	public void RequestRefuse(int targetSeq, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.AddData("target_seq", targetSeq);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.Refuse, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveRefusalFriendship(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey(ProtocolKey.UserSeq)
			&& receivedData.ContainsKey("ToUserSeq"))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
		}
	}

	void ReceiveRefuse(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
		{
			var listSeq = Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.DataField]);
			SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.RemoveFriend(listSeq);
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
		}
	}

	public void RequestCreateFriend(int userSeq, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData("ToUserSeq", userSeq);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest((int)Protocols.Friend.CreateFriend, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	public void RequestCreate(int targetSeq, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.AddData("target_seq", targetSeq);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.Create, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveCreateFriend(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey("friend") == true)
		{
			var arrayList = receivedData["friend"] as ArrayList;

			if (arrayList != null)
			{
				var info = new FriendInfo(arrayList);
				SingletonGameObjectBase<FriendManager>.Instance.RecieveConfirmFriendship(info);

				UISystemPopUp.Show(new SystemPopupInfo(920815009, okTextCode: UISystemPopUp.ButtonTextCode.OK, mentTextReplace: new string[] { info._Name }));
			}
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
		}
	}

	void ReceiveCreate(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
		{
			var receivedInfo = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
			var friendList = new List<FriendInfo>();


			if (receivedInfo != null)
			{
				var info = new FriendInfo(receivedInfo);

				SingletonGameObjectBase<FriendManager>.Instance.RecieveConfirmFriendship(info);

				UISystemPopUp.Show(new SystemPopupInfo(920815009, okTextCode: UISystemPopUp.ButtonTextCode.OK, mentTextReplace: new string[] { info._Name }));
			}
		}
	}

	public void RequestOnlineFriend(Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);

		string platform = string.Empty;

#if UNITY_ANDROID
		platform = "AOS";
#elif UNITY_IPHONE
		platform = "IOS";
#else
		platform = "ETC";
#endif
        sendData.AddData("Platform", platform);

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.OnlineFriend, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveOnlineFriend(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey("friend") == true)
		{
			var arrayList = receivedData["friend"] as ArrayList;
			var friendInfoList = new List<FriendInfo>();

			for (int i = 0; i < arrayList.Count; i++)
			{
				friendInfoList.Add(new FriendInfo(arrayList[i] as ArrayList));
			}

			SingletonGameObjectBase<FriendManager>.Instance._OnlineGameFriendList.SetFriendList(friendInfoList);
		}
	}

	public void RequestDelFriend(int[] toUserSeq, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		var userSeqArray = new System.Collections.ArrayList();
		for (int i = 0;i < toUserSeq.Length;i++)
		{
			userSeqArray.Add(toUserSeq[i]);
		}
		sendData.AddData("ToUserSeq", userSeqArray);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.DelFriendship, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	public void RequestDeleteFriend(int[] toUserSeq, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.AddData("target_seq", toUserSeq[0]);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.Delete, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveDelFriend(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey("ToUserSeq") == true
			&& receivedData.ContainsKey(Constants.Networks.ProtocolKey.UserSeq) == true)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
		}

		if(receivedData.ContainsKey("DeleteFriend") == true)
		{
			var deletedFriendCount = System.Convert.ToInt32(receivedData["DeleteFriend"]);
			SingletonGameObjectBase<FriendManager>.Instance.SetCurrentDelFirendCount(deletedFriendCount);
		}
	}

	void ReceiveDeleteFriend(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
		{
			var userSeq = Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.DataField]);
			SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.RemoveFriend(userSeq);
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
		}
	}

	public void RequestRandomFriend(Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.RandomFriend, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveRandomFriend(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey("friend") == true)
		{
			var arrayList = receivedData["friend"] as ArrayList;
			var friendInfoList = new List<FriendInfo>();

			for (int i = 0; i < arrayList.Count; i++)
			{
				friendInfoList.Add(new FriendInfo(arrayList[i] as ArrayList));
			}

			SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList.SetFriendList(friendInfoList);
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
		}
	}

	public void RequestRandomPlayer(RequestRandomMatchingInfo reqRandomMatchingInfo, Action<bool> afterEvent = null)
	{
		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		_reqRandomMatchingInfo = reqRandomMatchingInfo;

		var sendData = new ProtocolData();

		sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData("Level", reqRandomMatchingInfo._Level);
		sendData.AddData("Stage", reqRandomMatchingInfo._Stage);
		sendData.AddData("Count", reqRandomMatchingInfo._RequestCount);

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.RandomPlayer, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveRandomPlayer(Dictionary<string, object> receivedData)
	{
	}

	public void RequestCheckFriend(Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);

		sendData.AddData("check_time", SingletonGameObjectBase<FriendManager>.Instance._LatestTime);

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.CheckFriend, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveCheckFriend(Dictionary<string, object> receivedData)
	{
		if (receivedData.ContainsKey("add_friend") == true)
		{
			var arrayList = receivedData["add_friend"] as ArrayList;
			var friendInfoList = new List<FriendInfo>();

			for (int i = 0; i < arrayList.Count; i++)
			{
				friendInfoList.Add(new FriendInfo(arrayList[i] as ArrayList));
			}

			SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.AddFriends(friendInfoList);
			SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.RemoveFriends(friendInfoList);
			SingletonGameObjectBase<FriendManager>.Instance._RequestedFriendshipList.RemoveFriends(friendInfoList);
		}

		if (receivedData.ContainsKey("drop_friend") == true)
		{
			var arrayList = receivedData["drop_friend"] as ArrayList;
			var friendInfoList = new List<FriendInfo>();

			for (int i = 0; i < arrayList.Count; i++)
			{
				friendInfoList.Add(new FriendInfo(arrayList[i] as ArrayList));
			}

			SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.RemoveFriends(friendInfoList);
		}

		SingletonGameObjectBase<FriendManager>.Instance.SetLatestCheckTime();
	}

	public void RequestSendStamina(int userSeq, Action<bool> afterEvent = null)
	{
		var tempList = new List<int>();
		tempList.Add(userSeq);
		this.RequestSendStamina(tempList, afterEvent);
	}

	public void RequestSendStamina(List<int> friendUserSeqList, Action<bool> afterEvent = null)
	{
		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		var userSeqArray = new System.Collections.ArrayList();
		for(int i=0;i<friendUserSeqList.Count;i++)
		{
			userSeqArray.Add(friendUserSeqList[i]);
		}

		sendData.AddData("ToUserSeq", userSeqArray);

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.SendStamina, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	public void RequestGiveStamina(int targetSeq, Action<bool> afterEvent = null)
	{

		var sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.AddData("target_seq", targetSeq);

		var requestCount = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Friend.GiveStamina, sendData);
		this.SetProcessAfterEvent(requestCount, afterEvent);
	}

	void ReceiveSendStamina(Dictionary<string, object> receivedData)
	{
		if(receivedData.ContainsKey("friend") == true)
		{
			var arrayList = receivedData["friend"] as System.Collections.ArrayList;

			if(arrayList != null && SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIFriend.GetDefaultName()))
			{
				var ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIFriend.GetDefaultName()) as UIFriend;
				if(ui != null)
				{
					for(int i=0;i<arrayList.Count;i++)
					{
						ui.SendCoin(new FriendInfo(arrayList[i] as System.Collections.ArrayList));
					}	
				}
			}
		}
		SingletonBase<GameInfo>.Instance.SetMoney(receivedData, false);
	}

	void ReceiveGiveStamina(Dictionary<string, object> receivedData)
	{
	}
#endregion
}
