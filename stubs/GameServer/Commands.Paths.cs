// Stand-in for the game's servers: the stage clear's pay, the chapters, a new hero's first achievements and the daily mission of finishing the others (see Commands.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        // A stage clear pays the stage's clear gold and experience (as the entry's reply named
        // them) once for its entry: a second clear of the same entry pays nothing.
        private void PayClear(State.Character c, int stage, int entry)
        {
            if (entry != c.StageEnterCount || entry == c.PaidEntry)
            {
                return;
            }
            c.PaidEntry = entry;
            c.Gold += _gameData.Int(stage, "clear_gold");
            GiveExp(c, _gameData.Int(stage, "clear_exp"), IsHardStage(stage));
        }

        // A hard stage's code is its normal stage's plus 1000000 (the million digit 2, as
        // StageTable.IsHardModeCode reads it); its experience is paragon experience.
        private static bool IsHardStage(int stage)
        {
            return stage / 1000000 % 10 == 2;
        }

        // Experience given to the hero, normal or paragon: the level rises while the experience
        // reaches its level row's accumulate_xp (as Hero.Levelup counts), up to the last row.
        private void GiveExp(State.Character c, int exp, bool paragon = false)
        {
            if (paragon)
            {
                c.ParagonExp += exp;
                c.ParagonLevel = ReachedLevel(ParagonLevelCodeBase, c.ParagonLevel, c.ParagonExp);
            }
            else
            {
                c.Exp += exp;
                c.Level = ReachedLevel(NormalLevelCodeBase, c.Level, c.Exp);
            }
        }

        private int ReachedLevel(int codeBase, int level, int exp)
        {
            while (_gameData.Int(codeBase + level + 1, "code") != 0 && exp >= _gameData.Int(codeBase + level, "accumulate_xp"))
            {
                level++;
            }
            return level;
        }

        // A chapter's intro (ChapterIntroState): watchable until watched.
        private const int IntroCanWatch = 1;
        private const int IntroWatched = 2;

        // 20005's area_info: the chapters (areas) of the stages the hero cleared, with their stage
        // missions met and their intro watchable until watched; no area reward taken.
        private List<object> AreaRecords(State.Character c)
        {
            return c.ClearedStages.GroupBy(s => _gameData.Int(s.Key, "area_code")).Where(a => a.Key > 0).OrderBy(a => a.Key)
                .Select(a => (object)Map("clear_area_code", a.Key, "area_achieve_count", a.Sum(s => s.Value.Sum()),
                    "intro_watched", c.WatchedAreas.Contains(a.Key) ? IntroWatched : IntroCanWatch,
                    "area_reward1", 0, "area_reward2", 0, "area_reward3", 0)).ToList();
        }

        // 90020: the chapter's intro was watched (a chapter the hero has opened).
        private Reply WatchChapterIntro(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            int area = request.Int("area_code");
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (c.ClearedStages)
            {
                if (!c.ClearedStages.Keys.Any(s => _gameData.Int(s, "area_code") == area))
                {
                    return Refuse(Fail);
                }
                c.WatchedAreas.Add(area);
                return Data(Map("area_code", area));
            }
        }

        // 90002's reward_area_code: the clear that has every stage of its chapter cleared (the
        // area's stage_count, as StageManager.IsAllClear counts) ends the chapter, once; else 0.
        private int EndChapter(State.Character c, int stage)
        {
            int area = _gameData.Int(stage, "area_code");
            int count = _gameData.Int(area, "stage_count");
            if (area <= 0 || count <= 0 || c.EndedAreas.Contains(area) || c.ClearedStages.Keys.Count(s => _gameData.Int(s, "area_code") == area) < count)
            {
                return 0;
            }
            c.EndedAreas.Add(area);
            return area;
        }

        // A hero with no achievement yet gets the ones the data starts with (start 1), at no
        // progress, as it gets the quests its level opens.
        private void OpenFirstAchieves(State.Character c)
        {
            if (c.Achieves.Count > 0 || c.AchieveRewarded.Count > 0)
            {
                return;
            }
            foreach (int code in _gameData.FirstAchieves())
            {
                c.Achieves[code] = 0;
            }
        }

        // The daily mission of finishing the others (DailyFirstComplete, 520050...) counts the
        // daily missions whose reward was taken today.
        private void CountRewardedDailies(State.Character c)
        {
            foreach (int code in _gameData.DailyCompletes())
            {
                c.Daily[code] = Math.Min(c.DailyRewarded.Count(d => d / 1000 != code / 1000), _gameData.CompleteValue(code));
            }
        }

        private static int PlayCount(State.Character c, int stage)
        {
            int clears;
            return c.StageClears.TryGetValue(stage, out clears) ? clears : 0;
        }

        // A quest's step once complete (RenewalQuest's steps: 1 offered, 2 and on accepted).
        private const int QuestComplete = 100;

        // 100002: the reward of a completed quest (step 100): the data's gold, experience and gems
        // are paid once, the quest is done, and the quests it leads to (next_quest_1..4) are given.
        private Reply RewardQuest(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.User user = c == null ? null : _state.FindUser(c.UserSeq);
            State.Quest quest = c == null ? null : c.Quests.FirstOrDefault(q => q.Seq == request.Int("idx") && q.Code == request.Int("quest_code"));
            if (user == null || quest == null || quest.Step < QuestComplete)
            {
                return Refuse(QuestNotFound);
            }
            List<object> next = new List<object>();
            lock (c.Quests)
            {
                c.Quests.Remove(quest);
                c.QuestsDone.Add(quest.Code);
                int gold = _gameData.Int(quest.Code, "get_gold");
                int xp = _gameData.Int(quest.Code, "get_xp");
                int gem = _gameData.Int(quest.Code, "get_gem");
                c.Gold += gold;
                GiveExp(c, xp);
                user.Gem += gem;
                for (int i = 1; i <= 4; i++)
                {
                    int code = _gameData.Int(quest.Code, "next_quest_" + i);
                    if (code > 0 && !c.QuestsDone.Contains(code))
                    {
                        next.Add(QuestRecord(_state.GiveQuest(c, code, quest.ManageType)));
                    }
                }
                return Data(Map("idx", quest.Seq, "sort_type", quest.ManageType, "item_add", List(), "quests", next,
                    "reward_wealth", Map("get_gold", gold, "get_xp", xp, "get_gem", gem)));
            }
        }
    }
}
