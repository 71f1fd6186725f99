// Stand-in for the game's servers: buys of products (251, PurchaseItem). A real-money product is
// given only against a payment the store confirmed (Purchase.Authorized); the store stand-in never
// takes one, so the server holds none and answers ERROR_PURCHASE_FALSE (no payment found): nothing
// is given. A package the client prices in gems (price_gem, no real-money price: the level-up
// package, which UILevelUpPackagePopup offers at half its price_gem) takes those gems, and what it
// holds (item1_code and item1_count, item2_code ...) comes by post, an item a post; the reply
// gives the money.
// The store review prompt (290): the user's answer is kept as its shop state, and a yes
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
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (user == null || c == null || c.UserSeq != user.Seq)
            {
                return Refuse(NotExistCharacter);
            }
            int code = request.Int("ObjectCode");
            int price = _gameData.Int(code, "price_gem");
            lock (user)
            {
                if (price <= 0 || _gameData.Int(code, "price_cash_aos") > 0)
                {
                    user.PurchaseRefusals++;
                    return Refuse(PurchaseNotFound);
                }
                int gems = (int)Math.Round(price * 0.5f);
                if (gems > user.Gem)
                {
                    return Refuse(NotEnoughCash);
                }
                user.Gem -= gems;
            }
            for (int i = 1, item; (item = _gameData.Int(code, "item" + i + "_code")) > 0; i++)
            {
                _state.PostGift(c, State.PackagePostMentCode, State.ItemPostKinds[_gameData.Int(item, "sort_type")], _gameData.Int(code, "item" + i + "_count"), item);
            }
            Reply reply = new Reply();
            reply.Top["money"] = List(user.Gem, c.Gold, c.HeroCoin, 0);
            return reply;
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
