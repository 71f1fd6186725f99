// Stand-in for the game's servers: who is online (the heroes registered on the channel server) and
// the stamina friends send each other (a post in the stamina list).
using System.Collections.Generic;

namespace GameServer
{
    public partial class State
    {
        // A friend's stamina gift: the post it comes as (the game's own post row, a text of its
        // own), what it carries (stamina, PostInfo.KindType.FreeStammina) and how much.
        public const int StaminaPostMentCode = 920263601;
        public const int GiftStamina = 5;
        public const int FriendStamina = 1;

        /// <summary>The characters registered on the channel server now.</summary>
        public readonly HashSet<int> Online = new HashSet<int>();

        /// <summary>Puts a stamina post from a friend into the character's stamina list.</summary>
        public void GiveStamina(Character to)
        {
            PostGift(to, StaminaPostMentCode, GiftStamina, FriendStamina, listType: 1);
        }
    }
}
