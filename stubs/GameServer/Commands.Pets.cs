// Stand-in for the game's servers: the pet commands (50001 inventory, 50002 equip, 50004 level,
// 50005 evolve). A pet travels as the map PetInfo.CreatePetInfo reads (idx, code, exp, enchant,
// piece, slot); levelling feeds bag items whose use_value is experience, evolving makes the pet its
// row's evolve_pet_code for the row's gold, hero coins and three materials (table 47).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private const int PetNotAllowed = 5001;

        private static Dictionary<string, object> PetRecord(State.Pet p)
        {
            return Map("idx", p.Seq, "code", p.Code, "exp", p.Exp, "enchant", p.Enchant, "piece", p.Piece, "slot", p.Slot);
        }

        // 50001: the character's pets.
        private Reply PetInven(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            return Data(Map("pets", c.Pets.Select(p => (object)PetRecord(p)).ToList()));
        }

        // 50002: the pets of pet_equips take the slots in their order; the others none.
        private Reply PetEquip(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<int> seqs = request.Array("pet_equips").Select(e => e.GetInt32()).ToList();
            foreach (State.Pet p in c.Pets)
            {
                p.Slot = seqs.IndexOf(p.Seq) + 1;
            }
            return Data(Map("equips", c.Pets.Select(p => (object)PetRecord(p)).ToList()));
        }

        // 50004: the pet of pet_code takes item_count bag items of item_code as experience.
        private Reply PetLevel(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.Pet pet = c == null ? null : c.Pets.FirstOrDefault(p => p.Code == request.Int("pet_code"));
            int itemCode = request.Int("item_code");
            int count = request.Int("item_count");
            if (pet == null || count <= 0 || !_state.TakeFromBag(c, itemCode, count))
            {
                return Refuse(PetNotAllowed);
            }
            pet.Exp += _gameData.Int(itemCode, "use_value") * count;
            Dictionary<string, object> record = PetRecord(pet);
            record["material_item_1_code"] = itemCode;
            record["material_item_1_after"] = _state.BagCount(c, itemCode);
            return Data(Map("equips", record));
        }

        // 50005: the pet of pet_code becomes its evolve_pet_code, paying the row's price and materials.
        private Reply PetEvolve(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.Pet pet = c == null ? null : c.Pets.FirstOrDefault(p => p.Code == request.Int("pet_code"));
            int next = pet == null ? 0 : _gameData.Int(pet.Code, "evolve_pet_code");
            if (next <= 0)
            {
                return Refuse(PetNotAllowed);
            }
            int gold = _gameData.Int(pet.Code, "evolve_price_gold");
            int heroCoin = _gameData.Int(pet.Code, "evolve_price_herocoin");
            int[] materials = Enumerable.Range(1, 3).Select(i => _gameData.Int(pet.Code, "evolve_material_item" + i + "_code")).ToArray();
            int[] counts = Enumerable.Range(1, 3).Select(i => _gameData.Int(pet.Code, "evolve_material_item" + i + "_count")).ToArray();
            if (gold > c.Gold || heroCoin > c.HeroCoin)
            {
                return Refuse(NotEnoughGold);
            }
            if (Enumerable.Range(0, 3).Any(i => materials[i] > 0 && _state.BagCount(c, materials[i]) < counts[i]))
            {
                return Refuse(PetNotAllowed);
            }
            for (int i = 0; i < 3; i++)
            {
                _state.TakeFromBag(c, materials[i], counts[i]);
            }
            c.Gold -= gold;
            c.HeroCoin -= heroCoin;
            pet.Code = next;
            Dictionary<string, object> record = PetRecord(pet);
            for (int i = 0; i < 3; i++)
            {
                record["material_item_" + (i + 1) + "_code"] = materials[i];
                record["material_item_" + (i + 1) + "_after"] = _state.BagCount(c, materials[i]);
            }
            record["gold_after"] = c.Gold;
            record["herocoin_after"] = c.HeroCoin;
            return Data(Map("equips", record));
        }
    }
}
