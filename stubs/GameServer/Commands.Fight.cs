// Stand-in for the game's servers: a stage's drops and a revive in it (see Commands.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private const int StageClearQuest = 3;

        // 100000 for the tutorials (sort type 0): the user's, whichever hero asks (at the character
        // select none is chosen yet); the ones the data opens that the user has not played are given,
        // and the played ones are listed as rewarded.
        private List<object> Tutorials(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            if (user == null)
            {
                return new List<object>();
            }
            lock (user.Tutorials)
            {
                State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
                foreach (int code in _gameData.StartQuests(0, c == null ? 1 : c.Level).Where(code => !user.Tutorials.Any(q => q.Code == code) && !user.TutorialsDone.Contains(code)))
                {
                    _state.GiveTutorial(user, code);
                }
                return user.Tutorials.Select(q => (object)QuestRecord(q))
                    .Concat(user.TutorialsDone.Select(code => (object)Map("quest_code", code, "reward", 1))).ToList();
            }
        }

        // A tutorial whose quest is a clear of the stage is played once the stage is cleared.
        private void FinishTutorials(State.Character c, int stage)
        {
            State.User user = _state.FindUser(c.UserSeq);
            lock (user.Tutorials)
            {
                foreach (State.Quest quest in user.Tutorials.Where(q => _gameData.Int(q.Code, "quest_complete_type_1") == StageClearQuest
                    && _gameData.Int(q.Code, "first_complete_code_1") == stage).ToList())
                {
                    user.Tutorials.Remove(quest);
                    user.TutorialsDone.Add(quest.Code);
                }
            }
        }

        // The drops an entry of the stage plans (its row's drop_item_code and drop_item_count): the
        // entry's reply lists them for its monsters (90001 reward_info.monster), its clear gives them.
        private List<object> PlanDrops(State.Character c, int stage)
        {
            c.Drops.Clear();
            if (_gameData.Int(stage, "drop_item_code") > 0)
            {
                c.Drops.Add(new[] { _gameData.Int(stage, "drop_item_code"), _gameData.Int(stage, "drop_item_count") });
            }
            return c.Drops.Select(d => (object)Map("reward", d[0], "reward_count", d[1])).ToList();
        }

        // 90002's drop_item: the planned drops go into the bag once an entry is cleared.
        private Dictionary<string, object> GiveDrops(State.Character c)
        {
            List<object> items = c.Drops.Select(d =>
            {
                Dictionary<string, object> record = (Dictionary<string, object>)ItemRecord(_state.AddToBag(c, d[0], d[1]));
                record["serial_code"] = record["item_serial"];
                return (object)record;
            }).ToList();
            c.Drops.Clear();
            return Map("consumable_inven", items);
        }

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
