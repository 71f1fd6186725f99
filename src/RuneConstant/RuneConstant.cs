/*
 * Enums for rune directions, composition, design, table codes, ranks and option stats.
 */
namespace RuneConstant
{
    public enum RuneDirection
    {
        /// <summary>
        /// Values start at 1, so the default value 0 names no direction.
        /// </summary>
        Right = 1,
        LeftBottom = 2,
        RightBottom = 3,
        LeftLeftBottom = 4,
    }

    public enum RuneComposeDirection
    {
        Top,
        Left,
        Right,
        Bottom,
        Center,
        /// <summary>
        /// The trailing Count equals the number of real members before it, here 5, and the other
        /// Count entries work the same way.
        /// </summary>
        Count
    }

    public enum RuneComposeSlotType
    {
        Plus,               // 합성
        Change,             // 교체
        Random,
        None,
        Count
    }

    public enum RuneDesignComposeDirection
    {
        Top,
        LowerLeft,
        LowerRight,
        Center,
        Count
    }

    public enum RuneDesignType
    {
        DesignAdvancement,
        DesignOption,
        DesignShape,
        Count
    }

    public enum RuneTableCode
    {
        Rank = 341110001,
        Shape = 342110001,
        Color = 343110001,
        Option = 344110001,
    }

    public enum ComposeType
    {
        Compose,                // 일반합성
        DesignCompose,          // 설계도합성
        Count,
    }
    
    public enum TapToggleType
    {
        Select,
        UnSelect,
        Count,
    }

    public enum RuneRank
    {
        /// <summary>
        /// Ranks run from 1 to 7, so the default 0 matches no rank, and comparing the cast values
        /// puts D lowest and SSS highest.
        /// </summary>
        D = 1,
        C = 2,
        B = 3,
        A = 4,
        S = 5,
        SS = 6,
        SSS = 7,
    }

    public enum RuneOption
    {
        None,
        HP,
        MP,
        Attack,
        Defense,
        CriticalPercent,
        CriticalAttack,
        SkillAttack,
        AttackSpeed,
        BossAttack,
        /// <summary>
        /// End equals 10, the number of options before it, None included.
        /// </summary>
        End,
    }
}
