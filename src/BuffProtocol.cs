/*
 * Sends buff requests (full list, single buff, purchase, batch update, delete) to the server and
 * applies the replies to BlessManager, GameInfo and the UI. Most requests carry the account user
 * sequence and the hero character sequence in a Dic-built dictionary and register the optional
 * callback through SetProcessAfterEvent. Process reads the Command entry as a Buff enum value and
 * routes the reply to its handler. Buff fields are read from the top level of each reply. Returned
 * buffs are [buffSeq, buffCode, buffValue, restTime] lists, while the purchase request sends the
 * same fields without the sequence.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BuffProtocol : ProtocolBase
{
	public BuffProtocol()
    { }
	#region OverrideFuctions

    public override void Error(Dictionary<string, object> receivedData)
    { }
    /// <summary>
    /// Base processing runs first. Command values not in the switch fall to the default case and
    /// are ignored.
    /// </summary>
    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);
        Constants.Networks.Protocols.Buff processCommand = (Constants.Networks.Protocols.Buff)System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);

        switch (processCommand)
        {
            case Constants.Networks.Protocols.Buff.InformBuffs: ReceiveInformBuffs(receivedData); break;
            case Constants.Networks.Protocols.Buff.InformBuff: ReceiveInformBuff(receivedData); break;
            case Constants.Networks.Protocols.Buff.BuyBuff: ReceiveBuyBuff(receivedData); break;
            case Constants.Networks.Protocols.Buff.UpdateBuffs: ReceiveUpdateBuffs(receivedData); break;
            case Constants.Networks.Protocols.Buff.DeleteBuff: ReceiveDeleteBuff(receivedData); break;
            default : break;
        }
    }
    #endregion

    #region Achievements
    public void RequestInformBuffs()
    {
        RequestInformBuffs(null);
    }

    public void RequestInformBuffs(System.Action<bool> afterEvent)
    {
        int userSeq = SingletonBase<GameInfo>.Instance._userInfo._Sequence;
        int charSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;

        Dictionary<string, object> data = Dic(new object[] {
            Constants.Networks.ProtocolKey.UserSeq, userSeq
            , Constants.Networks.ProtocolKey.CharacterSeq, charSeq
		});

        int requestID = NetworkManager.instance.SendRequest(7100, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }
    /// <summary>
    /// Builds the full buff list from Buff and hands it to SetBlessList in one call. Entries are
    /// read by position with no length check, so every entry must have at least four elements. When
    /// Buff is missing, nothing is changed.
    /// </summary>
    private void ReceiveInformBuffs(Dictionary<string, object> receivedData)
    {
		if(receivedData.ContainsKey("Buff"))
		{
			ArrayList alBuffs = receivedData["Buff"] as ArrayList;
			List<BlessInfo> blessList = new List<BlessInfo>();
			for(int i=0; i<alBuffs.Count; ++i)
			{
				ArrayList alOneBuff = alBuffs[i] as ArrayList;
				int buffSeq = System.Convert.ToInt32(alOneBuff[0]);
				int buffCode = System.Convert.ToInt32(alOneBuff[1]);
				float buffValue = System.Convert.ToSingle(alOneBuff[2]);
				int restTime = System.Convert.ToInt32(alOneBuff[3]);

				blessList.Add(new BlessInfo(buffSeq, buffCode, buffValue, restTime));
			}
			SingletonGameObjectBase<BlessManager>.Instance.SetBlessList(blessList);
		}
    }
    public void RequestInformBuff(int buffSeq)
    {
        RequestInformBuff(buffSeq, null);
    }
    public void RequestInformBuff(int buffSeq, System.Action<bool> afterEvent)
    {
        int userSeq = SingletonBase<GameInfo>.Instance._userInfo._Sequence;
        int charSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;

        Dictionary<string, object> data = Dic(new object[] {
            Constants.Networks.ProtocolKey.UserSeq, userSeq
            , Constants.Networks.ProtocolKey.CharacterSeq, charSeq
			, "BuffSeq", buffSeq
		});

        int requestID = NetworkManager.instance.SendRequest(7101, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }
    private void ReceiveInformBuff(Dictionary<string, object> receivedData)
    {
        //        Result Message
        //        Server->Client : { Buff : [Buff]
        //                       , ErrorCode : ErrorCode }
        //
        //        Description
        //        Buff : 개별버프 정보
        if (receivedData.ContainsKey("Buff"))
        {
        }
    }

	/// <summary>
	/// 거래소에서 버프를 구입한다.
	/// -> { UserSeq:UserSeq, CharSeq:CharacterSeq, Buff:Buff, money:money}
	/// -> Buff : [ BuffCode, BuffValue, RestTime] loot_code, value, end_time
	/// -> money : [ Cash, Money, Coin 0] {gem gold exp coin}
	/// -> { UserSeq:UserSeq, CharSeq:CharacterSeq, Buff:[BuffSeq, BuffCode, BuffValue, RestTime], money:money, ErrorCode:ErrorCode}
	/// -> Buff : [BuffSeq, BuffCode, BuffValue, RestTime] buff_seq, loot_code, value, end_time
	/// -> ErrorCode : 에러코드
	/// -> 타로션 킹스톤 에너지 코인
	/// </summary>
	/// <param name="buffCode">Buff code.</param>
	/// <param name="buffValue">Buff value.</param>
	/// <param name="restTime">Rest time.</param>
	/// <param name="gold">Gold.</param>
	/// <param name="gem">Gem.</param>
	/// <param name="afterEvent">After event.</param>
	public void RequestBuyBuff(int buffCode, float buffValue, int restTime, int gold, int gem, System.Action<bool> afterEvent = null)
	{
		// The buff goes out as [code, value, restTime] with no sequence; the reply supplies the
		// sequence. MakeMoneyPaket gets gem first, then gold, then two zeros, which is the reverse
		// of this method's gold, gem parameter order.
		int userSeq = SingletonBase<GameInfo>.Instance._userInfo._Sequence;
		int charSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;

		ArrayList buffInfoList = new ArrayList();
		buffInfoList.Add(buffCode);
		buffInfoList.Add(buffValue);
		buffInfoList.Add(restTime);
		ArrayList moneyInfoList = ProtocolBase.MakeMoneyPaket (gem, gold, 0, 0);
		
		Dictionary<string, object> data = Dic(new object[] {
			Constants.Networks.ProtocolKey.UserSeq, userSeq
			, Constants.Networks.ProtocolKey.CharacterSeq, charSeq
			, "Buff", buffInfoList	
			, "money", moneyInfoList
		});
		
		int requestID = NetworkManager.instance.SendRequest(7202, data);
		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// Stores the purchased buff through SetCashBuff. Money from the top level of the reply is then
	/// applied and the character state UI refreshed, even when no Buff key came back.
	/// </summary>
	private void ReceiveBuyBuff(Dictionary<string, object> receivedData)
	{
		if(receivedData.ContainsKey("Buff"))
		{
			ArrayList alBuff = receivedData["Buff"] as ArrayList;
			int buffSeq = System.Convert.ToInt32(alBuff[0]);
			int buffCode = System.Convert.ToInt32(alBuff[1]);
			float buffValue = System.Convert.ToSingle(alBuff[2]);
			int restTime = System.Convert.ToInt32(alBuff[3]);
			
			SingletonGameObjectBase<BlessManager>.Instance.SetCashBuff(new BlessInfo(buffSeq, buffCode, buffValue, restTime));
		}
		
		SingletonBase<GameInfo>.Instance.SetMoney(receivedData);
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}

    /// <summary>
    /// 버프 데이터를 갱신한다.
    /// </summary>
    /// <param name="userSeq"></param>
    /// <param name="charSeq"></param>
    /// <param name="useBlessList"> 버프 정보. 주의시 리스트에 Buff에 정보가 없어야 한다. </param>
    /// <param name="dropBlessSeqList"></param>
    /// <param name="afterEvent"></param>
    public void RequestUpdateBuffs(int userSeq, int charSeq, List<BlessInfo> useBlessList, List<int> dropBlessSeqList, System.Action<bool> afterEvent = null)
    {
        // The user and character sequences come from the parameters here, not from GameInfo and
        // CharacterManager.
        Dictionary<string, object> data = Dic(new object[] {
            Constants.Networks.ProtocolKey.UserSeq, userSeq
			, Constants.Networks.ProtocolKey.CharacterSeq, charSeq
        });
        
        // UseBuff and DropBuff are always added, as empty lists when the inputs are null or empty,
        // so both keys are always sent. Used buffs go as full four-field lists, and dropped buffs
        // as one-element lists; for example, drops 5 and 9 become [[5],[9]].
        ArrayList useBlessArray = new ArrayList();
        if (useBlessList != null && useBlessList.Count > 0)
        {
            for (int i = 0; i < useBlessList.Count; i++)
            {
                ArrayList temp = new ArrayList();
                temp.Add(useBlessList[i]._BuffSeq);
                temp.Add(useBlessList[i]._BuffCode);
                temp.Add(useBlessList[i]._BuffValue);
                temp.Add(useBlessList[i]._RestTime);
                
                useBlessArray.Add(temp);
            }
        }
        data.Add("UseBuff", useBlessArray);
        
        ArrayList dropBlessArray = new ArrayList();
        if (dropBlessSeqList != null && dropBlessSeqList.Count >0)
        {
            for (int i = 0; i < dropBlessSeqList.Count; i++)
            {
                ArrayList temp = new ArrayList();
                temp.Add(dropBlessSeqList[i]);
                dropBlessArray.Add(temp);
            }
        }
        data.Add("DropBuff", dropBlessArray);
        
        int requestID = NetworkManager.instance.SendRequest(7301, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }

    /// <summary>
    /// Each UseBuff entry is parsed field by field through ToString and TryParse. A missing field
    /// keeps its sentinel (-1, or -0.1 for the value). A field that is present but does not parse
    /// becomes 0, because TryParse resets its out value. An entry is kept only if seq, code and
    /// time are positive and the value is non-negative. Example: [12, 3001, 0.5, 600] is kept,
    /// while [12, 3001, 0.5] leaves time at -1 and is dropped.
    /// </summary>
    private void ReceiveUpdateBuffs(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey("UseBuff"))
        {
            ArrayList useBlessList = receivedData["UseBuff"] as ArrayList;
            List<BlessInfo> tempList = new List<BlessInfo>();
            if (useBlessList != null && useBlessList.Count > 0)
            {
                for (int i = 0; i < useBlessList.Count; i++)
                {
                    ArrayList oneBless = useBlessList[i] as ArrayList;
                    if (oneBless != null && oneBless.Count > 0)
                    {
                        int tempSeq = -1;
                        if (oneBless.Count > 0)
                        {
                            int.TryParse(oneBless[0].ToString(), out tempSeq);
                        }

                        int tempCode = -1;
                        if (oneBless.Count > 1)
                        {
                            int.TryParse(oneBless[1].ToString(), out tempCode);
                        }

                        float tempValue = -0.1f;
                        if (oneBless.Count > 2)
                        {
                            float.TryParse(oneBless[2].ToString(), out tempValue);
                        }

                        int tempTime = -1;
                        if (oneBless.Count > 3)
                        {
                            int.TryParse(oneBless[3].ToString(), out tempTime);
                        }

                        if (tempSeq > 0 && tempCode > 0 && tempValue >= 0.0f && tempTime > 0)
                        {
                            tempList.Add(new BlessInfo(tempSeq, tempCode, tempValue, tempTime));
                        }
                    }
                }
            }
            
            // UpdateBlesses runs whenever UseBuff is present, even with a list left empty by the
            // filtering.
            SingletonGameObjectBase<BlessManager>.Instance.UpdateBlesses(tempList);
        }
        
        // Drop entries are one-element lists. Only sequences that parse to a positive int are
        // passed to DelBlesses.
        if (receivedData.ContainsKey("DropBuff"))
        {
            ArrayList dropBless = receivedData["DropBuff"] as ArrayList;
            List<int> tempList = new List<int>();
            if (dropBless != null && dropBless.Count > 0)
            {
                for (int i = 0; i < dropBless.Count; i++)
                {
                    ArrayList oneBless = dropBless[i] as ArrayList;
                    if (oneBless != null && oneBless.Count > 0)
                    {
                        int tempSeq = 0;
                        if (int.TryParse(oneBless[0].ToString(), out tempSeq) && tempSeq > 0)
                        {
                            tempList.Add(tempSeq);
                        }
                    }
                }
            }
            
            SingletonGameObjectBase<BlessManager>.Instance.DelBlesses(tempList);
        }
		// The status bar refresh runs whether or not either key was present.
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer (UIPlayerStateBar.GetDefaultName ());
    }

    /// <summary>
    /// 키나 정복자 버프 사용시.
    /// </summary>
    /// <param name="buffSeq"> 삭제할 버프 번호 </param>
    /// <param name="afterEvent"></param>
    public void RequestDeleteBuff(int buffSeq) { RequestDeleteBuff(buffSeq, null); }
    /// <summary>
    /// Fills in the user and hero sequences from GameInfo and CharacterManager. The four-argument
    /// overload below lets a caller supply them instead.
    /// </summary>
    public void RequestDeleteBuff(int buffSeq, System.Action<bool> afterEvent)
    {
        RequestDeleteBuff(SingletonBase<GameInfo>.Instance._userInfo._Sequence
                        , SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq
                        , buffSeq
                        , afterEvent);
    }
    public void RequestDeleteBuff(int userSeq, int charSeq, int buffSeq, System.Action<bool> afterEvent)
    {
        Dictionary<string, object> data = Dic(new object[] {
            Constants.Networks.ProtocolKey.UserSeq, userSeq
            , Constants.Networks.ProtocolKey.CharacterSeq, charSeq
            , "BuffSeq", buffSeq
        });

        int requestID = NetworkManager.instance.SendRequest(7400, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }

    /// <summary>
    /// Deletion reuses DelBlesses with a one-element list that holds the returned BuffSeq. The
    /// status bar refreshes even when BuffSeq is absent.
    /// </summary>
    private void ReceiveDeleteBuff(Dictionary<string, object> receivedData)
    {
		if(receivedData.ContainsKey("BuffSeq"))
		{
			int delSeq = System.Convert.ToInt32(receivedData["BuffSeq"]);
			List<int> blessList = new List<int>();
			blessList.Add(delSeq);
			SingletonGameObjectBase<BlessManager>.Instance.DelBlesses(blessList);
		}
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIPlayerStateBar.GetDefaultName());
    }
    #endregion
}
