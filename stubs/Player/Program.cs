// The stand-in for the Unity player: creates the boot object with the project's IntroEntry, as the
// first scene would, and runs frames. Until the engine stand-in and IntroEntry are built it only says so.
using System;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("The boot object (IntroEntry) can not start yet: the engine stand-in is not built.");
            return 0;
        }
    }
}
