// Stand-in for the game's servers: the item commands past the bag's listing and wearing - sell,
// use, enchant, level up, evolve, option change, decompose - each answered from the character's
// items, gold and powder and the item rows of the game data (data/tables). A reply names the
// changed items ("items", as 40001 gives them) and the removed ones ("item_remove", serials).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        // Consumable use types, as Constants.ConsumableType numbers them.
        private const int UseStaminaCharge = 1;

        /// <summary>The reply's item part: the items that still stand and the serials of those gone.</summary>
        private static Dictionary<string, object> ItemChanges(IEnumerable<State.Item> changed, IEnumerable<State.Item> removed)
        {
            return Map("items", changed.Select(ItemRecord).ToList(), "item_remove", removed.Select(i => (object)i.Serial).ToList());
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
    }
}
