// Stand-in for the game's servers: a revive in a stage (see Commands.cs).
using System;

namespace GameServer
{
    public partial class Commands
    {
        // 90004: a revive in the entered stage takes the gems of the stage's price tier (the
        // revive's number, at most 3: rebirthN_price_gem), as long as the stage allows another
        // (rebirth_able_count); the reply carries the entry's revive count and the user's gems.
        private Reply Revive(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.User user = c == null ? null : _state.FindUser(c.UserSeq);
            int stage = request.Int("stage_code");
            if (c == null || user == null || stage != c.EnteredStage)
            {
                return Refuse(NotExistCharacter);
            }
            lock (user)
            {
                if (c.ReviveEntry != c.StageEnterCount)
                {
                    c.ReviveEntry = c.StageEnterCount;
                    c.Revives = 0;
                }
                if (c.Revives >= _gameData.Int(stage, "rebirth_able_count"))
                {
                    return Refuse(Fail);
                }
                int price = _gameData.Int(stage, "rebirth" + Math.Min(c.Revives + 1, 3) + "_price_gem");
                if (user.Gem < price)
                {
                    return Refuse(NotEnoughCash);
                }
                user.Gem -= price;
                c.Revives++;
                return Data(Map("dungeon_revival_count", c.Revives, "cash", user.Gem));
            }
        }
    }
}
