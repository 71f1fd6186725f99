// Stand-in for the game's servers: buys of real-money products (251, PurchaseItem). A product is
// given only against a payment the store confirmed (Purchase.Authorized); the store stand-in never
// takes one, so the server holds none and answers ERROR_PURCHASE_FALSE (no payment found): nothing
// is given. The store review prompt (290): the user's answer is kept as its shop state, and a yes
// is answered with the store's address (the one the version reply gives).
using System;

namespace GameServer
{
    public partial class Commands
    {
        private const int PurchaseNotFound = 1098;

        private Reply PurchaseItem(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (user)
            {
                user.PurchaseRefusals++;
            }
            return Refuse(PurchaseNotFound);
        }

        private Reply MoveReviewPage(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            Reply reply = new Reply();
            lock (user)
            {
                user.ShopState = Math.Max(user.ShopState, request.Int("ShopState"));
                reply.Top["ShopState"] = user.ShopState;
            }
            reply.Top["ShopUrl"] = request.Int("ShopState") == 1 ? MarketUrl : string.Empty;
            return reply;
        }
    }
}
