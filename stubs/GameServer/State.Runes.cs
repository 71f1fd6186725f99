// Stand-in for the game's servers: each character's runes - the rune row's code, and whether it is
// set in a rune page and in which slot (slots count on from page to page, 12 a page) - and the rune
// pages it has unlocked, named by the code of each page's first slot.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        public class Rune
        {
            public int Idx;
            public int Code;
            public bool Equip;
            public int Place;
        }

        public partial class Character
        {
            public readonly List<Rune> Runes = new List<Rune>();
            public readonly List<int> RunePages = new List<int>();
        }

        /// <summary>Gives the character a rune of the code, in its rune bag, under a new idx.</summary>
        public Rune AddRune(Character character, int code)
        {
            lock (character.Runes)
            {
                Rune rune = new Rune { Idx = character.Runes.Count == 0 ? 1 : character.Runes.Max(r => r.Idx) + 1, Code = code };
                character.Runes.Add(rune);
                return rune;
            }
        }
    }
}
