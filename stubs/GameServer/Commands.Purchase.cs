// Stand-in for the game's servers: buys of real-money products (251, PurchaseItem). A product is
// given only against a payment the store confirmed (Purchase.Authorized); the store stand-in never
// takes one, so the server holds none and answers ERROR_PURCHASE_FALSE (no payment found): nothing
// is given.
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
    }
}
