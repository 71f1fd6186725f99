/*
 * Builds fishing requests and applies their replies. RequestRewardItem turns a data-table row into
 * an item record, a money packet and a stamina cost, then hands them to RequestFishing, which adds
 * the user and hero sequences and sends request 20201. RequestConsumeBait sends the same request
 * shape to spend one bait. Replies return through Process to ReceiveFishing, which updates items,
 * stamina and money and tells FishingManager whether the reply was a bait consumption or a reward.
 */
using System.Collections;
using System.Collections.Generic;

using Constants.Networks;
using Constants.Networks.Protocols;
using Constants;

using CommandCallBack = System.Action<System.Collections.Generic.Dictionary<string, object>,System.Action>;

public class FishingProtocol : ProtocolBase
{
    public FishingProtocol()
    {
    }

    public override void Error( Dictionary<string, object> receivedData )
    {
        base.Error( receivedData );
    }

    /// <summary>
    /// Calls the base first, then turns the numeric command into the Fishing enum. Only
    /// Fishing.Fishing is dispatched, and other values fall through.
    /// </summary>
    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);

        Fishing protocol_enum =  (Fishing)(System.Convert.ToInt32(receivedData[ProtocolKey.Command]));

        switch( protocol_enum )
        {
        case Fishing.Fishing :
            ReceiveFishing(receivedData);
            break;
        }
    }

    /// <summary>
    /// Puts the payload under the keys ReceiveFishing reads back: resource, Item, money and
    /// current_stamina.
    /// </summary>
    public void RequestFishing( ArrayList resItemList,
                                ArrayList rewardItemList,
                                ArrayList moneyArray,
                                int stamina,
                                System.Action<bool> afterEvent = null)
    {
        Dictionary<string,object> pairs =
                                    Dic( ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
                                         ProtocolKey.CharacterSeq,SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );

        pairs.Add("resource",resItemList);
        pairs.Add("Item", rewardItemList);
        pairs.Add("money", moneyArray);
        pairs.Add("current_stamina", stamina);

        // Reward and bait requests share this request number, so replies are told apart by their
        // payload.
        NetworkManager.instance.SendRequest(20201, pairs);
    }

    /// <summary>
    /// Each column is unboxed straight to int, so stamina, herocoin, gold, gem and item must be
    /// stored as int.
    /// </summary>
    public void RequestRewardItem(int _getItemCode)
    {
        int              needstamina       = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_getItemCode, "stamina");
        int              fee_copper        = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_getItemCode, "herocoin");
        int              fee_gold          = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_getItemCode, "gold");
        int              fee_dollar        = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_getItemCode, "gem");
        int              itemseq           = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_getItemCode, "item");

        ArrayList        resItemList       = new ArrayList();
        ArrayList        rewardItemList    = new ArrayList();
        ArrayList        moneyArray        = null;

        // An item column of 0 or less grants no item, and rewardItemList is sent empty.
        if( 0 < itemseq )
        {
            ArrayList item = new ArrayList();

            // If an item is found for the hero with this code, its sequence fills the first slot;
            // otherwise 0 is sent.
            ItemBase itembase = SingletonBase<ItemManager>.Instance.FindItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemseq );
            if( null == itembase )
            {
                // Record layout: sequence, item code, 1, enhance level 1, then seven zeroed
                // fields.
                item.Add( 0 );
                item.Add( itemseq );
                item.Add( 1 );
                item.Add( 1 );            //// enhance level
                item.Add( 0 );            //// att
                item.Add( 0 );            //// magic
                item.Add( 0 );            //// def
                item.Add( 0 );            //// hp
                item.Add( 0 );            //// crit
                item.Add( 0 );            //// green
                item.Add( 0 );            //// enchantcount
            }
            else
            {
                item.Add( itembase._ItemSequence );
                item.Add( itemseq );
                item.Add( 1 );
                item.Add( 1 );            //// enhance level

                item.Add( 0 );            //// att
                item.Add( 0 );            //// magic
                item.Add( 0 );            //// def
                item.Add( 0 );            //// hp
                item.Add( 0 );            //// crit
                item.Add( 0 );            //// green
                item.Add( 0 );            //// enchantcount
            }
            
            rewardItemList.Add( item );
        }
        
        // The gem, gold and herocoin fees go in as fee_dollar, fee_gold and fee_copper, with a
        // fourth value of 0.
        moneyArray = MakeMoneyPaket( fee_dollar, fee_gold, fee_copper, 0);

        ProtocolManager.Instance.fishingProtocol.RequestFishing( resItemList, 
                                                                rewardItemList,
                                                                moneyArray,
                                                                needstamina );
        // The reward code is recorded only after the request has been handed to NetworkManager.
        SingletonBase<FishingManager>.Instance.SetGetITemCode(_getItemCode);
    }

    //--------------------------------------------------------
    /// <summary>
    /// 미끼 소모.
    /// </summary>
    public void RequestConsumeBait(int itemSeq)
    {
        Dictionary<string, object> pairs = Dic(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
                                               ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        ////           1. 아이템의 시퀀스
        ////				          2. 아이템을 변경시킬 숫자
        ArrayList baitResource = new ArrayList();
        baitResource.Add(itemSeq);
        baitResource.Add(1);
        ArrayList items = new ArrayList();
        items.Add(baitResource);

        // Filler record with 0 for sequence and code; ReceiveFishing creates an item only when
        // both are positive.
        ArrayList consumeItem = new ArrayList();
        consumeItem.Add(0);
        consumeItem.Add(0);
        consumeItem.Add(1);
        consumeItem.Add(0);
        consumeItem.Add(0);
        consumeItem.Add(0);
        consumeItem.Add(0);
        consumeItem.Add(0);
        consumeItem.Add(0);
        consumeItem.Add(0);
        consumeItem.Add(0);

        // Every fee and the stamina field are sent as 0.
        ArrayList moneyArray = MakeMoneyPaket(0, 0, 0, 0);
        pairs.Add("resource", items);
        pairs.Add("Item", consumeItem);
        pairs.Add("money", moneyArray);
        pairs.Add("current_stamina", 0);

        NetworkManager.instance.SendRequest(20201, pairs);
    }

    void ReceiveFishing( Dictionary<string, object> receivedData )
    {
        // isOK stays true unless a non-empty resource list arrives, and it decides whether
        // FishingManager is told a reward came in.
        bool isOK = true;

        int characterSeq = 0;
        // Falls back to character 0 when the reply has no character sequence; this value goes to
        // CreateAndAddItem.
        if( receivedData.ContainsKey(ProtocolKey.CharacterSeq) )
        {
            characterSeq = System.Convert.ToInt32(receivedData[ProtocolKey.CharacterSeq]);
        }

        if( receivedData.ContainsKey("resource") )
        {
            ArrayList resource = receivedData["resource"] as ArrayList;
            if ( 0 < resource.Count )
            {
                ArrayList resultResWrapper = resource[0] as ArrayList;

                int code        = System.Convert.ToInt32( resultResWrapper[0] );
                int changeCount = System.Convert.ToInt32( resultResWrapper[1] );

                // A resource entry marks the reply as a bait consumption: the flag is set and the
                // reward call below is skipped.
                SingletonBase<FishingManager>.Instance._isRecieveConsumeBait = true;
                isOK = false;
            }
        }

        if( receivedData.ContainsKey("Item") )
        {
            ArrayList totalItemWrapper = receivedData["Item"] as ArrayList;
            if ( 0 < totalItemWrapper.Count )
            {
                // Only the first item record is used. A record starting [0, 0, ...] fails the
                // check below and creates nothing.
                ArrayList             resultRewardItem = totalItemWrapper[0] as ArrayList;
                int                   itemSeq          = System.Convert.ToInt32( resultRewardItem[0] );
                int                   itemCode         = System.Convert.ToInt32( resultRewardItem[1] );

                if ( 0 < itemSeq && 0 < itemCode )
                {
                    ItemBase             itembase           = SingletonBase<ItemManager>.Instance.CreateAndAddItem( characterSeq, resultRewardItem );
                }
            }
        }

        if( receivedData.ContainsKey( "current_stamina") )
        {
            int resultCurrentStamina = System.Convert.ToInt32( receivedData["current_stamina"] );
            // A stamina of 0 or less is ignored, leaving the hero's stamina unchanged.
            if ( 0 < resultCurrentStamina )
            {
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaCount( resultCurrentStamina );
            }
        }

        // Money is applied from the whole reply on every path.
        SingletonBase<GameInfo>.Instance.SetMoney( receivedData, false );

        if( isOK )
        {
            // Reached only when no resource entry came back.
            SingletonBase<FishingManager>.Instance.RecieveRewardItem();
        }
    }
}
