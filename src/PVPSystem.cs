/*
 * Keeps PVP state for the client in one PVPManager singleton: the player's own record, entry
 * counts and settlement window, ranking lists, season data and the match server address, all
 * reached through PVPSystem's static properties. The parser classes read string-keyed response
 * dictionaries into these Info objects, filling the instance passed in and returning that same
 * instance. The friend receiver handles friendly-match invites: once RequestInformFriendlyPVP
 * calls back, it records the target, opens a waiting room and, on the inviting side, sends a PVP
 * request. That request reads PVPSystem.Server when the callback runs, so the server fields should
 * be set before then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class PVPSystem
{
    public class Info
    {
        public class Self
        {
            public int _elo = 0;
            public int _rank = 0;
            public int _win = 0;
            public int _lose = 0;
            public int _totalPlayCount = 0;
            public int _winnings = 0;
            public int _matchingPoint = 0;
            /// <summary>
            /// Stays null until something assigns it; RewardDicParse builds a dictionary of this
            /// shape, mapping an integer key to a completed flag.
            /// </summary>
            public Dictionary<int, bool> _gradeRewardDic = null;
        }

        public class EnteringState
        {
            public int _maxEnterCount = 0;
            /// <summary>
            /// Set by EnteringStateParser as ticket_limit minus ticket, so it is not kept in step
            /// with _maxEnterCount on its own.
            /// </summary>
            public int _remainEnterCount = 0;
            public bool _isSettlementing = false;
            /// <summary>
            /// Holds the settlement start string with its last three characters removed by
            /// EnteringStateParser.
            /// </summary>
            public string _settlementStartTime = null;
            public string _settlementEndTime = null;
        }

        public class Ranker
        {
            public int _userSeq = 0;
            public int _charSeq = 0;
            public int _charCode = 0;
            public string _name = null;
            public int _levelCode = 0;
            public int _paragonLevelCode = 0;
            public int _vipCode = 0;
            public int _score = 0;
            public int _rank = 0;

            /// <summary>
            /// Overwrites every field at once; RankerParser.Parse calls it so one instance can be
            /// refilled from new response data.
            /// </summary>
            public void Initialize(int userSeq, int charSeq, int charCode, string name, int levelCode, int paragonLevelCode, int vipCode, int score, int rank)
            {
                _userSeq = userSeq;
                _charSeq = charSeq;
                _charCode = charCode;
                _name = name;
                _levelCode = levelCode;
                _paragonLevelCode = paragonLevelCode;
                _vipCode = vipCode;
                _score = score;
                _rank = rank;
            }
        }

        public class SpecialRanker : Ranker
        {
            /// <summary>
            /// Filled from SpecialRankType2RewardCode, so it is 0 for any rank type outside the
            /// three known ones.
            /// </summary>
            public int _rankingRewardCode = 0;
        }

        public class Season
        {
            public int _totalUserCount = 0;
            public int _remainDay = 0;
        }

        public class Server
        {
            public ushort _port = 0;
            /// <summary>
            /// Starts as an empty string and port 0 until something fills it, and those values are
            /// what RequestPVP receives if nothing has.
            /// </summary>
            public string _ip = string.Empty;
        }
    }

    public class EventReceiver
    {
        public FriendPVPReceiver _friendPvpReceiver = new FriendPVPReceiver();

        public class FriendPVPReceiver
        {
            /// <summary>
            /// Runs the setup inside the RequestInformFriendlyPVP callback, so nothing happens
            /// locally until that request answers.
            /// </summary>
            public void OnPVPInvite(string targetName, int targetSeq)
            {
                ProtocolManager.Instance.modeProtocol.RequestInformFriendlyPVP((bool isSuccessFriendlyPVP) =>
                {
                    var myInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
                    SingletonGameObjectBase<PVPNetManager>.Instance.matchingTargetSeq = targetSeq;
                    var waitingRoom = UIModePvpWaitRoom.Create(PVPNetManager.PlayType.Target);
                    waitingRoom.SetWaitTarget(targetName);
                    PVPSystem.Info.Server serverInfo = PVPSystem.Server;

                    // Sends the hero's name, the first two level values, class code, Gs value and
                    // character sequence, plus the stored server ip and port and the account
                    // sequence, to the named target over the channel client.
                    SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPVP(targetName, myInfo._Name, myInfo._Levels[0]._Value, myInfo._Levels[1]._Value, myInfo._CharacterClassCode, myInfo._Gs._Value, myInfo._Sequence, serverInfo._ip, serverInfo._port, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
                });
            }
            /// <summary>
            /// Does the same target and waiting-room setup as OnPVPInvite but sends no RequestPVP.
            /// </summary>
            public void OnPVPInvited(string targetName, int targetSeq)
            {
                ProtocolManager.Instance.modeProtocol.RequestInformFriendlyPVP((bool isSuccessFriendlyPVP) =>
                {
                    var myInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
                    SingletonGameObjectBase<PVPNetManager>.Instance.matchingTargetSeq = targetSeq;
                    var waitingRoom = UIModePvpWaitRoom.Create(PVPNetManager.PlayType.Target);
                    waitingRoom.SetWaitTarget(targetName);
                });
            }
        }
    }

    /// <summary>
    /// Owns one instance of each Info object for the whole client; the static properties on
    /// PVPSystem all go through SingletonBase&lt;PVPManager&gt;.Instance.
    /// </summary>
    public class PVPManager : SingletonBase<PVPManager>
    {
        PVPSystem.Info.Self _self = new Info.Self();
        PVPSystem.Info.EnteringState _enteringState = new Info.EnteringState();
        List<Info.Ranker> _rankerList = new List<PVPSystem.Info.Ranker>();
        List<Info.Ranker> _friendList = new List<PVPSystem.Info.Ranker>();
        List<Info.SpecialRanker> _specialRankerList = new List<PVPSystem.Info.SpecialRanker>();
        PVPSystem.Info.Season _season = new PVPSystem.Info.Season();
        PVPSystem.Info.Server _server = new PVPSystem.Info.Server();
        PVPSystem.EventReceiver _eventReceiver = new PVPSystem.EventReceiver();

        public Info.Self Self
        {
            get
            {
                return _self;
            }
            private set { }
        }

        public Info.EnteringState EnteringState
        {
            get
            {
                return _enteringState;
            }
            private set { }
        }

        public List<Info.Ranker> RankerList
        {
            get
            {
                return _rankerList;
            }
            // Replaces the list reference, so code holding the old list keeps seeing the old
            // contents.
            set
            {
                _rankerList = value;
            }
        }

        public List<Info.Ranker> FriendList
        {
            get
            {
                return _friendList;
            }
            set
            {
                _friendList = value;
            }
        }

        public List<Info.SpecialRanker> SpecialRankerList
        {
            get
            {
                return _specialRankerList;
            }
            set
            {
                _specialRankerList = value;
            }
        }

        public Info.Season Season
        {
            get
            {
                return _season;
            }
            set { }
        }

        public Info.Server Server
        {
            get
            {
                return _server;
            }
            set { }
        }

        public EventReceiver EventReceiver
        {
            get
            {
                return _eventReceiver;
            }
            set { }
        }
    }

    public class EnteringStateParser
    {
        /// <summary>
        /// Mutates and returns the given instance. A missing ticket or ticket_limit counts as 0:
        /// ticket 2 and limit 5 give remain 3, max 5, while a missing ticket with limit 5 gives
        /// remain 5. A ticket above the limit gives a negative remain, for example 6 and 5 give -1.
        /// </summary>
        public static PVPSystem.Info.EnteringState Parse(PVPSystem.Info.EnteringState enteringStateInfo, Dictionary<string, object> data)
        {
            var entryCnt = 0;
            if (data.ContainsKey("ticket")) entryCnt = Convert.ToInt32(data["ticket"]);
            var maxCnt = 0;
            if (data.ContainsKey("ticket_limit")) maxCnt = Convert.ToInt32(data["ticket_limit"]);

            enteringStateInfo._remainEnterCount = maxCnt - entryCnt;
            enteringStateInfo._maxEnterCount = maxCnt;

            // Only the value 1 means settling; any other number gives false, and a missing key
            // leaves the earlier flag as it was.
            if (data.ContainsKey("settlement")) enteringStateInfo._isSettlementing = Convert.ToInt32(data["settlement"]) == 1;
            if (data.ContainsKey("settlement_time"))
            {
                var settlementTimeDic = data["settlement_time"] as Dictionary<string, object>;
                // A settlement_time that is not a dictionary is skipped, but if it is one, both
                // start and end must be present as strings at least three characters long, or the
                // indexer or Remove throws.
                if (settlementTimeDic != null)
                {
                    var startTime = settlementTimeDic["start"] as string;
                    // Keeps all but the final three characters, so an 8-character string comes out
                    // with its first 5.
                    enteringStateInfo._settlementStartTime = startTime.Remove(startTime.Length - 3, 3);
                    var endTime = settlementTimeDic["end"] as string;
                    enteringStateInfo._settlementEndTime = endTime.Remove(endTime.Length - 3, 3);
                }
            }

            return enteringStateInfo;
        }
    }

    public class RankerParser
    {
        /// <summary>
        /// Every listed key must be present or the dictionary indexer throws KeyNotFoundException;
        /// Convert.ToInt32 accepts boxed numbers or numeric strings.
        /// </summary>
        public static PVPSystem.Info.Ranker Parse(PVPSystem.Info.Ranker rankerInfo, Dictionary<string, object> data)
        {
            rankerInfo.Initialize(
                Convert.ToInt32(data[Constants.Networks.ProtocolKey.UserSeq]),
                Convert.ToInt32(data[Constants.Networks.ProtocolKey.CharacterSeq]),
                Convert.ToInt32(data["character_code"]),
                (string)data["character_name"],
                Convert.ToInt32(data["character_level_code"]),
                Convert.ToInt32(data["character_paragon_code"]),
                Convert.ToInt32(data["vip_code"]),
                Convert.ToInt32(data["point"]),
                Convert.ToInt32(data["rank"])
            );
            return rankerInfo;
        }

        /// <summary>
        /// Maps the three known rank types to fixed reward codes; any other string, including null,
        /// returns 0.
        /// </summary>
        public static int SpecialRankType2RewardCode(string specialRankType)
        {
            switch (specialRankType)
            {
                case "victory":
                    return 780102001;
                case "defeat":
                    return 780102002;
                case "max_victory":
                    return 780102003;
            }
            return 0;
        }

        public static PVPSystem.Info.SpecialRanker SpecialParse(PVPSystem.Info.SpecialRanker rankerInfo, string specialRankType, Dictionary<string, object> data)
        {
            // Fills the shared Ranker fields first, then adds the reward code for the given rank
            // type.
            Parse(rankerInfo, data);
            rankerInfo._rankingRewardCode = SpecialRankType2RewardCode(specialRankType);
            return rankerInfo;
        }
        public static Dictionary<int, bool> RewardDicParse(Dictionary<string, object> data)
        {
            // Returns null when data is null or when advance is not a dictionary, but a missing
            // advance key throws from the indexer.
            if (data == null) return null;
            var advDic = data["advance"] as Dictionary<string, object>;
            if (advDic == null) return null;

            Dictionary<int, bool> rewardDic = new Dictionary<int, bool>();
            foreach (var v in advDic)
            {
                // Each key is a string turned into an int, so two keys that convert to the same
                // number, such as "1" and "01", make Add throw.
                int key = Convert.ToInt32(v.Key);
                // Value 1 marks the reward as completed; any other number, such as 0 or 2, gives
                // false.
                bool isCompleted = Convert.ToInt32(v.Value) == 1;
                rewardDic.Add(key, isCompleted);
            }
            return rewardDic;
        }
    }

    /// <summary>
    /// Resolves the singleton on every access, so all the static properties below share one
    /// PVPManager.
    /// </summary>
    public static PVPSystem.PVPManager Manager
    {
        get
        {
            return SingletonBase<PVPSystem.PVPManager>.Instance;
        }
    }

    public static PVPSystem.Info.Self Self
    {
        get
        {
            return Manager.Self;
        }
    }

    public static PVPSystem.Info.EnteringState EnteringState
    {
        get
        {
            return Manager.EnteringState;
        }
    }

    public static List<PVPSystem.Info.Ranker> RankerList
    {
        get
        {
            return Manager.RankerList;
        }
        set
        {
            Manager.RankerList = value;
        }
    }

    public static List<PVPSystem.Info.Ranker> FriendList
    {
        get
        {
            return Manager.FriendList;
        }
        set
        {
            Manager.FriendList = value;
        }
    }

    public static List<PVPSystem.Info.SpecialRanker> SpecialRankerList
    {
        get
        {
            return Manager.SpecialRankerList;
        }
        set
        {
            Manager.SpecialRankerList = value;
        }
    }

    public static PVPSystem.Info.Season Season
    {
        get
        {
            return Manager.Season;
        }
    }

    /// <summary>
    /// Is the same object the invite callback reads for ip and port, so values written through it
    /// take effect on the next invite.
    /// </summary>
    public static PVPSystem.Info.Server Server
    {
        get
        {
            return Manager.Server;
        }
    }    

    public static PVPSystem.EventReceiver.FriendPVPReceiver FriendPVPReceiver
    {
        get
        {
            return Manager.EventReceiver._friendPvpReceiver;
        }
    }
}
