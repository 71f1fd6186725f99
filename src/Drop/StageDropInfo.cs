using System.Collections.Generic;

namespace Drop
{
    /// <summary>
    /// What the stage start reply promises for one stage run: the items each owner (monsters, sub
    /// boss, boss) drops and the order they come in, the two treasure boxes and whether they were
    /// taken, the clear gold and the clear experience with its kind (paragon on a hard stage).
    /// </summary>
    public class StageDropInfo
    {
        public class DropItem
        {
            public int _ItemCode;
            public int _Count;

            public DropItem(int itemCode, int count)
            {
                _ItemCode = itemCode;
                _Count = count;
            }
        }

        private List<DropItem>[] _dropItems = new List<DropItem>[(int)DropOwner.Max];
        private Queue<DropItem>[] _dropOrders = new Queue<DropItem>[(int)DropOwner.Max];
        private List<RewardTreasureBoxInfo> _treasureBoxes = new List<RewardTreasureBoxInfo>();

        private bool _isParagon;
        private int _clearExp;

        public int _ClearGold;

        public StageDropInfo()
        {
            for (int i = 0; i < (int)DropOwner.Max; i++)
            {
                _dropItems[i] = new List<DropItem>();
                _dropOrders[i] = new Queue<DropItem>();
            }
        }

        public void AddDropItem(DropOwner owner, int count, int itemCode)
        {
            _dropItems[(int)owner].Add(new DropItem(itemCode, count));
        }

        /// <summary>
        /// Lays the owner's items out in a random order, the order in which its kills drop them.
        /// </summary>
        public void MakeDropOrder(DropOwner owner)
        {
            List<DropItem> items = new List<DropItem>(_dropItems[(int)owner]);
            for (int i = items.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                DropItem temp = items[i];
                items[i] = items[j];
                items[j] = temp;
            }
            _dropOrders[(int)owner] = new Queue<DropItem>(items);
        }

        /// <summary>
        /// Boxes are kept in the order they are set: box1 first, then box2.
        /// </summary>
        public void SetTreasureBoxRewardInfo(int coin)
        {
            _treasureBoxes.Add(new RewardTreasureBoxInfo(coin));
        }

        /// <summary>
        /// False for a box index the stage has not set.
        /// </summary>
        public bool IsTreasureBoxTaken(int index)
        {
            if (index < 0 || index >= _treasureBoxes.Count)
            {
                return false;
            }
            return _treasureBoxes[index]._taken;
        }

        /// <summary>
        /// The coin of the boxes that were taken.
        /// </summary>
        public int GetTotalRewardTreasureBox()
        {
            int total = 0;
            for (int i = 0; i < _treasureBoxes.Count; i++)
            {
                if (_treasureBoxes[i]._taken)
                {
                    total += _treasureBoxes[i]._Coin;
                }
            }
            return total;
        }

        public void SetClearExp(bool isParagon, int exp)
        {
            _isParagon = isParagon;
            _clearExp = exp;
        }

        public int GetClearExp()
        {
            return _clearExp;
        }

        /// <summary>
        /// A hard stage gives paragon experience.
        /// </summary>
        public bool IsStageHard()
        {
            return _isParagon;
        }
    }
}
