/*
 * Static lookups keyed by an escort NPC type index from 0 to 13. Two parallel 14-entry tables
 * hold, per type, an animation controller prefix with its resource folder, and a row of action
 * clip names indexed by the integer value of eEscortNpcActionType. Any out-of-range type or action
 * returns an empty string, and an empty entry in an action row gives the same result, so callers
 * can treat "" as "no clip for this action". The shadow scale and height helpers ignore the type
 * and return constants.
 */
using UnityEngine;
using OBTARIX;

public class EscortNpcUtil  {

    /// <summary>
    /// Holds one NPC type's action clip names, with each table slot at the index of an action
    /// value.
    /// </summary>
    private struct ActionAniName
    {
        private string[] _Action;

        public ActionAniName(string[] action)
        {
            // Copies the given names into an array of its own, so later edits to the passed array
            // do not reach the table.
            _Action = new string[action.Length];

            if (_Action != null)
            {
                for (int i = 0; i < _Action.Length; ++i )
                {
                    _Action[i] = action[i];
                }
            }
        }

        public string GetActionName(int ActionNum)
        {
            // Any action index outside the row returns an empty string, the same value an unused
            // slot holds.
            if (ActionNum < 0 || ActionNum >= _Action.Length)
                return string.Empty;

            return _Action[ActionNum];
        }
    }

    /// <summary>
    /// Pairs a clip name prefix with the resource folder that holds that NPC type's animations.
    /// </summary>
    private struct AnimationControllerInfo
    {
        public string _PreFix;
        public string _AniPath;

        public AnimationControllerInfo(string prefix, string path)
        {
            _PreFix = prefix;
            _AniPath = path;
        }
    }

    public static float _EscortOffset = 0.002f;

    /// <summary>
    /// Row order is the type index, and it must line up with the rows of _ActionAniName, because
    /// both tables are read with the same nNpcType.
    /// </summary>
    static AnimationControllerInfo[] _AnimationControllerInfo = new AnimationControllerInfo[14] {
        new AnimationControllerInfo("troy_", "Npc/troy/Animation/"),
        new AnimationControllerInfo("neris_", "Npc/neris/Animation/"),
        new AnimationControllerInfo("william_", "Npc/william/Animation/"),
        new AnimationControllerInfo("luna_", "Npc/luna/Animation/"),
        new AnimationControllerInfo("karen_", "Npc/karen/Animation/"),
        new AnimationControllerInfo("alice_", "Npc/alice/Animation/"),
        new AnimationControllerInfo("pay_", "Npc/pay/Animation/"),
        new AnimationControllerInfo("ringring_", "Npc/ringring/Animation/"),
        new AnimationControllerInfo("heavyhammer_", "Npc/heavyhammer/Animation/"),
        new AnimationControllerInfo("jackson_", "Npc/jackson/Animation/"),
        new AnimationControllerInfo("kyle_", "Npc/kyle/Animation/"),
        new AnimationControllerInfo("rhea_", "Npc/rhea/Animation/"),
        new AnimationControllerInfo("pang_", "Npc/pang/Animation/"),
        new AnimationControllerInfo("veronica_", "Npc/veronica/Animation/")
    };

    /// <summary>
    /// Each row has six slots in action-index order; in every row only slot 0, the idle clip, is
    /// filled without exception.
    /// </summary>
    static ActionAniName[] _ActionAniName = new ActionAniName[14] {
        new ActionAniName(new string[6] { "idle_001", "atk_001", "atk_idle_001", "", "", ""}),
        new ActionAniName(new string[6] { "idle_003", "atk_001", "atk_idle_001", "", "", ""}),
        new ActionAniName(new string[6] { "idle_003", "atk_001", "atk_idle_001", "", "", ""}),
        new ActionAniName(new string[6] { "idle_003", "", "", "action_001", "", ""}),
        new ActionAniName(new string[6] { "idle_003", "", "", "action_001", "", ""}),
        new ActionAniName(new string[6] { "idle_003", "", "", "action_001", "", ""}),
        new ActionAniName(new string[6] { "idle_003", "atk_001", "atk_idle_001", "action_001", "", ""}),
        new ActionAniName(new string[6] { "idle_001", "", "", "", "", ""}),
        new ActionAniName(new string[6] { "idle_003", "atk_001", "atk_idle_001", "action_001", "", ""}),
        new ActionAniName(new string[6] { "idle_001", "", "", "action_001", "action_002", "action_idle_001"}),
        new ActionAniName(new string[6] { "idle_001", "", "", "action_001", "action_002", "action_idle_001"}),
        new ActionAniName(new string[6] { "idle_003", "atk_001", "atk_idle_001", "action_001", "", ""}),
        new ActionAniName(new string[6] { "idle_001", "", "", "action_001", "", ""}),
        new ActionAniName(new string[6] { "idle_003", "atk_001", "atk_idle_001", "", "", ""})
    };

    public static float GetNpcShadowScale(int nNpcType)
    {
        // Returns 1.3 for every type.
        float fScale = 1.3f;
        return fScale;
    }

    public static float GetNpcHeight(int nNpcType)
    {
        float nNpcHeight = 2;
        // Always returns 2 × 0.01 = 0.02, whatever the type.
        return (nNpcHeight * 0.01f);
    }

    public static string GetEscortNpcAniControllPath(int nNpcType)
    {
        // The upper bound 14 is written out here and in the other getters, so it must change
        // together with the table sizes.
        if (nNpcType < 0 || nNpcType >= 14)
            return string.Empty;

        return _AnimationControllerInfo[nNpcType]._AniPath;
    }

    public static string GetEscortNpcAniControllPreFix(int nNpcType)
    {
        if (nNpcType < 0 || nNpcType >= 14)
            return string.Empty;

        return _AnimationControllerInfo[nNpcType]._PreFix;
    }

    public static string GetActionAniString(int nNpcType, eEscortNpcActionType Action)
    {
        if (nNpcType < 0 || nNpcType >= 14)
            return string.Empty;

        // The enum is cast to its integer value and used as the slot index; for example, type 7
        // with action value 1 finds an empty slot and returns "", and any action value of 6 or
        // more also returns "".
        return _ActionAniName[nNpcType].GetActionName((int)Action);
    }
}
