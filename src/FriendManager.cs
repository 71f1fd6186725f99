/*
 * Keeps the client's friend lists (own friends, search results, incoming requests awaiting
 * confirmation, outgoing requests and online friends) and turns user actions into friend protocol
 * requests. Local lists are usually changed at the same time the request is sent. Server results
 * come back through callbacks that show popups and refresh the friend UI. Two timers advanced in
 * Update poll the server for friend changes and ask for the server time. Deletion and stamina-send
 * counters are set from outside and checked here before a request goes out.
 */
using UnityEngine;
using System.Collections.Generic;


public class FriendManager : SingletonGameObjectBase<FriendManager> {

	#region Constructor / Initializer
	public FriendManager()
	{
		_MyFriendList = new MyFriendList();
		_SearchCharacterList = new SearchCharacterList();
		_WaitConfirmFirendList = new WaitConfirmFriendList();
		_RequestedFriendshipList = new RequestedFirendList();		
		_OnlineGameFriendList = new OnlineGameFriendList();

		// The timers are built with 60 and 10 * 60 (600) alongside their callbacks. Update
		// advances them, and that is how SendUpdateProtocol and SendSysServerTime get invoked.
		_sendUpdateProtocolTimer = new TimedUpdater (60f, SendUpdateProtocol);
		_sysServerTimer = new TimedUpdater (10 * 60f, SendSysServerTime);

        _npaFriendList = new List<long>();
	}
	#endregion

    #region Fields
    public  List<long> _npaFriendList;
    #endregion


    #region Properties
    public MyFriendList _MyFriendList { get; protected set; }
    public SearchCharacterList _SearchCharacterList { get; protected set; }
    public WaitConfirmFriendList _WaitConfirmFirendList { get; protected set; }
    public RequestedFirendList _RequestedFriendshipList { get; protected set; }
	public OnlineGameFriendList _OnlineGameFriendList { get; protected set; }

    /// <summary>
    /// Starts at 50 until SetSendFriendCount overwrites it.
    /// </summary>
    public int _MaxSendFriendCount = 50;

    protected float _LatestTimeStart         = 0f;
	/// <summary>
	/// Whole seconds since SetLatestCheckTime, rounded to nearest by Convert.ToInt32. For example,
	/// start 10.0 and clock 12.6 give 3.
	/// </summary>
	public int _LatestTime { get { return System.Convert.ToInt32(Time.realtimeSinceStartup - _LatestTimeStart); } }
    
	#endregion


	#region Server Protocol Sender
	protected TimedUpdater _sendUpdateProtocolTimer;
	protected TimedUpdater _sysServerTimer;

	void Update()
	{
		if(null != _sendUpdateProtocolTimer)
			_sendUpdateProtocolTimer.Update ();

		if(null != _sysServerTimer)
			_sysServerTimer.Update ();
	}

	void SendUpdateProtocol()
	{
		// When the server reports a change, the friend screen is reset to the Friend tab and the
		// village menu's count is refreshed. A false result does nothing.
		ProtocolManager.Instance.friendProtocol.RequestCheckChange (delegate(bool obj) {
			if(obj)
			{
				UIFriend.CallSetFromState( UIFriend.FriendState.Friend );
                UIVillageMenu.RefreshFriendCount();
            }
        });
	}

	void SendSysServerTime()
	{
		ProtocolManager.Instance.couponProtocol.RequestSysServerTime (null);
	}
	#endregion


	#region Data State Methods
	public void SetLatestCheckTime()
	{
		_LatestTimeStart = Time.realtimeSinceStartup;
	}

    public void SetMaxFriendCount(int count)
    {
        _MaxFriendCount = count;        
    }
    /// <summary>
    /// Defaults to 0 until SetMaxFriendCount is called. With 0 friends, the &gt;= checks then
    /// already treat the list as full.
    /// </summary>
    public int _MaxFriendCount { get; protected set; }
    
    public int _CurrentMyFriendCount
    {
        get { return _MyFriendList._friendCount; }
    }
    
    public void SetCurrentDelFirendCount(int curCount)
    {
        _CurDelFriendCount = curCount;
    }
    public int _CurDelFriendCount { get; protected set; }

    public void SetDelFriendCount(int curCount, int maxCount)
    {
        _CurDelFriendCount = curCount;
        _MaxDelFriendCount = maxCount;
    }

    public int _MaxDelFriendCount { get; protected set; }

    public void SetSendFriendCount(int curCount, int maxCount)
    {
        _CurSendFriendCount = curCount;
        _MaxSendFriendCount = maxCount;
    }
    public int _CurSendFriendCount { get; protected set; }

    #endregion


    #region State Change Methods : Server
    
    public void RequestFriendship(int userSeq)
    {
        List<int> userSeqList = new List<int>();
        userSeqList.Add(userSeq);
        RequestFriendship(userSeqList);
    }

    public void RequestFriendship(List<int> userSeqList)
    {
        
        ProtocolManager.Instance.friendProtocol.RequestInvite(userSeqList, delegate(bool obj)
        {

            // Only on success are the invited seqs checked, and each gets a popup matching its
            // current local state.
            if (obj == true)
            {
                //check result
                SingletonGameObjectBase<FriendManager>.Instance.CheckFriendShipAfterInform(userSeqList);
            }

        });                
    }

    public void CheckFriendShipAfterInform(List<int> userSeqList)
    {
        if (null == userSeqList || userSeqList.Count <= 0)
            return;

        // GetFriendshipState checks own friends first, then requests awaiting confirmation, then
        // outgoing requests, so a seq in several lists reports the first match. None shows
        // nothing. The default branch shows the full-list popup only when the friend count has
        // reached _MaxFriendCount.
        for(int i=0; i< userSeqList.Count; i++)
        {
            FriendshipState friendshipState = GetFriendshipState(userSeqList[i]);

            switch (friendshipState)
            {
                case FriendshipState.None:
                    break;

                case FriendshipState.MyFriend:
                    {
                        SystemPopupInfo info = new SystemPopupInfo(920821302, null, UISystemPopUp.ButtonTextCode.OK);
                        UISystemPopUp.Show(info);
                    }
                    break;

                case FriendshipState.RequestedFriendship:
                    {
                        SystemPopupInfo info = new SystemPopupInfo(920821207, null, UISystemPopUp.ButtonTextCode.OK);
                        UISystemPopUp.Show(info);
                    }
                    break;

                case FriendshipState.WaitFriendship:
                    {
                        // The copy is needed because the delegate runs after the loop, when i
                        // equals the list count. Reading userSeqList[i] inside the delegate would
                        // use that final index.
                        int tmp = userSeqList[i];
                        SystemPopupInfo info = new SystemPopupInfo(920821208, delegate() {
                            SingletonGameObjectBase<FriendManager>.Instance.ConfirmFriendship(tmp);
                        }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel);
                        UISystemPopUp.Show(info);
                    }
                    break;

                default:
                    {
                        if (_CurrentMyFriendCount >= _MaxFriendCount)
                        {
                            SystemPopupInfo info = new SystemPopupInfo(920821202, null, UISystemPopUp.ButtonTextCode.OK);
                            UISystemPopUp.Show(info);
                        }
                    }
                    break;
            }
        }
    }
    
    public void RefreshMyFriend()
    {
        _MyFriendList.ClearList();
        ProtocolManager.Instance.friendProtocol.RequestGetFriendList();
    }
    
    public void RefreshWaitConfirmFriendship(System.Action<bool> afterEvent = null)
    {
        _WaitConfirmFirendList.ClearList();
        ProtocolManager.Instance.friendProtocol.RequestInformWait(afterEvent);           
    }

    public void ConfirmFriendship(int charSeq)
    {
        // Accepting is refused locally with a popup when the friend count is at or above the max.
        // In that case no request is sent.
        if (_CurrentMyFriendCount >= _MaxFriendCount)
        {
            SystemPopupInfo info = new SystemPopupInfo(920821202, null, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info);
            return;
        }

        ProtocolManager.Instance.friendProtocol.RequestCreate(charSeq, delegate(bool obj) {
            if(obj)
            {
                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_accept);
                // On success, the seq leaves the waiting list and the friend UI and village count
                // are refreshed.
                SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.RemoveFriend(charSeq);
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
                UIVillageMenu.RefreshFriendCount();
            }
        });        
    }    

    public void RecieveConfirmFriendship(int charSeq)
    {
        // Moves an entry from the waiting list to the friend list, and ignores a seq that is not
        // waiting. The FriendInfo overload adds the entry without that check and removes it by its
        // _CharSeq.
        FriendInfo info = _WaitConfirmFirendList.GetFriend(charSeq);
        if( null == info)
        {
            return;
        }
        _MyFriendList.AddFriend(info);
        _WaitConfirmFirendList.RemoveFriend(charSeq);
    }

    public void RecieveConfirmFriendship(FriendInfo friendInfo)
    {
        _MyFriendList.AddFriend(friendInfo);
        _WaitConfirmFirendList.RemoveFriend(friendInfo._CharSeq);
    }

    /// <summary>
    /// Only FriendInvite is evaluated, and it is true while at least one request awaits
    /// confirmation. Every other alert type returns false.
    /// </summary>
    public bool IsAlert(Constants.AlertType alertType)
    {
        bool retValue = false;

        switch (alertType)
        {
            case Constants.AlertType.FriendInvite:
                if(_WaitConfirmFirendList._friendCount > 0)
                {
                    retValue = true;
                }
                break;
        }

        return retValue;
    }

    public void DelFirend(int charSeq)
    {
        // The counter is raised and the friend removed locally before the request, without waiting
        // for a result. For example, cur 2 with max 3 allows this delete, and the next attempt
        // shows the limit popup.
        if (_CurDelFriendCount< _MaxDelFriendCount)
        {
            _CurDelFriendCount++;
            SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.RemoveFriend(charSeq);
            ProtocolManager.Instance.friendProtocol.RequestDeleteFriend( new int[]{ charSeq } );
        }
        else
        {
            SystemPopupInfo info = new SystemPopupInfo(920815008, null, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info);
        }
    }

    public void CancelRequestedFriendship(int charSeq)
    {
        // Cancel and refuse both drop the local entry first, then notify the server without a
        // result callback.
        _RequestedFriendshipList.RemoveFriend(charSeq);
        ProtocolManager.Instance.friendProtocol.RequestCancelFriendship(charSeq);
    }

    public void RefusalWaitFriendship(int charSeq)
    {
        _WaitConfirmFirendList.RemoveFriend(charSeq);
        ProtocolManager.Instance.friendProtocol.RequestRefuse(charSeq);
    }

    public FriendshipState GetFriendshipState(int charSeq)
    {
        if (_MyFriendList.IsExistFriend(charSeq))
        {
            return FriendshipState.MyFriend;
        }
        else if (_WaitConfirmFirendList.IsExistFriend(charSeq))
        {
            return FriendshipState.WaitFriendship;
        }
        else if (_RequestedFriendshipList.IsExistFriend(charSeq))
        {
            return FriendshipState.RequestedFriendship;
        }
        else
        {
            return FriendshipState.None;
        }
    }

    public void SendStaminaAll()
    {
        // Only an exact match with the cap stops here. A count above the cap reaches the loop,
        // selects nobody and ends at the popup for zero targets.
        if (_CurSendFriendCount == _MaxSendFriendCount)
        {
            SystemPopupInfo info = new SystemPopupInfo(920815004, null, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info);
            return;
        }

        List<FriendInfo> friendInfoList = _MyFriendList.GetList(FriendListBase.SortType.Name);

        List<int> sendList = new List<int>();

        int sendAvailableFriendCount = 0;

        if (friendInfoList.Count > 0)
        {
            for (int i = 0; i < friendInfoList.Count; i++)
            {
                // A friend qualifies once more whole seconds have passed since _StartTime than
                // _RestTime. For example, rest 3600, start 100 and clock 3800.5 give 3700 elapsed,
                // so the friend qualifies.
                if (friendInfoList[i]._RestTime < (int)(Time.realtimeSinceStartup - friendInfoList[i]._StartTime))
                {
                    // Friends are taken until the current count plus the selected count reaches
                    // the cap. With cur 48 and max 50, two are taken and the loop breaks at the
                    // third.
                    if (sendAvailableFriendCount + _CurSendFriendCount < _MaxSendFriendCount)
                    {
                        sendList.Add(friendInfoList[i]._CharSeq);
                        sendAvailableFriendCount++;                       
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        // The selection count only decides whether a request is sent. The request itself passes
        // -1, and its callback plays the success popup and sound.
        if (sendAvailableFriendCount == 0)
        {
            SystemPopupInfo info = new SystemPopupInfo(920815021, null, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info);
            return;
        }

        ProtocolManager.Instance.friendProtocol.RequestGiveStamina( -1, delegate(bool obj) {

            if (obj == true )
            {
                SystemPopupInfo info = new SystemPopupInfo(920815020, null, UISystemPopUp.ButtonTextCode.OK);
                UISystemPopUp.Show(info);
                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_send);
            }
        });
        
    }

    #endregion


    #region NPA Friends
    public void ClearNPAFriends()
    {
        _npaFriendList.Clear();
    }
    public void AddNPAFriend(long npsn)
    {
        // Keeps npsn values unique, using a linear Contains scan.
        if (_npaFriendList.Contains(npsn) == false)
        {
            _npaFriendList.Add(npsn);
        }
    }
    #endregion

    public int FriendClassCode(int friendCharacterSeq)
    {
        // Linear search by _CharSeq over the friend list. It returns 0 when the list is null or no
        // friend matches, so a missing friend looks the same as class code 0.
        int classCode = 0;
        List<FriendInfo> list = null;
        if (null != _MyFriendList)
        {
            list = _MyFriendList.GetList(FriendListBase.SortType.Name);

            foreach (var info in list)
            {
                if (info._CharSeq == friendCharacterSeq)
                {
                    classCode = info._ClassCode;
                    break;
                }
            }
        }

        return classCode;
    }
}
