// Stand-in for the game's servers: the co-op party stage's party server (110002: the relay, which
// pairs the askers, PvpService) and its AI partner (161200): another user's hero, drawn at random, with its worn gear
// (with none, an answer without a partner).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        // 161200: a random hero of another user as the asker's AI partner, with the power its device
        // last told; with none, an answer without a character (the client's countdown then runs out).
        private Reply InformRandomAIPlayer(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            List<State.Character> others = c == null ? new List<State.Character>()
                : _state.AllCharacters().Where(o => o.UserSeq != c.UserSeq).OrderBy(o => o.Seq).ToList();
            if (others.Count == 0)
            {
                return c == null ? Refuse(NotExistCharacter) : Data(Map());
            }
            State.Character partner = others[_state.Draw.Next(others.Count)];
            return Data(Map("character", Map("CharacterSeq", partner.Seq, "UserSeq", partner.UserSeq, "character_name", partner.Name,
                    "character_code", partner.ClassCode, "character_level_code", NormalLevelCodeBase + partner.Level,
                    "character_paragon_code", ParagonLevelCodeBase + partner.ParagonLevel, "character_gs", partner.Power),
                "user", Map("vip_code", VipLevelZeroCode),
                "equip", _state.ItemsOf(partner).Where(i => i.Wearing).Select(ItemRecord).ToList()));
        }

        // 110002: the party server's address; the asker's register there is a party's.
        private Reply InformPartyServer(Request request)
        {
            lock (_state.PartyAskers)
            {
                _state.PartyAskers.Add(request.Int("CharacterSeq"));
            }
            return RealtimeAddress(Settings.RelayPort);
        }
    }
}
