// Stand-in for the game's HTTP servers (hxh.php, character.php, zenvalor.php, cheat.php, the log
// page): answers the client's numbered commands in the wire format NetworkManager describes - the
// request is one JSON object with "Command"; the reply is one JSON object on one line with
// "Command", then "ReturnCode" (1 is success) for commands of 1000 and up, "Request" (0 is success)
// for the three-digit ones, nothing more for those below 100, and the values the client's handler
// reads, mostly under "DataField". Each answer comes from State; a command with no answer here gets
// a bare success and a line on the console naming it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public partial class Commands
    {
        private const int Success = 1;
        private const int Fail = 0;
        private const int NotExistCharacter = 8500;
        private const int AlreadySendStamina = 30008;
        private const int AlreadyName = 10002;
        private const int QuestNotFound = 3010;
        private const int NotEnoughGold = 501;
        private const int NotEnoughCash = 502;
        private const int InvalidShopItemBuy = 140007;
        private const int StageNotCleared = 3001;
        private const int NotEnoughSkipTicket = 3002;
        private const int NotEnoughStamina = 3003;
        // Sweeps (and so entry tickets) a cleared stage allows a day.
        private const int StageSkipMax = 3;
        // The sweep tickets a day's refresh fills up to.
        private const int SkipTicketMax = 5;
        // A buy of sweep tickets: its gems, the tickets it gives, the buys a day.
        private const int SkipBuyGem = 10;
        private const int SkipBuyCount = 5;
        private const int SkipBuyMax = 1;
        // Level codes, as CharacterInfo.GetLevelCode makes them: base + level.
        private const int NormalLevelCodeBase = 310110000;
        private const int ParagonLevelCodeBase = 310210000;
        /// <summary>The slot row of the user's nth character slot is this plus n.</summary>
        private const int CharacterSlotCodeBase = 270000000;

        private readonly State _state;
        private readonly GameData _gameData;
        private readonly Dictionary<int, Func<Request, Reply>> _handlers;

        public Commands(State state, GameData gameData)
        {
            _state = state;
            _gameData = gameData;
            OpenBossRaid();
            _handlers = new Dictionary<int, Func<Request, Reply>>
            {
                { 1, Version },
                { 9, AskUsingAppsecure },
                { 251, PurchaseItem },
                { 290, MoveReviewPage },
                { 501, JoinPvpMatch },
                { 503, LeavePvpMatch },
                { 4306, ComposeItem },
                { 10001, Login },
                { 10002, InformVip },
                { 10003, InformVip },
                { 10004, InformEvents },
                { 10005, InformEvent },
                { 10006, RewardEvent },
                { 10008, AddSlot },
                { 10009, ChangeOption },
                { 10010, WithdrawerUser },
                { 10011, CancelWithdrawer },
                { 10020, ErrorReport },
                { 10021, ErrorReport },
                { 10022, ErrorReport },
                { 1904, r => Data(Map()) },
                { 16104, InformRaids },
                { 16114, InformRaid },
                { 16504, ResultRaid },
                { 16602, RankReward },
                { 16604, RewardRaid },
                { 16854, AttackRaid },
                { 16904, LastSeasonRaid },
                { 16954, RevivalRaid },
                { 20000, InformCharacters },
                { 20001, CreateCharacter },
                { 20002, DeleteCharacter },
                { 20004, InformLoginCharacter },
                { 20005, InformStagesData },
                { 20007, SearchNick },
                { 20008, InformStatue },
                { 20013, TakeVipDailyReward },
                { 20014, TakeVipSpecialReward },
                { 30009, OnlineFriends },
                { 30015, GiveFriendStamina },
                { 30016, GetFriendList },
                { 30017, CheckFriendChange },
                { 30018, FindFriend },
                { 30019, InviteFriend },
                { 30020, CreateFriend },
                { 30021, RefuseFriend },
                { 30022, DeleteFriend },
                { 40001, InvenItems },
                { 40003, EquipChange },
                { 40005, EvolveItem },
                { 40006, DecomposeItems },
                { 40007, ProducePieceItem },
                { 40010, SellItem },
                { 40011, UseItem },
                { 40012, EnchantItem },
                { 40015, ChangeItemOption },
                { 50001, PetInven },
                { 50002, PetEquip },
                { 50004, PetLevel },
                { 50005, PetEvolve },
                { 60001, InformSkills },
                { 60002, LearnSkill },
                { 60003, LevelUpSkill },
                { 60004, EvolveSkill },
                { 60005, EquipSkill },
                { 80001, InformPosts },
                { 80002, UnReadPost },
                { 80003, AcceptPost },
                { 80004, AcceptAllPosts },
                { 90000, InstantStage },
                { 90001, StartStage },
                { 90010, BuyInstantTicket },
                { 90002, ClearStage },
                { 90004, Revive },
                { 90020, WatchChapterIntro },
                { 100000, InformQuests },
                { 100001, UpdateQuest },
                { 100002, RewardQuest },
                { 110001, r => RealtimeAddress(Settings.RelayPort) },
                { 110002, InformPartyServer },
                { 110003, r => RealtimeAddress(Settings.ChannelPort) },
                { 110004, r => RealtimeAddress(Settings.WorldChatPort) },
                { 120001, InformRunes },
                { 120002, EquipOrUnEquipRune },
                { 120003, InformRunesPageOrInven },
                { 120004, RunePageBuy },
                { 120005, CombineRunes },
                { 120006, CreateDesignScroll },
                { 120007, SellRune },
                { 120008, DestroyRune },
                { 140000, ShopItemStatusList },
                { 140001, BuyShopItem },
                { 160101, InformPvp },
                { 160107, PvpResult },
                { 160201, InformAsyncPvps },
                { 160202, ResultAsyncPvp },
                { 160203, JoinAsyncPvp },
                { 160301, InformInfinites },
                { 160302, ResultInfinite },
                { 160303, StartInfinite },
                { 160401, InformBossRelays },
                { 160402, ResultBossRelay },
                { 160403, StartBossRelay },
                { 161000, InformPvpUser },
                { 161100, OtherPlayerList },
                { 161200, InformRandomAIPlayer },
                { 162000, InformModeTicket },
                { 240001, InformDaily },
                { 240002, RewardAchieve },
                { 240003, InformAchieve },
                { 240004, UpdateAchieve },
                { 240005, RewardDaily },
                { 240006, UpdateDaily },
                { 299998, UseCoupon },
                { 999999, Cheat },
            };
        }

        /// <summary>The request's values, read as the client wrote them.</summary>
        public class Request
        {
            public readonly int Command;
            private readonly JsonElement _root;

            public Request(JsonElement root)
            {
                _root = root;
                Command = Int("Command");
            }

            public int Int(string key)
            {
                JsonElement value;
                if (!_root.TryGetProperty(key, out value))
                {
                    return 0;
                }
                if (value.ValueKind == JsonValueKind.String)
                {
                    int parsed;
                    return int.TryParse(value.GetString(), out parsed) ? parsed : 0;
                }
                return value.ValueKind == JsonValueKind.Number ? value.GetInt32() : 0;
            }

            public IEnumerable<JsonElement> Array(string key)
            {
                JsonElement value;
                return _root.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.Array
                    ? value.EnumerateArray().ToList() : new List<JsonElement>();
            }

            public string Str(string key)
            {
                JsonElement value;
                if (!_root.TryGetProperty(key, out value))
                {
                    return string.Empty;
                }
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.ToString();
            }
        }

        /// <summary>What the reply carries besides the command number.</summary>
        public class Reply
        {
            public int ReturnCode = Success;
            public object DataField;
            public readonly Dictionary<string, object> Top = new Dictionary<string, object>();
        }

        /// <summary>Answers one request line with one reply line.</summary>
        public string Answer(string requestJson)
        {
            using (JsonDocument document = JsonDocument.Parse(requestJson))
            {
                Request request = new Request(document.RootElement);
                Func<Request, Reply> handler;
                Reply reply;
                int errorCode;
                if (_state.Errors.TryGetValue(request.Command, out errorCode))
                {
                    reply = SetError(errorCode);
                }
                else if (_handlers.TryGetValue(request.Command, out handler))
                {
                    reply = handler(request);
                }
                else
                {
                    Console.WriteLine("[server] command " + request.Command + " has no stand-in answer; answered with success and no data");
                    reply = Data(Map());
                }
                Dictionary<string, object> line = new Dictionary<string, object>();
                line["Command"] = request.Command;
                if (request.Command >= 1000)
                {
                    line["ReturnCode"] = reply.ReturnCode;
                }
                else if (request.Command >= 100)
                {
                    line["Request"] = reply.ReturnCode == Success ? 0 : reply.ReturnCode;
                }
                if (reply.DataField != null)
                {
                    line["DataField"] = reply.DataField;
                }
                foreach (KeyValuePair<string, object> pair in reply.Top)
                {
                    line[pair.Key] = pair.Value;
                }
                return JsonSerializer.Serialize(line);
            }
        }

        private static Reply Data(object dataField)
        {
            return new Reply { DataField = dataField };
        }

        private static Reply Refuse(int returnCode)
        {
            return new Reply { ReturnCode = returnCode };
        }

        private static Dictionary<string, object> Map(params object[] keysAndValues)
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
            {
                map[(string)keysAndValues[i]] = keysAndValues[i + 1];
            }
            return map;
        }

        private static List<object> List(params object[] items)
        {
            return new List<object>(items);
        }

        private static string BaseAddress()
        {
            return "http://" + Settings.Host + ":" + Settings.HttpPort + "/";
        }

        // 1: the addresses of the login, protocol and CDN servers - all this server - and the
        // version of each pack: 1 for the one that carries the bundles, 0 (nothing to fetch) else;
        // the app version asked for and the connect state.
        private Reply Version(Request request)
        {
            Dictionary<string, object> resource = Map("ip_login", BaseAddress(), "ip_protocol", BaseAddress(), "ip_cdn", BaseAddress());
            foreach (string pack in Cdn.Packs)
            {
                resource[pack] = pack == Cdn.BundlePack ? 1 : 0;
            }
            return Data(Map("resource", resource, "version", _state.AppVersion, "connect", ConnectInfo()));
        }

        // 9: no app security product runs here.
        private Reply AskUsingAppsecure(Request request)
        {
            Reply reply = new Reply();
            reply.Top["Security"] = false;
            return reply;
        }

        // 10001: the SDK's uid ("id") names the user; the reply gives the user sequence, the
        // account id, the user's gems, VIP and the duel and party options.
        private Reply Login(Request request)
        {
            State.User user = SignedInUser(request);
            if (user == null || user.Withdrawn)
            {
                return WithdrawnLogin(user);
            }
            Reply reply = Data(WithVip(user, Map(
                "ZenvalorID", user.Seq.ToString(),
                "ServerID", (int)_state.Servers[0].Id,
                "money", List(user.Gem, 0, 0, 0),
                "char_slot", user.Slots,
                "pvp_enable", user.PvpEnable,
                "party_enable", user.PartyEnable)));
            reply.Top["UserSeq"] = user.Seq;
            reply.Top["Seed"] = user.Seq * 7919 % 65536;
            return reply;
        }

        // 10008: the user's next character slot, for the gems of its slot row (table 27); the reply
        // gives the user's money and open slots as they stand.
        private Reply AddSlot(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            int slot = CharacterSlotCodeBase + (user == null ? 0 : user.Slots) + 1;
            if (user == null || _gameData.Int(slot, "code") != slot)
            {
                return Refuse(Fail);
            }
            if (user.Gem < _gameData.Int(slot, "price_gem"))
            {
                return Refuse(NotEnoughCash);
            }
            user.Gem -= _gameData.Int(slot, "price_gem");
            user.Slots++;
            return Data(Map("money", List(user.Gem, 0, 0, 0), "char_slot", user.Slots));
        }

        // 10009: the user's duel and party permission, kept as sent.
        private Reply ChangeOption(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            if (user == null)
            {
                return Refuse(Fail);
            }
            user.PvpEnable = request.Int("pvp_enable");
            user.PartyEnable = request.Int("party_enable");
            return Data(Map());
        }

        private Dictionary<string, object> LobbyRecord(State.Character c)
        {
            return Map(
                "CharacterSeq", c.Seq,
                "character_code", c.ClassCode,
                "character_name", c.Name,
                "character_level_code", NormalLevelCodeBase + c.Level,
                "character_paragon_code", ParagonLevelCodeBase + c.ParagonLevel);
        }

        private List<object> EquipRecords(State.Character c)
        {
            return _state.ItemsOf(c).Where(i => i.Wearing).Select(i => (object)Map("item_code", i.Code, "item_enchant_code", 0)).ToList();
        }

        // 40001: the chosen character's items, worn ones flagged.
        private Reply InvenItems(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<object> items = _state.ItemsOf(c).Select(ItemRecord).ToList();
            return Data(Map("items", items));
        }

        private static object ItemRecord(State.Item i)
        {
            return Map("item_idx", i.Idx, "item_seq", i.Seq, "item_serial", i.Seq.ToString(), "item_code", i.Code,
                "item_amount", i.Amount, "item_level", i.Level, "item_wearing", i.Wearing ? 1 : 0, "item_exp", i.Exp, "item_enchant_code", i.EnchantCode,
                "item_option1", i.Options[0], "item_option2", i.Options[1], "item_option3", i.Options[2], "option_change_count", i.OptionChangeCount);
        }

        // 40003: the character wears its item of item_idx; the one worn on the same part goes to the
        // bag. The reply names the worn one (item_wearing) and the one taken off (item_equip) by serial.
        private Reply EquipChange(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            State.Item takenOff;
            State.Item worn = _state.Wear(c, request.Int("item_idx"), code => _gameData.Int(code, "equip_parts"), out takenOff);
            if (worn == null)
            {
                return Refuse(Fail);
            }
            Dictionary<string, object> data = Map("item_wearing", worn.Seq.ToString());
            if (takenOff != null)
            {
                data["item_equip"] = takenOff.Seq.ToString();
            }
            return Data(data);
        }

        // 140001: buys a shop row ("Gacha") "Amount" times for the game money of its price, as the
        // client's slot reads it (the last price column above 0: price_gem from the user's gems,
        // price_gold from the character's gold), and gives what the row gives (get_gem, get_gold,
        // get_item1_code times get_item1_count, stacked in the bag). A row priced in real money
        // (price_cash_aos) is not sold here: it goes through the store, which answers unpaid.
        private Reply BuyShopItem(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (user == null || c == null || c.UserSeq != user.Seq)
            {
                return Refuse(NotExistCharacter);
            }
            int code = request.Int("Gacha");
            int amount = Math.Max(1, request.Int("Amount"));
            if (_gameData.Int(code, "gacha_count") > 0 || _gameData.Int(code, "need_mileage") > 0 || _gameData.Int(code, "need_gacha_mileage") > 0)
            {
                return Summon(request, user, c, code);
            }
            if (_gameData.Int(code, "price_cash_aos") > 0)
            {
                return Refuse(InvalidShopItemBuy);
            }
            int goldPrice = _gameData.Int(code, "price_gold") * amount;
            int gemPrice = goldPrice > 0 ? 0 : _gameData.Int(code, "price_gem") * amount;
            if (goldPrice <= 0 && gemPrice <= 0)
            {
                return Refuse(InvalidShopItemBuy);
            }
            List<object> items = new List<object>();
            lock (user)
            {
                if (gemPrice > user.Gem)
                {
                    return Refuse(NotEnoughCash);
                }
                if (goldPrice > c.Gold)
                {
                    return Refuse(NotEnoughGold);
                }
                user.Gem += _gameData.Int(code, "get_gem") * amount - gemPrice;
                c.Gold += _gameData.Int(code, "get_gold") * amount - goldPrice;
                int itemCode = _gameData.Int(code, "get_item1_code");
                if (itemCode > 0)
                {
                    items.Add(ItemRecord(_state.AddToBag(c, itemCode, _gameData.Int(code, "get_item1_count") * amount)));
                }
            }
            return Data(Map("tableCode", code, "ReturnCode", Success, "Gem", user.Gem, "gold", c.Gold, "items", items));
        }

        // 20000: the user's characters and what each wears.
        private Reply InformCharacters(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<object> characters = user.Characters.Select(c => (object)LobbyRecord(c)).ToList();
            List<object> items = user.Characters.Select(c => (object)EquipRecords(c)).ToList();
            return Data(Map("char_data", characters, "char_item", items));
        }

        // 20001: a new character with the class and name the client chose, wearing its class's start
        // items, its stamina full (its level row's stamina_max); a name another character holds is
        // refused with ALREADY_NAME.
        private Reply CreateCharacter(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            string name = request.Str("character_name");
            if (user == null || name.Length == 0)
            {
                return Refuse(Fail);
            }
            if (_state.FindCharacterByName(name) != null)
            {
                return Refuse(AlreadyName);
            }
            int classCode = request.Int("character_code");
            State.Character c = _state.AddCharacter(user, classCode, name, _gameData.StartItems(classCode));
            c.Stamina = _gameData.Int(NormalLevelCodeBase + c.Level, "stamina_max");
            GiveStartBag(c, classCode);
            return Data(Map("char_data", LobbyRecord(c), "char_item", EquipRecords(c)));
        }

        private Reply DeleteCharacter(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            if (user == null || !_state.RemoveCharacter(user, request.Int("CharacterSeq")))
            {
                return Refuse(NotExistCharacter);
            }
            return Data(Map("CharacterSeq", request.Int("CharacterSeq")));
        }

        // The character's sweep tickets, whose daily refresh (to SkipTicketMax) is due at midnight; none recharge one by one; each cleared
        // stage allows StageSkipMax sweeps a day.
        private static Dictionary<string, object> SkipInfo(State.Character c)
        {
            return Map(
                "dungeon_skip_count", c == null ? 0 : c.SkipTickets,
                "dungeon_skip_count_max", SkipTicketMax,
                "dungeon_skip_count_max_stage", StageSkipMax,
                "dungeon_skip_daily_chargy_count", 0,
                "dungeon_skip_daily_chargy_count_max", 0,
                "dungeon_skip_daily_buy_count", c == null ? 0 : c.SkipTicketBuys,
                "dungeon_skip_daily_buy_count_max", SkipBuyMax,
                "dungeon_skip_recharge_remaintime", 0,
                "dungeon_skip_refresh_remaintime", (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds);
        }

        private static Dictionary<string, object> SkipBuyInfo()
        {
            return Map("dungeon_skip_buy_gem", SkipBuyGem, "dungeon_skip_buy_count", SkipBuyCount);
        }

        // 20004: the chosen character's full record, as the game starts with it.
        private Reply InformLoginCharacter(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null || c.UserSeq != request.Int("UserSeq"))
            {
                return Refuse(NotExistCharacter);
            }
            RefillStamina(c);
            _state.FindUser(c.UserSeq).PlayingSeq = c.Seq;
            Dictionary<string, object> charData = LobbyRecord(c);
            charData["character_exp"] = c.Exp;
            charData["character_paragonexp"] = c.ParagonExp;
            charData["character_gs"] = 0;
            charData["current_stamina"] = c.Stamina;
            charData["item_enchant_mileage"] = 0;
            charData["gold"] = c.Gold;
            charData["hero_coin"] = c.HeroCoin;
            charData["fairy_powder"] = c.Powder;
            charData["luxury_fairy_powder"] = c.LuxuryPowder;
            charData["bonus_stamina"] = 0;
            charData["shop_equip_mileage"] = c.EquipMileage;
            charData["shop_sumon_mileage"] = c.SumonMileage;
            charData["stamina_refresh_remaintime"] = StaminaRemainTime(c);
            charData["sync_pvp_coin"] = c.PvpCoin;
            return Data(Map("char_data", charData, "char_skill", List(), "skip_info", SkipInfo(c), "skip_buy_info", SkipBuyInfo()));
        }

        // 20005: the stages the character cleared, with their stage missions met, and their chapters.
        private Reply InformStagesData(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            List<object> stages = new List<object>();
            List<object> areas = new List<object>();
            if (c != null)
            {
                lock (c.ClearedStages)
                {
                    stages = c.ClearedStages.Select(s => (object)StageRecord(c, s.Key)).ToList();
                    areas = AreaRecords(c);
                }
            }
            return Data(Map("area_info", areas, "stage_info", stages, "skip_info", SkipInfo(c), "skip_buy_info", SkipBuyInfo()));
        }

        // A cleared stage's record: its stage missions met, and the sweeps and entry tickets left today.
        private Dictionary<string, object> StageRecord(State.Character c, int stage)
        {
            int[] met = c.ClearedStages[stage];
            int sweeps;
            c.StageSweeps.TryGetValue(stage, out sweeps);
            return Map("stage_code", stage, "area_code", _gameData.Int(stage, "area_code"),
                "stage_achieve1", met[0], "stage_achieve2", met[1], "stage_achieve3", met[2],
                "stage_skip_count", StageSkipMax - sweeps, "stage_ticket_count", StageSkipMax - sweeps, "stage_play_count", PlayCount(c, stage));
        }

        // 90000: an instant clear (sweep) of a cleared stage takes one of the character's tickets,
        // one of the stage's sweeps and its stamina, and gives the stage's replay gold and its clear experience
        // (paragon experience for a hard stage).
        private Reply InstantStage(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            int stage = request.Int("stage_code");
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (c.ClearedStages)
            {
                int sweeps;
                c.StageSweeps.TryGetValue(stage, out sweeps);
                int stamina = _gameData.Int(stage, "need_stamina");
                if (!c.ClearedStages.ContainsKey(stage))
                {
                    return Refuse(StageNotCleared);
                }
                if (c.SkipTickets <= 0 || sweeps >= StageSkipMax)
                {
                    return Refuse(NotEnoughSkipTicket);
                }
                RefillStamina(c);
                if (c.Stamina < stamina)
                {
                    return Refuse(NotEnoughStamina);
                }
                int gold = _gameData.Int(_gameData.Int(stage, "stage_replay_reward_code"), "replay1_gold");
                int xp = _gameData.Int(stage, "clear_exp");
                c.Stamina -= stamina;
                c.SkipTickets--;
                c.StageSweeps[stage] = sweeps + 1;
                c.Gold += gold;
                GiveExp(c, xp, IsHardStage(stage));
                Dictionary<string, object> data = StageRecord(c, stage);
                data["clear_xp"] = Map(IsHardStage(stage) ? "paragon" : "normal", xp);
                data["clear_gold"] = gold;
                data["drop_item"] = Map();
                data["current_stamina"] = c.Stamina;
                data["skip_info"] = SkipInfo(c);
                data["skip_buy_info"] = SkipBuyInfo();
                return Data(data);
            }
        }

        // 90001: entering a stage takes its stamina; the entry's number comes back as stage_enter_idx.
        private Reply StartStage(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            RefillStamina(c);
            c.Stamina -= _gameData.Int(request.Int("stage_code"), "need_enter_stamina");
            c.EnteredStage = request.Int("stage_code");
            c.StageEnterCount++;
            int stage = request.Int("stage_code");
            return Data(Map("stage_enter_idx", c.StageEnterCount, "clear_gold", _gameData.Int(stage, "clear_gold"), "clear_xp", Map(IsHardStage(stage) ? "paragon" : "normal", _gameData.Int(stage, "clear_exp")),
                "reward_info", Map("monster", PlanDrops(c, stage))));
        }

        // 90002: the entered stage is cleared with the stage missions the client counted met, and its
        // clear gold and experience are paid once for the entry; the reply carries the character's
        // stamina (with the time to its next point, as 20000 gives it) and the stage's clear record.
        private Reply ClearStage(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            int stage = request.Int("stage_code");
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (c.ClearedStages)
            {
                int[] met;
                if (!c.ClearedStages.TryGetValue(stage, out met))
                {
                    c.ClearedStages[stage] = met = new int[3];
                }
                for (int i = 0; i < 3; i++)
                {
                    met[i] = Math.Max(met[i], request.Int("stage_achieve" + (i + 1)));
                }
                PayClear(c, stage, request.Int("stage_idx"));
                FinishTutorials(c, stage);
                c.StageClears[stage] = PlayCount(c, stage) + 1;
                RefillStamina(c);
                return Data(Map("character_stamina", c.Stamina, "character_last_used_stamina", StaminaRemainTime(c),
                    "stage_code", stage, "area_code", _gameData.Int(stage, "area_code"),
                    "stage_achieve1", met[0], "stage_achieve2", met[1], "stage_achieve3", met[2], "stage_play_count", PlayCount(c, stage), "drop_item", GiveDrops(c),
                    "reward_area_code", EndChapter(c, stage)));
            }
        }

        // 90010: a buy of sweep tickets takes the user's gems and gives the character tickets, once a day.
        private Reply BuyInstantTicket(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.User user = _state.FindUser(request.Int("UserSeq"));
            if (c == null || user == null || c.UserSeq != user.Seq)
            {
                return Refuse(NotExistCharacter);
            }
            lock (user)
            {
                if (c.SkipTicketBuys >= SkipBuyMax)
                {
                    return Refuse(Fail);
                }
                if (user.Gem < SkipBuyGem)
                {
                    return Refuse(NotEnoughCash);
                }
                user.Gem -= SkipBuyGem;
                c.SkipTickets += SkipBuyCount;
                c.SkipTicketBuys++;
                return Data(Map("cash", user.Gem, "skip_info", SkipInfo(c), "skip_buy_info", SkipBuyInfo()));
            }
        }

        // 20007: the character that holds the nick.
        private Reply SearchNick(Request request)
        {
            State.Character c = _state.FindCharacterByName(request.Str("nick"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            return Data(Map("UserSeq", c.UserSeq, "CharacterSeq", c.Seq, "character_code", c.ClassCode, "character_name", c.Name));
        }

        private static Dictionary<string, object> QuestRecord(State.Quest q)
        {
            return Map("idx", q.Seq, "quest_code", q.Code, "quest_step", q.Step, "require_value1", q.Progress[0],
                "require_value2", q.Progress[1], "require_value3", q.Progress[2], "reward", 0);
        }

        // 100000: the character's quests of the sort (manage) type; the quests the data opens to
        // its level that it has never held are given to it first. No character yet: none. The
        // tutorials (sort type 0) are the user's.
        private Reply InformQuests(Request request)
        {
            int manageType = request.Int("sort_type");
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            List<object> quests = manageType == 0 ? Tutorials(request) : new List<object>();
            if (c != null && manageType != 0)
            {
                lock (c.Quests)
                {
                    foreach (int code in _gameData.StartQuests(manageType, c.Level).Where(code => !c.Quests.Any(q => q.Code == code) && !c.QuestsDone.Contains(code)))
                    {
                        _state.GiveQuest(c, code, manageType);
                    }
                    quests = c.Quests.Where(q => q.ManageType == manageType).Select(q => (object)QuestRecord(q)).ToList();
                }
            }
            return Data(Map("quests", quests, "sort_type", manageType));
        }

        // 100001: the step and progress the client counted for one of the character's quests.
        private Reply UpdateQuest(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.Quest quest = c == null ? null : c.Quests.FirstOrDefault(q => q.Seq == request.Int("idx") && q.Code == request.Int("quest_code"));
            if (quest == null)
            {
                return Refuse(QuestNotFound);
            }
            lock (c.Quests)
            {
                quest.Step = request.Int("quest_condition");
                for (int i = 0; i < 3; i++)
                {
                    quest.Progress[i] = request.Int("require_value" + (i + 1));
                }
            }
            return Data(Map("sort_type", quest.ManageType, "quest", QuestRecord(quest)));
        }

        // Achievement states, as AchieveState numbers them.
        private const int AchieveProgress = 1;
        private const int AchieveComplete = 2;
        private const int AchieveGotReward = 3;

        /// <summary>An achievement's or daily mission's state at the progress (not yet rewarded).</summary>
        private int AchieveStateOf(int code, int progress)
        {
            return progress >= _gameData.CompleteValue(code) ? AchieveComplete : AchieveProgress;
        }

        private List<object> DailyRecords(State.Character c)
        {
            lock (c.Daily)
            {
                return c.Daily.Select(d => (object)List(d.Key, d.Value, c.DailyRewarded.Contains(d.Key) ? AchieveGotReward
                    : AchieveStateOf(d.Key, d.Value))).ToList();
            }
        }

        // The character's achievements not yet rewarded: [code, progress, state] each.
        private List<object> AchieveRecords(State.Character c)
        {
            lock (c.Achieves)
            {
                return c.Achieves.Where(a => !c.AchieveRewarded.Contains(a.Key)).Select(a => (object)List(a.Key, a.Value,
                    AchieveStateOf(a.Key, a.Value))).ToList();
            }
        }

        // 240002: the rewards of completed achievements ("Achieve": [code, ...]), each paid once with
        // the gold, hero coin and gem the data gives. The reply: the codes paid, and the money.
        private Reply RewardAchieve(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.User user = c == null ? null : _state.FindUser(c.UserSeq);
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<object> paid = new List<object>();
            foreach (JsonElement code in request.Array("Achieve"))
            {
                int achieveCode = code.GetInt32();
                lock (c.Achieves)
                {
                    int progress;
                    if (!c.Achieves.TryGetValue(achieveCode, out progress) || AchieveStateOf(achieveCode, progress) != AchieveComplete || !c.AchieveRewarded.Add(achieveCode))
                    {
                        continue;
                    }
                }
                c.Gold += _gameData.Int(achieveCode, "reward_gold");
                c.HeroCoin += _gameData.Int(achieveCode, "reward_herocoin");
                user.Gem += _gameData.Int(achieveCode, "reward_gem");
                paid.Add(achieveCode);
            }
            return paid.Count == 0 ? Refuse(Fail) : Data(Map("Achieve", paid, "money", List(user.Gem, c.Gold, c.HeroCoin, 0)));
        }

        // 240003: the character's achievements as they stand (a new hero's first ones opened), and
        // the codes already rewarded.
        private Reply InformAchieve(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (c.Achieves)
            {
                OpenFirstAchieves(c);
                return Data(Map("Achieve", AchieveRecords(c), "ClearAchieve", c.AchieveRewarded.Select(a => (object)a).ToList()));
            }
        }

        // 240004: the progress the client counted for each achievement it sends ([code, progress]);
        // the reply gives them back with their state.
        private Reply UpdateAchieve(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<object> updated = new List<object>();
            lock (c.Achieves)
            {
                foreach (JsonElement entry in request.Array("Achieve"))
                {
                    int achieveCode = entry[0].GetInt32();
                    if (c.AchieveRewarded.Contains(achieveCode))
                    {
                        continue;
                    }
                    c.Achieves[achieveCode] = entry[1].GetInt32();
                    updated.Add(List(achieveCode, c.Achieves[achieveCode], AchieveStateOf(achieveCode, c.Achieves[achieveCode])));
                }
            }
            return Data(Map("Achieve", updated));
        }

        // 240001: the character's daily missions as they stand: [code, progress, state] each.
        private Reply InformDaily(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            return c == null ? Refuse(NotExistCharacter) : Data(Map("Daily", DailyRecords(c)));
        }

        // 240006: the progress the client counted for each daily mission it sends ([code, progress]);
        // the mission of finishing the others counts on the server (the client sends it 0).
        private Reply UpdateDaily(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (c.Daily)
            {
                foreach (JsonElement entry in request.Array("Daily"))
                {
                    c.Daily[entry[0].GetInt32()] = entry[1].GetInt32();
                }
                CountRewardedDailies(c);
            }
            return Data(Map("Daily", DailyRecords(c)));
        }

        // 240005: the reward of a completed daily mission ("Daily": [code]), paid once: gold and hero
        // coin grow by a tenth per ten levels (as the mission window shows them), gem and stamina
        // as the data gives them. The reply: the missions as they stand, the money, and the stamina
        // when the reward gives some.
        private Reply RewardDaily(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.User user = c == null ? null : _state.FindUser(c.UserSeq);
            JsonElement code = request.Array("Daily").FirstOrDefault();
            if (user == null || code.ValueKind != JsonValueKind.Number)
            {
                return Refuse(NotExistCharacter);
            }
            int achieveCode = code.GetInt32();
            lock (c.Daily)
            {
                int progress;
                if (!c.Daily.TryGetValue(achieveCode, out progress) || AchieveStateOf(achieveCode, progress) != AchieveComplete || !c.DailyRewarded.Add(achieveCode))
                {
                    return Refuse(Fail);
                }
                CountRewardedDailies(c);
            }
            int gold = _gameData.Int(achieveCode, "reward_gold");
            int heroCoin = _gameData.Int(achieveCode, "reward_herocoin");
            c.Gold += gold + gold * (c.Level / 10);
            c.HeroCoin += heroCoin + heroCoin * (c.Level / 10);
            int stamina = _gameData.Int(achieveCode, "reward_stamina");
            user.Gem += _gameData.Int(achieveCode, "reward_gem");
            Dictionary<string, object> data = Map("Daily", DailyRecords(c), "money", List(user.Gem, c.Gold, c.HeroCoin, 0));
            if (stamina > 0)
            {
                c.Stamina += stamina;
                data["current_stamina"] = c.Stamina;
            }
            return Data(data);
        }

        // Friend records, as FriendInfo reads them; no login time is kept ("0000" as the year).
        private Dictionary<string, object> FriendRecord(State.Character c, int state)
        {
            Dictionary<string, object> record = LobbyRecord(c);
            record["vip_code"] = 0;
            record["character_gs"] = 0;
            record["login_date"] = "0000-00-00 00:00:00";
            record["state"] = state;
            return record;
        }

        // The character's friends (state 1) and the invitations sent to it (state 0).
        private List<object> FriendRecords(int characterSeq)
        {
            List<State.Friendship> friendships;
            lock (_state.Friendships)
            {
                friendships = _state.Friendships.Where(f => f.ToSeq == characterSeq || (f.Accepted && f.FromSeq == characterSeq)).ToList();
            }
            return friendships.Select(f => (object)FriendRecord(_state.FindCharacter(f.FromSeq == characterSeq ? f.ToSeq : f.FromSeq), f.Accepted ? 1 : 0)).ToList();
        }

        // 30016: the friend list.
        private Reply GetFriendList(Request request)
        {
            return Data(FriendRecords(request.Int("CharacterSeq")));
        }

        // 30017: what changed since the client's last check; no history of new ones is kept, so every
        // friend and invitation is sent again (the client adds them by character, replacing those it
        // holds), and the friends who deleted the hero since, told once.
        private Reply CheckFriendChange(Request request)
        {
            int hero = request.Int("CharacterSeq");
            List<object> dropped;
            lock (_state.Friendships)
            {
                dropped = _state.DroppedFriendships.Where(f => f.ToSeq == hero).Select(f => (object)Map("target_seq", f.FromSeq)).ToList();
                _state.DroppedFriendships.RemoveAll(f => f.ToSeq == hero);
            }
            return Data(Map("add_friend", FriendRecords(hero), "drop_friend", dropped));
        }

        // 30018: the character that holds the name typed in the find tab; none found is an empty list.
        private Reply FindFriend(Request request)
        {
            State.Character c = _state.FindCharacterByName(request.Str("target_seq"));
            return Data(c == null ? (object)List() : FriendRecord(c, 0));
        }

        // 30019: an invitation from the hero to the target, kept until the target answers; one
        // between the two already standing is kept as it is.
        private Reply InviteFriend(Request request)
        {
            int from = request.Int("CharacterSeq");
            int to = request.Int("target_seq");
            if (_state.FindCharacter(from) == null || _state.FindCharacter(to) == null || from == to)
            {
                return Refuse(NotExistCharacter);
            }
            lock (_state.Friendships)
            {
                if (!_state.Friendships.Any(f => (f.FromSeq == from && f.ToSeq == to) || (f.FromSeq == to && f.ToSeq == from)))
                {
                    _state.Friendships.Add(new State.Friendship { FromSeq = from, ToSeq = to });
                }
            }
            return Data(Map());
        }

        private static Dictionary<string, object> PostRecord(State.Character c, State.Post p)
        {
            return Map(
                "idx", p.Seq, "UserSeq", c.UserSeq, "CharacterSeq", c.Seq, "post_code", p.Code,
                "post_ment_code", p.MentCode, "post_ment_value", List(), "post_gift_type", p.GiftType,
                "post_gift_code", p.GiftCode, "post_gift_count", p.GiftCount, "post_limit_time", p.LimitTime);
        }

        // 80001: the character's posts of the list type asked for (0 game, 1 stamina).
        private Reply InformPosts(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (c.Posts)
            {
                return Data(Map("post_data", c.Posts.Where(p => p.ListType == request.Int("type")).Select(p => (object)PostRecord(c, p)).ToList()));
            }
        }

        // 80002: 1 while any post waits.
        private Reply UnReadPost(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (c.Posts)
            {
                return Data(Map("post_message_new", c.Posts.Count > 0 ? 1 : 0));
            }
        }

        // Takes the posts out of the postbox and pays them: gold, stamina and items (to the bag) to the
        // character, gems to the user; the reply gives the new gem and gold totals, the stamina added
        // and the items changed, as the client's accept handlers read them.
        private Reply TakePosts(State.Character c, Func<State.Post, bool> which)
        {
            List<State.Post> taken;
            lock (c.Posts)
            {
                taken = c.Posts.Where(which).ToList();
                if (taken.Count == 0)
                {
                    return Refuse(Fail);
                }
                c.Posts.RemoveAll(p => taken.Contains(p));
            }
            c.Gold += taken.Where(p => p.GiftType == State.GiftGold).Sum(p => p.GiftCount);
            int stamina = taken.Where(p => p.GiftType == State.GiftStamina).Sum(p => p.GiftCount);
            c.Stamina += stamina;
            State.User user = _state.FindUser(c.UserSeq);
            user.Gem += taken.Where(p => p.GiftType == State.GiftGem).Sum(p => p.GiftCount);
            List<object> items = taken.Where(p => p.GiftCode > 0).Select(p => ItemRecord(_state.AddToBag(c, p.GiftCode, p.GiftCount))).ToList();
            return Data(Map("post_data", Map("user_info", Map("cash", user.Gem), "character_info", Map("gold", c.Gold, "bonus_stamina", stamina), "items", items)));
        }

        // 80003: one post, by its sequence.
        private Reply AcceptPost(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            return c == null ? Refuse(NotExistCharacter) : TakePosts(c, p => p.Seq == request.Int("post_idx"));
        }

        // 80004: every post of the list type.
        private Reply AcceptAllPosts(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            return c == null ? Refuse(NotExistCharacter) : TakePosts(c, p => p.ListType == request.Int("type"));
        }

        // 110001 to 110004: the PVP and party servers (the relay), the channel server, world chat.
        private static Reply RealtimeAddress(int port)
        {
            return Data(Map("ip", Settings.Host, "port", port));
        }
    }
}
