// Stand-in for the game's servers: coupons (299998). A code the server knows pays its gold once
// per user, by post; an unknown code or one the user has used is refused.
namespace GameServer
{
    public partial class Commands
    {
        private const int InvalidCoupon = 100001;
        private const int AlreadyCoupon = 100002;

        // 299998: the typed code (upper or lower case alike).
        private Reply UseCoupon(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.User user = c == null ? null : _state.FindUser(c.UserSeq);
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            string code = request.Str("code").Trim().ToUpperInvariant();
            int gold;
            if (!_state.Coupons.TryGetValue(code, out gold))
            {
                return Refuse(InvalidCoupon);
            }
            lock (user)
            {
                if (!user.CouponsUsed.Add(code))
                {
                    return Refuse(AlreadyCoupon);
                }
            }
            _state.PostCouponReward(c, gold);
            return Data(Map());
        }
    }
}
