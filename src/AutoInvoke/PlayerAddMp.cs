namespace AutoInvoke
{
    /// <summary>
    /// A hit with one of the hero's attack damage codes (this passive's own) gives the hero MP: the
    /// class's MP recovery row that Player keeps as its MpRecoveryAmount, as many times as targets
    /// were hit.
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
            BuffEvent hit = objs != null && objs.Length > 1 ? objs[1] as BuffEvent : null;
            if (hitCount == 0 || hit == null || hit._MakeBaseCode != _Code)
            {
                return;
            }
            int mpPerHit = (int)_owner._Status.GetStatus(Constants.ObjectStatType.MpRecoveryAmount);
            if (mpPerHit > 0)
            {
                _owner.AddMp(mpPerHit * hitCount);
            }
        }
    }
}
