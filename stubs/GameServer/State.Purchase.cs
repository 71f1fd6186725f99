// Stand-in for the game's servers: gifts by post (the welcome gold, a friend's stamina, the ranked
// season's gems, and what a package bought for gems holds: an item a post, its kind,
// PostInfo.KindType, by the item's sort_type), to be taken within a week.
using System.Collections.Generic;

namespace GameServer
{
    public partial class State
    {
        public const int PackagePostMentCode = 920262103;

        /// <summary>The post kind of an item, by its sort_type (equipment, material, piece, consumable).</summary>
        public static readonly Dictionary<int, int> ItemPostKinds = new Dictionary<int, int> { { 1, 11 }, { 2, 13 }, { 3, 12 }, { 4, 14 } };

        /// <summary>
        /// Puts a gift of the kind (PostInfo.KindType; an item's code where the gift is an item), so many
        /// of it, with its text into the character's postbox (its list: 1 the stamina list), to be
        /// taken within a week.
        /// </summary>
        public void PostGift(Character to, int mentCode, int kind, int count, int item = 0, int listType = 0)
        {
            lock (to.Posts)
            {
                to.Posts.Add(new Post
                {
                    Seq = ++_nextPostSeq, ListType = listType, Code = WelcomePostCode, MentCode = mentCode, GiftType = kind,
                    GiftCode = item, GiftCount = count, LimitTime = System.DateTimeOffset.UtcNow.AddDays(7).ToUnixTimeSeconds(),
                });
            }
        }
    }
}
