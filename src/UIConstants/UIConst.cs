using UnityEngine;

namespace UIConstants
{
    /// <summary>
    /// Colours of the UI by grade and tab state, and the image keys of items, buffs and NPC
    /// portraits as the data table holds them.
    /// </summary>
    public static class UIConst
    {
        public static readonly Color UITabSelect = new Color(1f, 0.86f, 0.45f);
        public static readonly Color UITabEnable = new Color(0.85f, 0.85f, 0.85f);
        public static readonly Color UITabDisable = new Color(0.45f, 0.45f, 0.45f);

        /// <summary>
        /// Grade 1 gray, 2 green, 3 blue, 4 purple, 5 gold, 6 red; text colours are lighter.
        /// </summary>
        private static readonly Color[] _gradeColors =
        {
            new Color(0.6f, 0.6f, 0.6f), new Color(0.2f, 0.8f, 0.2f), new Color(0.2f, 0.5f, 1f),
            new Color(0.7f, 0.3f, 0.9f), new Color(1f, 0.75f, 0.1f), new Color(0.95f, 0.2f, 0.2f),
        };

        private static Color GradeColor(int grade, bool isText)
        {
            Color color = _gradeColors[Mathf.Clamp(grade - 1, 0, _gradeColors.Length - 1)];
            return isText ? Color.Lerp(color, Color.white, 0.3f) : color;
        }

        public static Color GetItemGradeColor(int grade, bool isText = false)
        {
            return GradeColor(grade, isText);
        }

        public static Color GetPetGradeColor(int rank, bool isText = false)
        {
            return GradeColor(rank, isText);
        }

        public static Color GetRuneGradeColor(int rank, bool isText = false)
        {
            return GradeColor(rank, isText);
        }

        public static int GetItemImagePathKey(int itemCode)
        {
            return GameUtil.ReadInt(itemCode, "item_img_key");
        }

        public static int GetBuffImagePathKey(int buffCode)
        {
            return GameUtil.ReadInt(buffCode, "icon_key");
        }

        public static void GetNpcIconInfo(int npcCode, ref int atlasIndex, ref int imgIndex, ref int idleIndex)
        {
            atlasIndex = GameUtil.ReadInt(npcCode, "icon_atlas");
            imgIndex = GameUtil.ReadInt(npcCode, "icon_index");
            idleIndex = GameUtil.ReadInt(npcCode, "idle_index");
        }
    }
}
