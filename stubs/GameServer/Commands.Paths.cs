// Stand-in for the game's servers: the stage clear's pay and a new hero's first achievements (see Commands.cs).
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
            c.Exp += _gameData.Int(stage, "clear_exp");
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
    }
}
