// Stand-in for the game's servers: the coupons the server knows (by code, with the gold their post
// pays) and the ones each user has used.
using System.Collections.Generic;

namespace GameServer
{
    public partial class State
    {
        public const int CouponPostCode = 850000002;
        public const int CouponPostMentCode = 920262102;

        public readonly Dictionary<string, int> Coupons = new Dictionary<string, int> { { "WELCOME", 300 } };

        public partial class User
        {
            public readonly HashSet<string> CouponsUsed = new HashSet<string>();
        }

        /// <summary>Puts a coupon's gold in the character's postbox, to be taken within a week.</summary>
        public Post PostCouponReward(Character character, int gold)
        {
            lock (_lock)
            {
                Post post = new Post
                {
                    Seq = ++_nextPostSeq, Code = CouponPostCode, MentCode = CouponPostMentCode, GiftType = GiftGold, GiftCount = gold,
                    LimitTime = System.DateTimeOffset.UtcNow.AddDays(7).ToUnixTimeSeconds(),
                };
                character.Posts.Add(post);
                return post;
            }
        }
    }
}
