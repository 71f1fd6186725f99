// Stand-in for the game's servers: the rune commands the rune window sends - the list (120001), a
// page's or the bag's runes (120003), setting a rune in a page slot or taking it out (120002),
// unlocking a page for the hero coins of its slots' row (120004), composing three bag runes of one rank
// into a rune of the next rank for the gold of their rank (120005; with design scrolls, one bag rune made
// over by the scrolls given), making a design scroll of its row's two craft materials from the bag (120006),
// selling a rune for its row's
// sell_price_gold (120007) and destroying one (120008). A rune travels as the map the client reads
// (idx, CharacterSeq, rune_code, rune_rank, rune_option, rune_shape, rune_equip, rune_equip_place),
// its rank, option and shape from its row (table 35).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private const int RuneNotFound = 12001;

        private Dictionary<string, object> RuneRecord(State.Character c, State.Rune r)
        {
            return Map("idx", r.Idx, "CharacterSeq", c.Seq, "rune_code", r.Code, "rune_rank", _gameData.Int(r.Code, "rank_type"),
                "rune_option", _gameData.Int(r.Code, "option_code"), "rune_shape", _gameData.Int(r.Code, "shape_type"),
                "rune_equip", r.Equip ? 1 : 0, "rune_equip_place", r.Place);
        }

        private List<object> RuneRecords(State.Character c, System.Func<State.Rune, bool> which)
        {
            return c.Runes.Where(which).Select(r => (object)RuneRecord(c, r)).ToList();
        }

        // 120001: all the character's runes.
        private Reply InformRunes(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            return c == null ? Refuse(NotExistCharacter) : Data(Map("runes", RuneRecords(c, r => true)));
        }

        // 120003: page_type 1 gives the runes set in pages, 0 those in the bag.
        private Reply InformRunesPageOrInven(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            bool inPage = request.Int("page_type") == 1;
            return c == null ? Refuse(NotExistCharacter) : Data(Map("runes", RuneRecords(c, r => r.Equip == inPage)));
        }

        // 120002: rune_equip 1 sets the rune of idx in the slot rune_equip_place, 0 takes it out to the bag for
        // its row's out_price_herocoin.
        private Reply EquipOrUnEquipRune(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.Rune rune = c == null ? null : c.Runes.FirstOrDefault(r => r.Idx == request.Int("idx"));
            if (rune == null)
            {
                return Refuse(RuneNotFound);
            }
            int place = request.Int("rune_equip_place");
            if (request.Int("rune_equip") == 1)
            {
                if (c.Runes.Any(r => r != rune && r.Equip && r.Place == place))
                {
                    return Refuse(Fail);
                }
                rune.Equip = true;
                rune.Place = place;
            }
            else
            {
                int price = _gameData.Int(rune.Code, "out_price_herocoin");
                if (price > c.HeroCoin)
                {
                    return Refuse(Fail);
                }
                c.HeroCoin -= price;
                rune.Equip = false;
                rune.Place = 0;
            }
            return Data(Map("rune", List(RuneRecord(c, rune)), "hero_coin", c.HeroCoin));
        }

        // 120004: unlocks the page for the hero coins its first priced slot row asks.
        private Reply RunePageBuy(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<int> slots = _gameData.Codes(34).Skip((request.Int("page") - 1) * 12).Take(12).ToList();
            int price = slots.Select(code => _gameData.Int(code, "unlock_price_herocoin")).FirstOrDefault(p => p > 0);
            if (slots.Count == 0 || price > c.HeroCoin)
            {
                return Refuse(Fail);
            }
            c.HeroCoin -= price;
            if (!c.RunePages.Contains(slots[0]))
            {
                c.RunePages.Add(slots[0]);
            }
            return Data(Map("hero_coin", c.HeroCoin, "rune_inven_unlocked", string.Join(",", c.RunePages)));
        }

        // 120005 with design_by 0: the bag runes idx_1..idx_3, all of one rank, make a rune of the next rank
        // (a row of that rank drawn) for the gold of their rank's compose row (800209001 on).
        private Reply CombineRunes(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            if (request.Int("design_by") == 1)
            {
                return DesignCombineRune(request, c);
            }
            List<State.Rune> runes = Enumerable.Range(1, 3).Select(i => c.Runes.FirstOrDefault(r => !r.Equip && r.Idx == request.Int("idx_" + i))).ToList();
            if (runes.Contains(null) || runes.Distinct().Count() != 3)
            {
                return Refuse(RuneNotFound);
            }
            int rank = _gameData.Int(runes[0].Code, "rank_type");
            List<int> next = _gameData.Codes(35).Where(code => _gameData.Int(code, "rank_type") == rank + 1).ToList();
            int price = _gameData.Int(800209001 + rank - 1, "value");
            if (runes.Any(r => _gameData.Int(r.Code, "rank_type") != rank) || next.Count == 0)
            {
                return Refuse(Fail);
            }
            if (price > c.Gold)
            {
                return Refuse(NotEnoughGold);
            }
            c.Gold -= price;
            runes.ForEach(r => c.Runes.Remove(r));
            State.Rune made = _state.AddRune(c, next[_state.Draw.Next(next.Count)]);
            return Data(Map("rune", RuneRecord(c, made), "gold", c.Gold));
        }

        // 120005 with design_by 1: the bag rune idx_1 is made over by one of each design scroll given (item
        // idx): an advancement scroll raises its rank, an option or a shape scroll changes its option or
        // shape; it becomes the rune row that fits and keeps most of the rest, under a new idx, and the
        // scrolls are used up.
        private Reply DesignCombineRune(Request request, State.Character c)
        {
            State.Rune rune = c.Runes.FirstOrDefault(r => !r.Equip && r.Idx == request.Int("idx_1"));
            List<State.Item> scrolls = new[] { "design_item_rank", "design_item_option", "design_item_shape" }
                .Select(key => request.Int(key) == 0 ? null : _state.FindItem(c, request.Int(key))).ToList();
            if (rune == null || scrolls.All(s => s == null))
            {
                return Refuse(RuneNotFound);
            }
            int rank = _gameData.Int(rune.Code, "rank_type") + (scrolls[0] != null ? 1 : 0);
            System.Func<int, string, bool> kept = (code, column) => _gameData.Int(code, column) == _gameData.Int(rune.Code, column);
            int made = _gameData.Codes(35).Where(code => code != rune.Code && _gameData.Int(code, "rank_type") == rank
                    && (scrolls[1] == null || !kept(code, "option_code")) && (scrolls[2] == null || !kept(code, "shape_type")))
                .OrderByDescending(code => (kept(code, "option_code") ? 1 : 0) + (kept(code, "shape_type") ? 1 : 0)).FirstOrDefault();
            if (made == 0)
            {
                return Refuse(Fail);
            }
            List<State.Item> used = scrolls.Where(s => s != null).ToList();
            List<State.Item> removed = used.Where(s => _state.TakeItem(c, s, 1)).ToList();
            State.Rune remade = _state.AddRune(c, made);
            c.Runes.Remove(rune);
            Dictionary<string, object> reply = ItemChanges(used.Except(removed), removed);
            reply["rune"] = RuneRecord(c, remade);
            reply["gold"] = c.Gold;
            return Data(reply);
        }

        // 120006: the design scroll of item_code is made of its row's craft materials (craft_material_code1/2,
        // craft_material_amount1/2), taken from the bag's stacks.
        private Reply CreateDesignScroll(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            int code = request.Int("item_code");
            List<int[]> needs = Enumerable.Range(1, 2).Select(i => new[] { _gameData.Int(code, "craft_material_code" + i), _gameData.Int(code, "craft_material_amount" + i) }).ToList();
            List<State.Item> stacks = needs.Select(n => _state.ItemsOf(c).FirstOrDefault(i => i.Code == n[0] && n[0] > 0 && i.Amount >= n[1])).ToList();
            if (stacks.Contains(null) || stacks[0] == stacks[1])
            {
                return Refuse(NotEnoughAmount);
            }
            List<State.Item> removed = Enumerable.Range(0, 2).Where(i => _state.TakeItem(c, stacks[i], needs[i][1])).Select(i => stacks[i]).ToList();
            List<State.Item> changed = stacks.Except(removed).ToList();
            changed.Add(_state.AddToBag(c, code, 1));
            return Data(ItemChanges(changed, removed));
        }

        // 120007: the rune of idx goes for its row's sell_price_gold.
        private Reply SellRune(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.Rune rune = c == null ? null : c.Runes.FirstOrDefault(r => r.Idx == request.Int("idx"));
            if (rune == null || _gameData.Int(rune.Code, "sell_able") == 0)
            {
                return Refuse(RuneNotFound);
            }
            c.Runes.Remove(rune);
            c.Gold += _gameData.Int(rune.Code, "sell_price_gold");
            return Data(Map("gold", c.Gold));
        }

        // 120008: the rune of idx is gone.
        private Reply DestroyRune(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.Rune rune = c == null ? null : c.Runes.FirstOrDefault(r => r.Idx == request.Int("idx"));
            if (rune == null)
            {
                return Refuse(RuneNotFound);
            }
            c.Runes.Remove(rune);
            return Data(Map());
        }
    }
}
