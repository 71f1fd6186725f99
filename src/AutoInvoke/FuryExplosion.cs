namespace AutoInvoke
{
    /// <summary>
    /// While the hero is in fever, its hits set off the fever explosion of the class's table
    /// row on the targets.
    /// </summary>
    public class FuryExplosion : InvokePassive
    {
        public FuryExplosion(Player owner, int tableCode, int id, ProcessType processType) : base(owner, tableCode, id, processType)
        {
        }

        protected override void Invoke(object[] objs)
        {
            if (!_owner._Isfever)
            {
                return;
            }
            base.Invoke(objs);
        }
    }
}
