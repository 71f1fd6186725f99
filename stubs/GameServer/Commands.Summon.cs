// Stand-in for the game's servers: the cash shop's summons (140001 on a row with a gacha_count or a
// need_mileage or a need_gacha_mileage), the free draw records (140000) and the runes drawn (120001). A summon takes its price (a retry of a row with
// relay_discount 90 percent of it) or, free, one of the day's free draws once the cool time has run
// out; it adds the row's mileage and gives gacha_count draws: equipment (tab 2505), runes (2504) or
// pets (2506: the first forms of table 47). A mileage box (need_mileage) takes that much summon
// mileage, the equipment mileage box (need_gacha_mileage) that much equipment mileage, for one
// equipment draw.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private const int NotFreeDraw = 140008;
        private const int NotEnoughMileage = 140009;
        private const int RuneShop = 41;
        private const int EquipShop = 51;
        private const int PetShop = 61;

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // 140000: the character's free draw records.
        private Reply ShopItemStatusList(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (c.FreeDraws)
            {
                return Data(c.FreeDraws.Select(d => FreeDrawRecord(d.Key, d.Value)).ToList());
            }
        }

        private static object FreeDrawRecord(int code, State.FreeDraw draw)
        {
            return Map("shop_code", code, "use_time", draw.UseTime, "daily_count", draw.DailyCount);
        }

        private static int ShopKind(int code)
        {
            return (code / 10000) % 1000;
        }

        private Reply Summon(Request request, State.User user, State.Character c, int code)
        {
            int needMileage = _gameData.Int(code, "need_mileage");
            int needEquipMileage = _gameData.Int(code, "need_gacha_mileage");
            bool box = needMileage > 0 || needEquipMileage > 0;
            bool free = request.Int("IsFree") > 0 && !box;
            int price = _gameData.Int(code, "price_gem") + _gameData.Int(code, "price_gold");
            if (request.Int("IsRetry") > 0 && _gameData.Int(code, "relay_discount") > 0)
            {
                price = (int)Math.Round(price * 0.9);
            }
            bool gem = _gameData.Int(code, "price_gem") > 0;
            int count = box ? 1 : Math.Max(1, _gameData.Int(code, "gacha_count"));
            Dictionary<string, object> reply = Map("tableCode", code, "ReturnCode", Success, "IsPiece", 0);
            lock (user)
            {
                if (needMileage > 0)
                {
                    if (c.SumonMileage < needMileage)
                    {
                        return Refuse(NotEnoughMileage);
                    }
                    c.SumonMileage -= needMileage;
                }
                else if (needEquipMileage > 0)
                {
                    if (c.EquipMileage < needEquipMileage)
                    {
                        return Refuse(NotEnoughMileage);
                    }
                    c.EquipMileage -= needEquipMileage;
                }
                else if (free)
                {
                    State.FreeDraw draw;
                    lock (c.FreeDraws)
                    {
                        if (!c.FreeDraws.TryGetValue(code, out draw))
                        {
                            draw = c.FreeDraws[code] = new State.FreeDraw();
                        }
                    }
                    if (DateTimeOffset.FromUnixTimeSeconds(draw.UseTime).UtcDateTime.Date != DateTime.UtcNow.Date)
                    {
                        draw.DailyCount = 0;
                    }
                    int coolTime = _gameData.Int(code, "free_gacha_cooltime") * 60;
                    if (coolTime <= 0 || draw.DailyCount >= _gameData.Int(code, "free_gacha_daily_count") || Now() - draw.UseTime < coolTime)
                    {
                        return Refuse(NotFreeDraw);
                    }
                    draw.UseTime = Now();
                    draw.DailyCount++;
                    reply["gacha_info"] = List(FreeDrawRecord(code, draw));
                }
                else if (gem ? user.Gem < price : c.Gold < price)
                {
                    return Refuse(gem ? NotEnoughCash : NotEnoughGold);
                }
                else
                {
                    user.Gem -= gem ? price : 0;
                    c.Gold -= gem ? 0 : price;
                    int mileage = _gameData.Int(code, "get_gacha_mileage");
                    c.EquipMileage += ShopKind(code) == EquipShop ? mileage : 0;
                    c.SumonMileage += ShopKind(code) == PetShop ? mileage : 0;
                }
                reply["Gem"] = user.Gem;
                reply["gold"] = c.Gold;
                reply["shop_equip_mileage"] = c.EquipMileage;
                reply["shop_sumon_mileage"] = c.SumonMileage;
                switch (box ? EquipShop : ShopKind(code))
                {
                    case RuneShop:
                        reply["rune"] = Enumerable.Range(0, count).Select(i => RuneRecord(c, DrawRune(c))).ToList();
                        break;
                    case PetShop:
                        List<object> pets = Enumerable.Range(0, count).Select(i => (object)PetRecord(DrawPet(c))).ToList();
                        reply["pets"] = pets;
                        reply["newpets"] = pets;
                        break;
                    default:
                        List<int> pool = _gameData.EquipPool(c.ClassCode);
                        reply["items"] = Enumerable.Range(0, count).Select(i => ItemRecord(GiveEquipment(c, pool[_state.Draw.Next(pool.Count)]))).ToList();
                        break;
                }
            }
            return Data(reply);
        }

        private State.Rune DrawRune(State.Character c)
        {
            List<int> pool = _gameData.Codes(35);
            return _state.AddRune(c, pool[_state.Draw.Next(pool.Count)]);
        }

        private State.Pet DrawPet(State.Character c)
        {
            List<int> pool = _gameData.Codes(47).Where(code => _gameData.Int(code, "original_pet_code") == code).ToList();
            return _state.AddPet(c, pool[_state.Draw.Next(pool.Count)]);
        }
    }
}
