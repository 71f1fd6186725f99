// Stand-in for the game's servers: the item commands past the bag's listing and wearing - sell,
// use, enchant, level up, evolve, option change, decompose - each answered from the character's
// items, gold and powder and the item rows of the game data (data/tables). A reply names the
// changed items ("items", as 40001 gives them) and the removed ones ("item_remove", serials).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        // Consumable use types, as Constants.ConsumableType numbers them.
        private const int UseStaminaCharge = 1;
        private const int NotEnoughAmount = 500;
        private const int NotEnoughCount = 514;
        private const int DecomposeByGrade = 2;

        /// <summary>The draw of the rates (enchant success) that the rows give in hundredths.</summary>
        private readonly Random _itemDraw = new Random();

        /// <summary>The reply's item part: the items that still stand and the serials of those gone.</summary>
        private static Dictionary<string, object> ItemChanges(IEnumerable<State.Item> changed, IEnumerable<State.Item> removed)
        {
            return Map("items", changed.Select(ItemRecord).ToList(), "item_remove", removed.Select(i => (object)i.Serial).ToList());
        }

        /// <summary>An option of the option group (option1_code, option2_code, ...), drawn evenly; 0 for a group with none.</summary>
        private int DrawOption(int group)
        {
            List<int> options = Enumerable.Range(1, 9).Select(i => _gameData.Int(group, "option" + i + "_code")).Where(o => o > 0).ToList();
            return options.Count == 0 ? 0 : options[_itemDraw.Next(options.Count)];
        }

        /// <summary>New equipment in the character's bag, with an option drawn from each of its row's option groups up to its option count.</summary>
        private State.Item GiveEquipment(State.Character c, int code)
        {
            State.Item item = _state.AddItem(c, code, false);
            for (int i = 0; i < System.Math.Min(_gameData.Int(code, "option_count"), item.Options.Length); i++)
            {
                item.Options[i] = DrawOption(_gameData.Int(code, "option_group_code" + (i + 1)));
            }
            return item;
        }

        /// <summary>A new character's start bag: stackable items stack, equipment comes one by one.</summary>
        private void GiveStartBag(State.Character c, int classCode)
        {
            foreach (int code in _gameData.StartBagItems(classCode))
            {
                if (_gameData.Int(code, "accumulate") == 1)
                {
                    _state.AddToBag(c, code, 1);
                }
                else
                {
                    GiveEquipment(c, code);
                }
            }
        }

        /// <summary>The character's unworn item of item_idx and item_code with at least item_count of it, or null.</summary>
        private State.Item HeldItem(State.Character c, Request request)
        {
            State.Item item = _state.FindItem(c, request.Int("item_idx"));
            int count = request.Int("item_count");
            return item == null || item.Wearing || item.Code != request.Int("item_code") || count < 1 || count > item.Amount ? null : item;
        }

        // 40010: sells item_count of the item for the row's sell price each; worn or unsellable items are refused.
        private Reply SellItem(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            State.Item item = HeldItem(c, request);
            if (item == null || _gameData.Int(item.Code, "sell_able") == 0)
            {
                return Refuse(Fail);
            }
            int count = request.Int("item_count");
            c.Gold += _gameData.Int(item.Code, "sell_price") * count;
            bool gone = _state.TakeItem(c, item, count);
            Dictionary<string, object> data = ItemChanges(gone ? new State.Item[0] : new[] { item }, gone ? new[] { item } : new State.Item[0]);
            data["gold"] = c.Gold;
            return Data(data);
        }

        // 40011: uses item_count of a consumable; a stamina charge adds the row's use_value each.
        // An item the row gives no use type is refused.
        private Reply UseItem(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            State.Item item = HeldItem(c, request);
            if (item == null || _gameData.Int(item.Code, "use_type") == 0)
            {
                return Refuse(Fail);
            }
            int count = request.Int("item_count");
            if (_gameData.Int(item.Code, "use_type") == UseStaminaCharge)
            {
                c.Stamina += _gameData.Int(item.Code, "use_value") * count;
            }
            bool gone = _state.TakeItem(c, item, count);
            Dictionary<string, object> data = ItemChanges(gone ? new State.Item[0] : new[] { item }, gone ? new[] { item } : new State.Item[0]);
            data["stamina"] = c.Stamina;
            return Data(data);
        }
   
        /// <summary>
        /// Takes the gold and the materials (code and count each) from the character; the
        /// materials' stacks go in changed or removed. False, with the refusal, when the character
        /// holds too little of either (nothing is taken then); too few materials is refused with
        /// the code the client answers with its own popup.
        /// </summary>
        private bool TakeCost(State.Character c, int gold, IEnumerable<KeyValuePair<int, int>> materials, List<State.Item> changed, List<State.Item> removed, out Reply refusal)
        {
            List<KeyValuePair<int, int>> needs = materials.Where(m => m.Key > 0 && m.Value > 0).ToList();
            List<State.Item> stacks = needs.Select(m => _state.ItemsOf(c).FirstOrDefault(i => !i.Wearing && i.Code == m.Key && i.Amount >= m.Value)).ToList();
            refusal = gold > c.Gold ? Refuse(NotEnoughGold) : stacks.Contains(null) ? Refuse(NotEnoughCount) : null;
            if (refusal != null)
            {
                return false;
            }
            c.Gold -= gold;
            for (int i = 0; i < needs.Count; i++)
            {
                (_state.TakeItem(c, stacks[i], needs[i].Value) ? removed : changed).Add(stacks[i]);
            }
            return true;
        }

        /// <summary>The row's numbered materials (column code1.., count1..) as code and count.</summary>
        private IEnumerable<KeyValuePair<int, int>> Materials(int row, string codeColumn, string countColumn, int slots)
        {
            return Enumerable.Range(1, slots).Select(i => new KeyValuePair<int, int>(_gameData.Int(row, codeColumn + i), _gameData.Int(row, countColumn + i)));
        }

        // 40012: enchants the item one level: the enchant row of the next level (the item row's
        // enchant_code plus the level) takes its gold and stones and succeeds at its success_rate.
        // The reply: the item and the stones, the gold, the item's serial and the result (1 success).
        private Reply EnchantItem(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            State.Item item = _state.FindItem(c, request.Int("item_idx"));
            int level = item == null ? 0 : _gameData.Int(item.EnchantCode, "enchant_level");
            if (item == null || _gameData.Int(item.Code, "enchant_able") == 0 || level >= _gameData.Int(item.Code, "max_enchant"))
            {
                return Refuse(Fail);
            }
            int next = _gameData.Int(item.Code, "enchant_code") + level + 1;
            List<State.Item> changed = new List<State.Item> { item };
            List<State.Item> removed = new List<State.Item>();
            Reply refusal;
            if (!TakeCost(c, _gameData.Int(next, "need_gold"), new[] { new KeyValuePair<int, int>(_gameData.Int(next, "need_item_code"), _gameData.Int(next, "need_item_count")) }, changed, removed, out refusal))
            {
                return refusal;
            }
            bool success = _itemDraw.Next(100) < _gameData.Int(next, "success_rate");
            if (success)
            {
                item.EnchantCode = next;
            }
            Dictionary<string, object> data = ItemChanges(changed, removed);
            data["gold"] = c.Gold;
            data["serial_code"] = item.Serial;
            data["enchant_result"] = success ? 1 : 0;
            return Data(data);
        }

        // 40005: evolves the item into its row's evolution_item_code for the row's evolve price and
        // evolution materials (five slots); level and enchant stay. The reply names the evolved item.
        private Reply EvolveItem(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            State.Item item = _state.FindItem(c, request.Int("item_idx"));
            int evolved = item == null ? 0 : _gameData.Int(item.Code, "evolution_item_code");
            if (evolved == 0 || _gameData.Int(item.Code, "compose_able") == 0)
            {
                return Refuse(Fail);
            }
            List<State.Item> changed = new List<State.Item> { item };
            List<State.Item> removed = new List<State.Item>();
            Reply refusal;
            if (!TakeCost(c, _gameData.Int(item.Code, "evolve_price_gold"), Materials(item.Code, "evolution_material_code", "evolution_material_count", 5), changed, removed, out refusal))
            {
                return refusal;
            }
            item.Code = evolved;
            Dictionary<string, object> data = ItemChanges(changed, removed);
            data["gold"] = c.Gold;
            data["serial_code"] = item.Serial;
            return Data(data);
        }

        // 4306: composes (the older command form): Item is [item_seq, levels gained, experience
        // gained], resource the ingredients [serial, amount] (unworn equipment, not the item), money
        // [gem, gold, ...] the price the client worked out. The ingredients go, the price is taken.
        private Reply ComposeItem(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<System.Text.Json.JsonElement> item = request.Array("Item").ToList();
            List<System.Text.Json.JsonElement> money = request.Array("money").ToList();
            State.Item target = item.Count < 3 ? null : _state.ItemsOf(c).FirstOrDefault(i => i.Seq == item[0].GetInt32());
            List<State.Item> ingredients = request.Array("resource").Select(r => _state.ItemsOf(c).FirstOrDefault(i => i.Serial == r[0].ToString() && !i.Wearing && i != target)).ToList();
            int gold = money.Count > 1 ? money[1].GetInt32() : 0;
            if (target == null || ingredients.Count == 0 || ingredients.Contains(null) || gold < 0)
            {
                return Refuse(Fail);
            }
            if (gold > c.Gold)
            {
                return Refuse(NotEnoughGold);
            }
            c.Gold -= gold;
            target.Level = System.Math.Min(target.Level + item[1].GetInt32(), System.Math.Max(1, _gameData.Int(target.Code, "max_level")));
            target.Exp += item[2].GetInt32();
            foreach (State.Item ingredient in ingredients)
            {
                _state.TakeItem(c, ingredient, ingredient.Amount);
            }
            Dictionary<string, object> data = ItemChanges(new[] { target }, ingredients);
            data["gold"] = c.Gold;
            return Data(data);
        }

        // The option change material, as EquipOptionChangeController names it.
        private const int OptionChangeMaterial = 110720001;

        // 40015: draws again each of the item's options that option1_lock..option3_lock leaves
        // open, from the item row's option group of its slot; it takes one material more than the
        // changes made so far and 100 gold for each material, as the option change window shows.
        private Reply ChangeItemOption(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            State.Item item = _state.FindItem(c, request.Int("item_idx"));
            if (item == null || item.Options.All(o => o == 0))
            {
                return Refuse(Fail);
            }
            int count = item.OptionChangeCount + 1;
            List<State.Item> changed = new List<State.Item> { item };
            List<State.Item> removed = new List<State.Item>();
            Reply refusal;
            if (!TakeCost(c, count * 100, new[] { new KeyValuePair<int, int>(OptionChangeMaterial, count) }, changed, removed, out refusal))
            {
                return refusal;
            }
            for (int i = 0; i < item.Options.Length; i++)
            {
                if (item.Options[i] > 0 && request.Int("option" + (i + 1) + "_lock") == 0)
                {
                    item.Options[i] = DrawOption(_gameData.Int(item.Code, "option_group_code" + (i + 1)));
                }
            }
            item.OptionChangeCount = count;
            Dictionary<string, object> data = ItemChanges(changed, removed);
            data["gold"] = c.Gold;
            return Data(data);
        }

        // 40006: decomposes the unworn equipment of the numbers item_idx lists, or, by grade
        // (item_disassemble_type 2, one item named for each grade), all the unworn equipment of
        // those grades: each gives its row's powder and premium_powder as fairy powder and luxury fairy
        // powder. The reply: the result (1, no bonus drawn), the powder given and the serials gone.
        private Reply DecomposeItems(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<State.Item> items = request.Array("item_idx").Select(idx => _state.FindItem(c, idx.GetInt32())).ToList();
            if (items.Count == 0 || items.Any(i => i == null || i.Wearing || _gameData.Int(i.Code, "equip_parts") == 0))
            {
                return Refuse(Fail);
            }
            if (request.Int("item_disassemble_type") == DecomposeByGrade)
            {
                List<int> grades = items.Select(i => _gameData.Int(i.Code, "item_grade")).ToList();
                items = c.Bag.Where(i => _gameData.Int(i.Code, "equip_parts") > 0 && grades.Contains(_gameData.Int(i.Code, "item_grade"))).ToList();
            }
            int powder = items.Sum(i => _gameData.Int(i.Code, "powder"));
            int luxury = items.Sum(i => _gameData.Int(i.Code, "premium_powder"));
            foreach (State.Item item in items)
            {
                _state.TakeItem(c, item, item.Amount);
            }
            c.Powder += powder;
            c.LuxuryPowder += luxury;
            Dictionary<string, object> data = ItemChanges(new State.Item[0], items);
            data["disassemble_result"] = 1;
            data["fairy_powder"] = powder;
            data["luxury_fairy_powder"] = luxury;
            return Data(data);
        }

        // 40007: makes the item of item_code from its row's craft material (craft_material_code1
        // times craft_material_amount1), which is taken; the new item comes to the bag with options
        // drawn from its groups. The reply names the new item (serial_code).
        private Reply ProducePieceItem(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            int code = request.Int("item_code");
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            if (_gameData.Int(code, "craft_material_code1") == 0)
            {
                return Refuse(Fail);
            }
            List<State.Item> changed = new List<State.Item>();
            List<State.Item> removed = new List<State.Item>();
            Reply refusal;
            if (!TakeCost(c, 0, Materials(code, "craft_material_code", "craft_material_amount", 1), changed, removed, out refusal))
            {
                return refusal;
            }
            State.Item item = GiveEquipment(c, code);
            changed.Add(item);
            Dictionary<string, object> data = ItemChanges(changed, removed);
            data["serial_code"] = item.Serial;
            return Data(data);
        }
    }
}
