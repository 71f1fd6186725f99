// Stands in for ProudNet's PreciseCurrentTime (Nettention.Proud): a millisecond clock for timing
// RMI handlers.
using System.Diagnostics;

namespace Nettention.Proud
{
    public static class PreciseCurrentTime
    {
        private static readonly Stopwatch _clock = Stopwatch.StartNew();

        public static long GetTimeMs()
        {
            return _clock.ElapsedMilliseconds;
        }
    }
}
