/*
 * Holds a treasure box reward's coin amount and a taken flag.
 */
using UnityEngine;

namespace Drop
{
    public class RewardTreasureBoxInfo
    {
        public int _Coin;
        public bool _taken;

        public RewardTreasureBoxInfo(int coin)
        {
            _Coin = coin;
            // Every new box starts untaken.
            _taken = false;
        }
    }
}
