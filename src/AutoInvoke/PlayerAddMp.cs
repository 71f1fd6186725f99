namespace AutoInvoke
{
    /// <summary>
    /// A hit with one of the hero's attack damage codes gives the hero MP: the row's value, as
    /// many times as targets were hit.
    /// </summary>
    public class PlayerAddMp : InvokePassive
    {
        public PlayerAddMp(Player owner, int damageCode, int id, ProcessType processType) : base(owner, damageCode, id, processType)
        {
            _ActiveProbability = 100f;
            _CoolTime = 0f;
        }

        protected override void Invoke(object[] objs)
        {
            int hitCount = GetTargets(objs).Count;
            if (hitCount == 0)
            {
                return;
            }
            OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
            int mpPerHit = table.HasCode(_Code) ? System.Convert.ToInt32(table.GetData(_Code, "add_mp")) : 0;
            if (mpPerHit > 0)
            {
                _owner.AddMp(mpPerHit * hitCount);
            }
        }
    }
}
