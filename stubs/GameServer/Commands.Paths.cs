// Stand-in for the game's servers: the stage clear's pay (see Commands.cs).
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
    }
}
