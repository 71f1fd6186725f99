namespace P2PAutoInvoke
{
    /// <summary>
    /// A puppet's fever explosion: the other device decides when it goes off, so the puppet
    /// only shows it when told (it never fires from the local hit process).
    /// </summary>
    public class P2PFuryExplosion : AutoInvoke.InvokePassive
    {
        public P2PFuryExplosion(Player owner, int tableCode, int id) : base(owner, tableCode, id, AutoInvoke.ProcessType.None)
        {
        }
    }
}
