using System;
using System.Collections.Generic;

namespace AutoInvoke
{
    /// <summary>
    /// A passive that now and then sets off a skill of its own (from an item option or the
    /// class): at a step of the hero's buff exchange (its process type) it fires with its chance,
    /// casts its buffs on the targets it is given and then cools down.
    /// </summary>
    public class InvokePassive : Passive
    {
        /// <summary>
        /// Chance to fire, in percent.
        /// </summary>
        public float _ActiveProbability { get; protected set; }

        public float _CoolTime { get; protected set; }

        public float _CurCoolTime { get; protected set; }

        public ProcessType _ProcessType { get; protected set; }

        /// <summary>
        /// What firing did to the hit that set it off; Defend cancels the hit.
        /// </summary>
        public ResultType _ResultType { get; protected set; }

        public InvokePassive(Player owner, int code, int id, ProcessType processType) : base(owner, code, id)
        {
            _ProcessType = processType;
            _Condition = new Condition(ConditionType.Always, 0);
            OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
            if (code > 0 && table.HasCode(code))
            {
                _ActiveProbability = Convert.ToSingle(table.GetData(code, "active_prob"));
                _CoolTime = Convert.ToSingle(table.GetData(code, "cool_time"));
            }
            else
            {
                _ActiveProbability = 100f;
            }
        }

        public override void ManualUpdate()
        {
            if (_CurCoolTime > 0f)
            {
                _CurCoolTime = Math.Max(_CurCoolTime - UnityEngine.Time.deltaTime, 0f);
            }
        }

        /// <summary>
        /// Fires on the given objects (targets, or the hero and the buff event for the take-buff
        /// steps) and starts the cool-down.
        /// </summary>
        public void Active(params object[] objs)
        {
            _ResultType = ResultType.None;
            if (_CurCoolTime > 0f || !_IsActive)
            {
                return;
            }
            _CurCoolTime = _CoolTime;
            Invoke(objs);
        }

        /// <summary>
        /// Casts the passive's buffs on the targets among objs.
        /// </summary>
        protected virtual void Invoke(object[] objs)
        {
            List<ObjectBase> targets = GetTargets(objs);
            List<BuffEvent> buffs = GameUtil.GetBuffs(_Code, _owner, null);
            if (buffs == null)
            {
                return;
            }
            for (int i = 0; i < buffs.Count; i++)
            {
                buffs[i]._SourceType = BuffSourceType.Invoke;
                if (targets.Count > 0)
                {
                    _owner.DistributionBuffEvent(targets, buffs[i]);
                }
                else
                {
                    _owner.DistributionBuffEvent(_owner, buffs[i]);
                }
            }
        }

        protected static List<ObjectBase> GetTargets(object[] objs)
        {
            List<ObjectBase> targets = new List<ObjectBase>();
            if (objs == null)
            {
                return targets;
            }
            for (int i = 0; i < objs.Length; i++)
            {
                List<ObjectBase> list = objs[i] as List<ObjectBase>;
                if (list != null)
                {
                    targets.AddRange(list);
                }
            }
            return targets;
        }
    }
}
