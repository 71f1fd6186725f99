/*
 * Handles coupon redemption, a server-time query and the daily shop. The request methods build
 * parameters around the current hero, mostly show the loading indicator and chain its hiding onto
 * the caller's callback, then send under fixed protocol numbers. Process reads the reply's command
 * and routes it to the matching handler. Shop replies are decoded positionally and passed to
 * UITodayShop's static setters. Buy and refresh replies also update money through
 * GameInfo.SetMoney, and a refresh reply may add the received item directly or reload the
 * equipment tab from the server.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CouponProtocol : ProtocolBase
{
    public CouponProtocol()
    {
    }

    public override void Error( Dictionary<string, object> receivedData )
    {
        base.Error(receivedData);
    }

    public override void Process( Dictionary<string, object> receivedData )
    {
        base.Process( receivedData );

        Constants.Networks.Protocols.Coupon protocol = (Constants.Networks.Protocols.Coupon)Convert.ToInt32( receivedData[ Constants.Networks.ProtocolKey.Command ] );

        switch ( protocol )
        {
            case Constants.Networks.Protocols.Coupon.SysServerTime : ReceivedSysServerTime(receivedData); break;
            case Constants.Networks.Protocols.Coupon.Use: ReceivedUse(receivedData); break;
            case Constants.Networks.Protocols.Coupon.InformTodayShop: ReceivedInformTodayShop(receivedData); break;
            case Constants.Networks.Protocols.Coupon.BuyTodayShop: ReceivedBuyTodayShop(receivedData); break;
            case Constants.Networks.Protocols.Coupon.RefreshTodayShop : ReceivedRefreshTodayShop(receivedData); break;

        }
    }

    public void RequestSysServerTime(Action<bool> callback = null)
    {
        ProtocolData data = new ProtocolData();
        // Only the hero sequence is sent, with no loading indicator.
        data.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
        
        int processKey = NetworkManager.instance.SendRequest( 299997, data, true );
        SetProcessAfterEvent( processKey, callback );
    }

    private void ReceivedSysServerTime( Dictionary<string, object> receivedData )
    {
    }

	public void RequestUse( string coupon, System.Action<bool> callback = null )
    {
        // The indicator is shown first and hidden through the callback chain, so it covers the
        // whole request.
        UILoadingIndicator.Show(0);
        callback += this.HideLodingIndicator;

        ProtocolData data = new ProtocolData();

        // The server id comes from the server list's current selection. The SDK's app channel is
        // sent alongside it and the coupon code.
        data.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<ServerListManager>.Instance.CurSelectInfo.server_id );
        data.AddData("channel", NtUniSdk.Unity3d.SdkU3d.getAppChannel() );
        data.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
        data.AddData( "code", coupon );

        int processKey = NetworkManager.instance.SendRequest( 299998, data, true );
        SetProcessAfterEvent( processKey, callback );
    }

    private void ReceivedUse( Dictionary<string, object> receivedData)
    {
        // Success is reported with a fixed system popup, and the reply's contents are not read.
        UISystemPopUp.Show( new SystemPopupInfo( 920871001, null, UISystemPopUp.ButtonTextCode.OK ), false );
    }
 
    public void RequestInformTodayShop(Action<bool> afterEvent = null)
    {
        Dictionary<string, object> protocolParams = new Dictionary<string, object>();
        protocolParams.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolParams.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		UILoadingIndicator.Show( 0 );
		afterEvent += this.HideLodingIndicator;
        int process = NetworkManager.instance.SendRequest(17100, protocolParams);
        SetProcessAfterEvent(process, afterEvent);
    }

    private void ReceivedInformTodayShop(Dictionary<string, object> receivedData)
    {
        if( receivedData.ContainsKey("shop") == true )
        {
            // The shop entry is positional: 0 is the item sequence, 1 the code kept as a string
            // and 2 the count. Extra entries are ignored and missing ones keep 0, "" and 0, so
            // ["5"] yields (5, "", 0).
            ArrayList valueArray = receivedData[ "shop" ] as ArrayList;
            int itemSeq = 0;
            string itemCode = string.Empty;
            int itemCount = 0;

            // A shop value that is not an ArrayList still updates the UI, using all three
            // defaults.
            if (valueArray != null)
            {
                for (int i = 0; i < valueArray.Count; i++)
                {
                    switch (i)
                    {
                        case 0: itemSeq = Convert.ToInt32(valueArray[i]); break;
                        case 1: itemCode = valueArray[i].ToString(); break;
                        case 2: itemCount = Convert.ToInt32(valueArray[i]); break;
                    }
                }
            }

            UITodayShop.CallSetInform(itemSeq, itemCode, itemCount);
        }
    }
    
    public void RequestBuyTodayShop(int slotIndex, int itemSeq, int itemCode, int amount, int[] options, bool isAccumulated, ArrayList moneyArray, ArrayList moneyItemArray, Action<bool> afterEvent = null)
    {
        Dictionary<string, object> protocolParams = new Dictionary<string, object>();
        protocolParams.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolParams.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        protocolParams.Add("SlotIndex", slotIndex);

        // Item is laid out as [seq, code, amount, accumulated flag as 1 or 0, options...]. For
        // example, options {3, 0} with isAccumulated true gives [seq, code, amount, 1, 3, 0].
        ArrayList itemArray = new ArrayList();
        itemArray.Add(itemSeq);
        itemArray.Add(itemCode);
        itemArray.Add(amount);
        itemArray.Add(isAccumulated ? 1 : 0);

        for (int i = 0; i < options.Length; i++)
        {
            itemArray.Add(options[i]);
        }

        protocolParams.Add("Item", itemArray);
        // The money and money-item lists are sent exactly as the caller built them.
        protocolParams.Add("money", moneyArray);
        protocolParams.Add("MoneyItem", moneyItemArray);

		UILoadingIndicator.Show( 0 );
		afterEvent += this.HideLodingIndicator;
        int process = NetworkManager.instance.SendRequest(17200, protocolParams);
        SetProcessAfterEvent(process, afterEvent);
    }

    private void ReceivedBuyTodayShop(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey("BuyFlag") == true)
        {
             // The flag is converted to a string for the UI, whatever its original type.
             UITodayShop.CallSetBuyFlag(receivedData["BuyFlag"].ToString());
           
        }
        // Money is updated from every buy reply, with or without a BuyFlag.
        SingletonBase<GameInfo>.Instance.SetMoney(receivedData, false);
    }

    public void RequestRefreshTodayShop(int itemSeq, int itemCode, int itemAmount, int price, System.Action<bool> afterEvent = null)
    {
        Dictionary<string, object> protocolParams = new Dictionary<string, object>();
        protocolParams.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolParams.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        
        // An item payment takes priority: when itemSeq is positive the price is ignored. When
        // neither value is positive the method returns before showing the indicator, so nothing is
        // sent and afterEvent is never registered.
        if (itemSeq > 0)
        {
            ArrayList itemparam = new ArrayList();
            itemparam.Add(itemSeq);
            itemparam.Add(itemCode);
            itemparam.Add(itemAmount);

            // A new int[7] is all zeros, so the item entry is seq, code and amount followed by
            // seven 0 options, ten elements in all, with no accumulated flag as the buy request
            // has.
            int[] options = new int[7];

            for (int i = 0; i < options.Length; i++)
            {
                itemparam.Add(options[i]);
            }

            protocolParams.Add("Item", itemparam);
        }
        else if (price > 0)
        {
            // A price-only refresh pays with a money packet built from the price alone, with the
            // other three amounts set to 0.
            ArrayList moneyArray = MakeMoneyPaket(price, 0, 0, 0);
            protocolParams.Add("money", moneyArray);
        }
        else
        {
            return;
        }

		UILoadingIndicator.Show( 0 );
		afterEvent += this.HideLodingIndicator;
		
        int process = NetworkManager.instance.SendRequest(17300, protocolParams);
        SetProcessAfterEvent(process, afterEvent);
    }

    private void ReceivedRefreshTodayShop(Dictionary<string, object> receivedData)
    {
        int characterSeq = 0;
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.CharacterSeq) == true)
        {
            // This falls back to 0 when the reply has no character sequence. That value, not the
            // current hero, is used when adding a converted item.
            characterSeq = Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.CharacterSeq]);
        }

        if (receivedData.ContainsKey("Item") == true)
        {
            ArrayList itemArray = receivedData[ "Item"] as ArrayList;
            
            // An item array that converts locally is added directly. Otherwise the hero's
            // equipment tab is cleared and reloaded from the server, with a separate loading
            // indicator that the completion delegate hides.
            if (SingletonBase<ItemManager>.Instance.IsConvertItem(itemArray))
            {
                SingletonBase<ItemManager>.Instance.CreateAndAddItem(characterSeq, itemArray);
            }
            else
            {
                SingletonBase<ItemManager>.Instance.ClearTabItemList(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, InventoryCategory.Equip);
                UILoadingIndicator.Show(0);
                ProtocolManager.Instance.itemProtocol.RequestInformItems( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 
                    1, 
                    11,
                    delegate(bool obj) { UILoadingIndicator.Hide(); });
            }            

            // The character state UI is refreshed in both branches.
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
            
        }

        if (receivedData.ContainsKey("shop") == true)
        {
            // This uses the same positional decoding as the inform reply, so a refresh that
            // returns a new slot updates the shop display the same way.
            ArrayList valueArray = receivedData["shop"] as ArrayList;
            int itemSeq = 0;
            string itemCode = string.Empty;
            int itemCount = 0;

            if (valueArray != null)
            {
                for (int i = 0; i < valueArray.Count; i++)
                {
                    switch (i)
                    {
                        case 0: itemSeq = Convert.ToInt32(valueArray[i]); break;
                        case 1: itemCode = valueArray[i].ToString(); break;
                        case 2: itemCount = Convert.ToInt32(valueArray[i]); break;
                    }
                }
            }

            UITodayShop.CallSetInform(itemSeq, itemCode, itemCount);
        }

        // Money is updated on every refresh reply, after the item and shop parts.
        SingletonBase<GameInfo>.Instance.SetMoney(receivedData, false);
    }
}
