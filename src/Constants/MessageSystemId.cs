/*
 * Groups system message codes as compile-time int constants under a nested Contents class, so
 * their values are copied into the code that uses them.
 */
namespace Constants
{
    /// <summary>
    /// Text and value codes of the system messages; each name ends in its code.
    /// </summary>
    public static class MessageSystemId
    {
        /// <summary>
        /// The messages of opening contents (locked, not enough level ...).
        /// </summary>
        public static class Contents
        {
            /// <summary>
            /// Apart from the first two, entries run alphabetically by name; AsyncPvp and
            /// ComposeItemLevel each have two codes.
            /// </summary>
            public const int UnAvailableContent_920801007 = 920801007;
            public const int UnMatchConditionContent_920101001 = 920101001;
            public const int AsyncPvp_800204020 = 800204020;
            public const int AsyncPvp_920818022 = 920818022;
            public const int BossRelay_920818009 = 920818009;
            public const int BuyRune_920818008 = 920818008;
            public const int ComposUpgradelevelm_920852101 = 920852101;
            public const int ComposeItemLevel_800204005 = 800204005;
            public const int ComposeItemLevel_920818005 = 920818005;
            public const int ComposeItemMax_920848002 = 920848002;
            public const int ComposeItemNotPossible_920848001 = 920848001;
            public const int EquipmentLevel_800204004 = 800204004;
            public const int EvolutionNotPossible_920848003 = 920848003;
            public const int Evolution_920818004 = 920818004;
            /// <summary>
            /// FriendlyPvpCharacterLevel_920818011 and PVP_920818011 hold the same value, so both
            /// name the same message.
            /// </summary>
            public const int FriendlyPvpCharacterLevel_920818011 = 920818011;
            public const int FriendlyPvpTargetLevel_920869002 = 920869002;
            public const int Infinity_920818010 = 920818010;
            public const int ItemEnchant_920818003 = 920818003;
            public const int PVP_920818011 = 920818011;
            public const int RuneManage_920818006 = 920818006;
        }
    }
}
