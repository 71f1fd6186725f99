/*
 * Runs the megaphone event exchange. RequestMegaphoneEvent sends the user and hero sequences under
 * protocol 19001 without a callback, and Process routes the reply to ReceivedMegaphoneEvent. From
 * the reported participant count, the handler sets whether the chat manager treats the player as a
 * megaphone target. It also refreshes the hero's stamina from the same reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary> 이벤트 프로토콜에 대한 요청 및 응답 처리를 담당한다. </summary>
public class EventProtocol : ProtocolBase
{
    public EventProtocol()
    {

    }

    public override void Error( Dictionary<string, object> receivedData )
    {
        base.Error(receivedData);
    }

	public override void Process(Dictionary<string, object> receivedData) 
    {
        Constants.Networks.Protocols.Event protocol = ( Constants.Networks.Protocols.Event )Convert.ToInt32( receivedData[ Constants.Networks.ProtocolKey.Command ] );

        switch ( protocol)
        {
			case Constants.Networks.Protocols.Event.MegaphoneEvent:
				ReceivedMegaphoneEvent(receivedData);
			break;
        }
	}


    public void RequestMegaphoneEvent()
    {
        Dictionary<string, object> protocolParams = Dic( new object[]{ 
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, 
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq } );

        // The returned process key is not kept, so no after-event is attached to this request.
        NetworkManager.instance.SendRequest(19001, protocolParams);
    }

    /// <summary> '확성기 이벤트'요청 후 참여자 수에 대한 응답을 처리한다. </summary>
    private void ReceivedMegaphoneEvent(Dictionary<string, object> receivedData)
    {
        //1) 확성기 이벤트 참여자 수를 받는다.
        if (receivedData.ContainsKey("Count") == true)
        {
            int attendance = 0;
            // Count is parsed from its string form. A non-numeric value is ignored and the current
            // target setting stays as it was.
            if (int.TryParse(receivedData["Count"].ToString(), out attendance))
            {
                // The limit is inclusive: a count of 100 sets the target flag, while 101 clears
                // it.
                if (attendance <= 100)
                {
                    SingletonGameObjectBase<ChatManager>.Instance.SetMegaphoneTarget(true);
                }
                else
                {
                    SingletonGameObjectBase<ChatManager>.Instance.SetMegaphoneTarget(false);
                }
            }
        }

        // 스테미너 갱신.
        if (receivedData.ContainsKey("current_stamina") == true)
        {
            int staminaCount = 0;
            // Stamina is set and the property list refreshed only when the value parses as an
            // integer.
            if (int.TryParse(receivedData["current_stamina"].ToString(), out staminaCount))
            {                
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaCount(staminaCount);
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
            }
        }
    }
}
