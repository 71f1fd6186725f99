/*
 * Sends the mail requests (list posts, accept one post, accept all posts, ask whether unread posts
 * exist) and applies the server's replies to game singletons. Each Request method packs the user,
 * server and hero identity into a ProtocolData, sends it through NetworkManager and hands the
 * returned value and the caller's callback to SetProcessAfterEvent. Replies come back through
 * Process, which picks a Received handler from the command code. The list handler and the
 * unread-count handler both write _IsExistUnreadPost, so the last of those replies decides its
 * value. The two accept handlers share one parsing path: overwrite currencies, add stamina, pass
 * the payload to ItemManager, refresh the post UI and play a sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Constants.Networks.Protocols;
using Constants.Networks;
using UIConstants;

public class PostProtocol : ProtocolBase
{
    /// <summary>
    /// Sent to the server as its int value under the "type" key by the list and accept requests, so
    /// Game goes out as 0 and Stamina as 1.
    /// </summary>
    public enum ListType
    {
        /// <summary>
        /// The Request methods send whatever ListType they are given without checking it, so None
        /// would go out as -1.
        /// </summary>
        None = -1,
        Game,
        Stamina,
        End,
    }

    /// <summary>
    /// Only entries above zero add to _UnreadPostCount.
    /// </summary>
    private List<int> _unreadPosts = new List<int>();

    //====================================================================================================
    #region override function
    //====================================================================================================
    public override void Process(Dictionary<string, object> receivedData)
    {
        // The base call runs before the command code is read from the same dictionary; a reply
        // with no Command key throws at the indexer below.
        base.Process(receivedData);

        // Convert.ToInt32 accepts a boxed number or a numeric string from the parsed reply, and
        // the result is cast to Post without a range check.
        Post protocol = (Post)System.Convert.ToInt32(receivedData[ProtocolKey.Command]);

        // A command code other than these four matches no case, so nothing beyond the base call
        // happens for that reply.
        switch (protocol)
        {
            case Post.InformPosts: ReceivedInforms(receivedData); break;
            case Post.UnReadPost: ReceivedUnReadCount(receivedData); break;
            case Post.AcceptPost: ReceivedAccept(receivedData); break;
            case Post.AcceptAllPosts: ReceivedAcceptAllPosts(receivedData); break;
        }
    }
    /// <summary>
    /// True when the latest list reply left at least one post in PostManager, or when the latest
    /// unread-count reply sent post_message_new equal to 1.
    /// </summary>
    public bool _IsExistUnreadPost { get; private set; }

    public int _UnreadPostCount
    {
        get
        {
            // Counts entries greater than zero, so zero and negative entries are skipped: for { 3,
            // 0, -1, 5 } the result is 2, and an empty list gives 0.
            int count = 0;
            for (int i = 0; i < _unreadPosts.Count; ++i)
            {
                if (0 < _unreadPosts[i])
                {
                    count++;
                }
            }

            return count;
        }
    }
    #endregion
    //====================================================================================================
    #region Request & Receive function - InformPosts
    /// <summary>
    /// 우편 목록을 요청한다.
    /// </summary>
    public void RequestInforms(ListType listType, System.Action<bool> afterEvent = null)
    {
        // Send
        ProtocolData sendData = new ProtocolData();
        // The same four identity fields open every request in this class; the hero sequence is
        // read from CharacterManager at send time.
        sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        sendData.AddData("type", (int)listType);
        // The indicator shown here is hidden by HideLodingIndicator, which is appended to
        // afterEvent next, so it stays up until that callback runs.
        UILoadingIndicator.Show(0f);

        // Recieve
        afterEvent += HideLodingIndicator;

        int retval = NetworkManager.instance.SendRequest((int)Post.InformPosts, sendData, true);
        // Adding to a null delegate yields just HideLodingIndicator, so afterEvent is not null
        // here; a caller's callback runs before the hide because multicast delegates invoke in the
        // order they were added.
        SetProcessAfterEvent(retval, afterEvent);
    }

    private void ReceivedInforms(Dictionary<string, object> receivedData)
    {
        // Throws KeyNotFoundException if the reply has no DataField entry; a value that is not a
        // dictionary becomes null and the handler returns without touching _IsExistUnreadPost.
        Dictionary<string, object> data = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (data == null)
        {
            return;
        }

        // 우편 리스트를 저장한다.
        if (data.ContainsKey("post_data"))
        {
            // A post_data value that is not an ArrayList returns early and leaves the flag
            // unchanged, while a reply without post_data skips the loop but still recomputes the
            // flag.
            ArrayList posts = data["post_data"] as ArrayList;
            if (posts == null)
            {
                return;
            }

            for (int i = 0; i < posts.Count; ++i)
            {
                // Entries that are not dictionaries are skipped one by one instead of aborting the
                // whole list.
                Dictionary<string, object> postData = posts[i] as Dictionary<string, object>;
                if (postData == null)
                {
                    continue;
                }

                // Each field is read with the indexer, so a post missing any of these keys throws
                // and stops the loop, with earlier posts of the reply already added.
                int idx = System.Convert.ToInt32(postData["idx"]);
                int userSeq = System.Convert.ToInt32(postData[ProtocolKey.UserSeq]);
                int characterSeq = System.Convert.ToInt32(postData[ProtocolKey.CharacterSeq]);
                int postCode = System.Convert.ToInt32(postData["post_code"]);
                int messageCode = System.Convert.ToInt32(postData["post_ment_code"]);
                // Unlike the numeric fields, this value is kept as an ArrayList and becomes null
                // when it is not a list.
                ArrayList messageValue = postData["post_ment_value"] as ArrayList;
                int giftType = System.Convert.ToInt32(postData["post_gift_type"]);
                int giftCode = System.Convert.ToInt32(postData["post_gift_code"]);
                int giftCount = System.Convert.ToInt32(postData["post_gift_count"]);
                int limitTime = System.Convert.ToInt32(postData["post_limit_time"]);
                PostInfo post = new PostInfo(idx, userSeq, characterSeq, postCode, messageCode, messageValue, giftType, giftCode, giftCount, limitTime);
                // After the loop the flag is set true if PostManager's list holds any post at all,
                // so it tracks whether posts are held rather than the read state of each.
                SingletonGameObjectBase<PostManager>.Instance.AddPost(post);
            }
        }

        // 읽지 않은 우편 갯수를 확인
        _IsExistUnreadPost = SingletonGameObjectBase<PostManager>.Instance._PostInfoList.Count > 0 ? true : false;
    }
    #endregion
    //====================================================================================================
    #region Request & Receive function - AcceptPost
    /// <summary>
    /// 지정한 우편을 수령하고 보상을 얻는다.
    /// </summary>
    public void RequestAccept(ListType listType, int postSeq, System.Action<bool> afterEvent)
    {
        // Send
        ProtocolData sendData = new ProtocolData();
        sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // The caller's postSeq is sent under post_idx together with the list type.
        sendData.AddData("post_idx", postSeq);
        sendData.AddData("type", (int)listType);
        UILoadingIndicator.Show(0f);

        // Recieve
        afterEvent += HideLodingIndicator;
        // Runs after the caller's callback and the indicator hide; on failure it returns, so
        // property values are refreshed only for a successful accept.
        afterEvent += (bool isSuccess) => {
            if (!isSuccess)
            {
                return;
            }

            SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
        };

        int retval = NetworkManager.instance.SendRequest((int)Post.AcceptPost, sendData, true);
        SetProcessAfterEvent(retval, afterEvent);
    }

    private void ReceivedAccept(Dictionary<string, object> receivedData)
    {
        // As in the list handler, a missing DataField throws; post_data is then read with the
        // indexer, so a data block without it throws as well.
        Dictionary<string, object> data = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (data == null)
        {
            return;
        }

        // 우편 수령 완료
        Dictionary<string, object> postData = data["post_data"] as Dictionary<string, object>;
        if (postData == null)
        {
            return;
        }

        // user_info and character_info are both optional, and only the keys actually present
        // inside them change local values.
        if (postData.ContainsKey("user_info"))
        {
            Dictionary<string, object> userInfo = postData["user_info"] as Dictionary<string, object>;
            // A null user_info aborts everything that follows. A missing "cash" key only skips
            // the gem update, as in the accept-all handler.
            if (userInfo == null)
            {
                return;
            }
            if (userInfo.ContainsKey("cash"))
            {
                int cash = System.Convert.ToInt32(userInfo["cash"]);
                SingletonBase<GameInfo>.Instance._userInfo.SetGem(cash);
            }
        }

        if (postData.ContainsKey("character_info"))
        {
            Dictionary<string, object> characterInfo = postData["character_info"] as Dictionary<string, object>;
            // A null character_info returns here, so item parsing, the post UI refresh and the
            // sound are all skipped for that reply.
            if (characterInfo == null)
            {
                return;
            }

            if (characterInfo.ContainsKey("gold"))
            {
                // Gold, hero coin and both powders are set to the server's totals rather than
                // added to the current amounts.
                int gold = System.Convert.ToInt32(characterInfo["gold"]);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(gold);
            }
            if (characterInfo.ContainsKey("hero_coin"))
            {
                int heroCoin = System.Convert.ToInt32(characterInfo["hero_coin"]);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(heroCoin);
            }
            if (characterInfo.ContainsKey("fairy_powder"))
            {
                int powder = System.Convert.ToInt32(characterInfo["fairy_powder"]);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_powder(powder);
            }
            if (characterInfo.ContainsKey("luxury_fairy_powder"))
            {
                int premiumPowder = System.Convert.ToInt32(characterInfo["luxury_fairy_powder"]);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_premiumPowder(premiumPowder);
            }

            // 스테미너
            if (characterInfo.ContainsKey("bonus_stamina"))
            {
                int bonusStamina = System.Convert.ToInt32(characterInfo["bonus_stamina"]);
                // Stamina is handled differently: the bonus is added to the current ticket count,
                // so 5 tickets and a bonus_stamina of 3 set the count to 8.
                int resultStamina = bonusStamina + (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaCount(resultStamina);
                // CommonReceive
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
            }
        }

        // 아이템 - CommonReceive
        SingletonBase<ItemManager>.Instance.ParseUpdateItemData(postData);

        // 우편 목록
        SingletonGameObjectBase<PostManager>.Instance.UIRefresh();

        //재화 획득 사운드
        UIContainerRoot.PlayUISound(UISound.effect_questcomplete);
    }
    #endregion
    //====================================================================================================
    #region Request & Receive function - AcceptAllPostItems
    /// <summary>
    /// 보유한 모든 우편을 수령한다.
    /// </summary>
    public void RequestAcceptAllPosts(ListType listType, System.Action<bool> afterEvent = null)
    {
        // Send
        ProtocolData sendData = new ProtocolData();
        // Only the list type is sent after the identity fields; unlike RequestAccept there is no
        // post_idx.
        sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        sendData.AddData("type", (int)listType);
        UILoadingIndicator.Show(0f);

        // Recieve
        afterEvent += HideLodingIndicator;
        // As with a single accept, property values are refreshed only when the callback reports
        // success, after the indicator hide.
        afterEvent += (bool isSuccess) => {
            if (!isSuccess)
            {
                return;
            }

            SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
        };

        int retval = NetworkManager.instance.SendRequest((int)Post.AcceptAllPosts, sendData, true);
        SetProcessAfterEvent(retval, afterEvent);
    }

    /// <summary>
    /// Parses the same reply shape as ReceivedAccept, with the same early returns for a null data,
    /// post_data, user_info or character_info.
    /// </summary>
    private void ReceivedAcceptAllPosts(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> data = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (data == null)
        {
            return;
        }

        // 우편 수령 완료
        Dictionary<string, object> postData = data["post_data"] as Dictionary<string, object>;
        if (postData == null)
        {
            return;
        }

        if (postData.ContainsKey("user_info"))
        {
            Dictionary<string, object> userInfo = postData["user_info"] as Dictionary<string, object>;
            if (userInfo == null)
            {
                return;
            }
            if (userInfo.ContainsKey("cash"))
            {
                int cash = System.Convert.ToInt32(userInfo["cash"]);
                SingletonBase<GameInfo>.Instance._userInfo.SetGem(cash);
            }
        }

        if (postData.ContainsKey("character_info"))
        {
            Dictionary<string, object> characterInfo = postData["character_info"] as Dictionary<string, object>;
            if (characterInfo == null)
            {
                return;
            }

            if (characterInfo.ContainsKey("gold"))
            {
                int gold = System.Convert.ToInt32(characterInfo["gold"]);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(gold);
            }
            if (characterInfo.ContainsKey("hero_coin"))
            {
                int heroCoin = System.Convert.ToInt32(characterInfo["hero_coin"]);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(heroCoin);
            }
            if (characterInfo.ContainsKey("fairy_powder"))
            {
                int powder = System.Convert.ToInt32(characterInfo["fairy_powder"]);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_powder(powder);
            }
            if (characterInfo.ContainsKey("luxury_fairy_powder"))
            {
                int premiumPowder = System.Convert.ToInt32(characterInfo["luxury_fairy_powder"]);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_premiumPowder(premiumPowder);
            }

            // 스테미너
            if (characterInfo.ContainsKey("bonus_stamina"))
            {
                int bonusStamina = System.Convert.ToInt32(characterInfo["bonus_stamina"]);
                // Stamina is added to the current tickets here too, but the property list is
                // refreshed only by the success callback set up in RequestAcceptAllPosts.
                int resultStamina = bonusStamina + (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaCount(resultStamina);
            }
        }

        // 아이템 - CommonReceive
        SingletonBase<ItemManager>.Instance.ParseUpdateItemData(postData);

        // 우편 목록
        SingletonGameObjectBase<PostManager>.Instance.UIRefresh();

        //재화 획득 사운드
        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
    }
    #endregion
    //====================================================================================================
    #region // Request & Receive function - UnReadCount
    /// <summary>
    /// 읽지 않은 우편 갯수를 확인 한다.
    /// </summary>
    public void RequestUnReadCount(System.Action<bool> afterEvent = null)
    {
        // Unlike the other requests, no loading indicator is shown and nothing is appended to
        // afterEvent, so a null afterEvent is passed on as null.
        ProtocolData sendData = new ProtocolData();
        sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int retval = NetworkManager.instance.SendRequest((int)Post.UnReadPost, sendData, true);
        SetProcessAfterEvent(retval, afterEvent);
    }

    private void ReceivedUnReadCount(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> data = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (data == null)
        {
            return;
        }

        // A reply without post_message_new leaves _IsExistUnreadPost as it was.
        if (data.ContainsKey("post_message_new"))
        {
            int postMsgNew = System.Convert.ToInt32(data["post_message_new"]);
            // Only the value 1 sets the flag; 0, 2 or any other number clears it.
            if (postMsgNew == 1)
            {
                _IsExistUnreadPost = true;
            }
            else
            {
                _IsExistUnreadPost = false;
            }
        }
    }
    #endregion
    //====================================================================================================
}
