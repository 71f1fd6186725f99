/*
 * Turns a dictionary holding a past season's PvP summary into typed fields: participant count,
 * rank, point, rate, a ranker list and reward items. _IsValid is cleared when the dictionary is
 * null or any of the six top-level keys is missing. Fields whose key is absent keep their zero or
 * empty defaults. Bad nested entries are skipped and do not invalidate the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AsyncPvpPeriodReward
{
    public bool _IsValid = false;
    public int _Participant = 0;
    public int _Rank = 0;
    public int _Point = 0;
    public int _Rate = 0;
    public List<AsyncPvpInfo> _RankerList = new List<AsyncPvpInfo>();
    public UILastSeasonReward.SeasonReward _SeasonReward = new UILastSeasonReward.SeasonReward();

    public AsyncPvpPeriodReward(Dictionary<string, object> rewardDic)
    {
        // Starts true. Each missing key below clears it, but parsing carries on, so the fields
        // that are present are still filled.
        _IsValid = true;
        if (rewardDic != null)
        {
            if (rewardDic.ContainsKey("participant"))
            {
                // Convert.ToInt32 gives 0 for a null value and throws out of the constructor for a
                // value it cannot convert.
                _Participant = Convert.ToInt32(rewardDic["participant"]);
            }
            else
            {
                _IsValid = false;
            }

            if (rewardDic.ContainsKey("rank"))
            {
                _Rank = Convert.ToInt32(rewardDic["rank"]);
            }
            else
            {
                _IsValid = false;
            }

            if (rewardDic.ContainsKey("point"))
            {
                _Point = Convert.ToInt32(rewardDic["point"]);
            }
            else
            {
                _IsValid = false;
            }

            if (rewardDic.ContainsKey("rate"))
            {
                _Rate = Convert.ToInt32(rewardDic["rate"]);
            }
            else
            {
                _IsValid = false;
            }

            if (rewardDic.ContainsKey("ranker"))
            {
                // A ranker value that is not an ArrayList, or an empty list, leaves _RankerList
                // empty but keeps _IsValid true.
                ArrayList rankerList = rewardDic["ranker"] as ArrayList;

                if (rankerList != null && rankerList.Count > 0)
                {
                    for(int i = 0, count = rankerList.Count; i < count; i++)
                    {
                        // Entries that are not dictionaries reach AsyncPvpInfo as null; only infos
                        // that report _IsValid are kept.
                        AsyncPvpInfo rankerInfo = new AsyncPvpInfo(AsyncPvpInfo.InfoType.Challenge, rankerList[i] as Dictionary<string, object>);

                        if (rankerInfo._IsValid)
                        {
                            _RankerList.Add(rankerInfo);
                        }
                    }
                }
            }
            else
            {
                _IsValid = false;
            }

            if (rewardDic.ContainsKey("reward"))
            {
                Dictionary<string, object> rewardDetailDic = rewardDic["reward"] as Dictionary<string, object>;

                // Only the "item" list inside "reward" is read. A missing "item" key does not
                // clear _IsValid; only a missing "reward" key does.
                if (rewardDetailDic != null && rewardDetailDic.Count > 0 && rewardDetailDic.ContainsKey("item"))
                {
                    ArrayList rewardList = rewardDetailDic["item"] as ArrayList;

                    if (rewardList != null && rewardList.Count > 0)
                    {
                        for (int i = 0, count = rewardList.Count; i < count; i++)
                        {
                            Dictionary<string, object> rewardItemDic = rewardList[i] as Dictionary<string, object>;

                            if (rewardItemDic != null)
                            {
                                int itemCode = 0;

                                if (rewardItemDic.ContainsKey("code"))
                                {
                                    itemCode = Convert.ToInt32(rewardItemDic["code"]);
                                }

                                int itemCount = 0;

                                if (rewardItemDic.ContainsKey("count"))
                                {
                                    itemCount = Convert.ToInt32(rewardItemDic["count"]);
                                }

                                // Entries with a missing, zero or negative code or count are
                                // dropped, e.g. code 5 with count 0 is skipped.
                                if (itemCode > 0 && itemCount > 0)
                                {
                                    _SeasonReward.AddItem(itemCode, itemCount);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                _IsValid = false;
            }
        }
        else
        {
            // A null dictionary skips all parsing and leaves every field at its initializer value.
            _IsValid = false;
        }
    }
}
