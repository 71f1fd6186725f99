namespace Constants
{
    /// <summary>
    /// The stage rows of the data table: their column names and what the client reads of them.
    /// A hard mode stage's code is its normal stage's code plus 1000000: the million digit is 1
    /// for a normal stage (611010001) and 2 for a hard one (612010001).
    /// </summary>
    public static class StageTable
    {
        public const string AreaCode = "area_code";
        public const string NeedStamina = "need_stamina";
        public const string NeedEnterStamina = "need_enter_stamina";
        public const string StageBuff1Code = "stage_buff1_code";
        public const string StageBuff1PriceGem = "stage_buff1_price_gem";
        public const string StageBuff2Code = "stage_buff2_code";
        public const string StageBuff2PriceGem = "stage_buff2_price_gem";

        public const int HardModeDelta = 1000000;

        /// <summary>
        /// The column's value of the stage; 0 when the stage or the column is not in the table.
        /// </summary>
        public static int GetArea(int stageCode)
        {
            return GameUtil.ReadInt(stageCode, AreaCode);
        }

        public static int GetAreaCode(int stageCode)
        {
            return GameUtil.ReadInt(stageCode, AreaCode);
        }

        /// <summary>
        /// True for a hard mode stage: the million digit of its code is 2.
        /// </summary>
        public static bool IsHardModeCode(int stageCode)
        {
            return (stageCode / HardModeDelta) % 10 == 2;
        }

        public static int GetNextStageCode1(int stageCode)
        {
            return GameUtil.ReadInt(stageCode, "next_stage_code1");
        }

        public static int GetNextStageCode2(int stageCode)
        {
            return GameUtil.ReadInt(stageCode, "next_stage_code2");
        }

        public static int GetDiscriptionCode(int stageCode)
        {
            return GameUtil.ReadInt(stageCode, "description_code");
        }

        public static int GetNeedCharacterLevel(int stageCode)
        {
            return GameUtil.ReadInt(stageCode, "need_character_level");
        }

        public static int GetPartyAble(int stageCode)
        {
            return GameUtil.ReadInt(stageCode, "party_able");
        }

        public static int GetStageRecommandCharacterLevel(int stageCode)
        {
            return GameUtil.ReadInt(stageCode, "recommend_cha_level");
        }

        public static int GetStageRecommandHs(int stageCode)
        {
            return GameUtil.ReadInt(stageCode, "recommend_hs");
        }

        public static int GetStageReplayRewardCode(int stageCode)
        {
            return GameUtil.ReadInt(stageCode, "stage_replay_reward_code");
        }
    }
}
