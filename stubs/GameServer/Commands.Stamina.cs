// Stand-in for the game's servers: stamina's refill over time, counted as the client counts it - a
// point every charge time (table 80, 800401006, in seconds) up to the level's stamina_max (table
// 31); the seconds left to the next point go to the client as stamina_refresh_remaintime.
using System;

namespace GameServer
{
    public partial class Commands
    {
        private const int StaminaChargeTimeCode = 800401006;

        /// <summary>Adds the points the time since the last counted one has made.</summary>
        private void RefillStamina(State.Character c)
        {
            long now = Now();
            int max = _gameData.Int(NormalLevelCodeBase + c.Level, "stamina_max");
            int charge = Math.Max(1, _gameData.Int(StaminaChargeTimeCode, "value"));
            lock (c)
            {
                if (c.Stamina < max)
                {
                    long points = (now - c.StaminaCountedAt) / charge;
                    c.Stamina = (int)Math.Min(max, c.Stamina + points);
                    c.StaminaCountedAt += points * charge;
                }
                if (c.Stamina >= max)
                {
                    c.StaminaCountedAt = now;
                }
            }
        }

        /// <summary>
        /// The seconds left to the next point, as a time that many seconds ago (the client takes
        /// the seconds since it from the charge time as the point's past time), in the server's
        /// local time as the client reads it.
        /// </summary>
        private string StaminaRemainTime(State.Character c)
        {
            long now = Now();
            long remaining = Math.Max(0, _gameData.Int(StaminaChargeTimeCode, "value") - (now - c.StaminaCountedAt));
            return DateTimeOffset.FromUnixTimeSeconds(now - remaining).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
