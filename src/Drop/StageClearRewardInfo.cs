using System.Collections.Generic;

namespace Drop
{
    /// <summary>
    /// The clear reward cards of a stage: up to four items from the start reply, shown in a
    /// shuffled order, and how many of them the player has picked (sent with the reward request).
    /// </summary>
    public class StageClearRewardInfo
    {
        private List<ClearRewardItemInfo> _rewardItems = new List<ClearRewardItemInfo>();

        public int _CurSelectCount;

        public void AddDropItem(int imagePathKey, int itemCode, int count, int grade, string name)
        {
            _rewardItems.Add(new ClearRewardItemInfo(itemCode, imagePathKey, count, grade, name));
        }

        /// <summary>
        /// Gives the cards a random show order: each order 0..n-1 once.
        /// </summary>
        public void ShuffleReward()
        {
            List<int> orders = new List<int>();
            for (int i = 0; i < _rewardItems.Count; i++)
            {
                orders.Add(i);
            }
            for (int i = 0; i < _rewardItems.Count; i++)
            {
                int pick = UnityEngine.Random.Range(0, orders.Count);
                _rewardItems[i]._ShowOrder = orders[pick];
                orders.RemoveAt(pick);
            }
        }

        public int GetCurSelectCount()
        {
            return _CurSelectCount;
        }
    }
}
