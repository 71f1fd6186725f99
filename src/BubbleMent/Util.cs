using UnityEngine;

namespace BubbleMent
{
    /// <summary>
    /// Layout of the speech balloons, one entry per eBalloonType in its order: the balloon
    /// sprite's size and place, where the text sits in it, how much narrower than the balloon the
    /// text wraps, and the text colours (bosses speak in red).
    /// </summary>
    public static class Util
    {
        public static readonly Vector2[] _BalloonSize = new Vector2[(int)eBalloonType.MAX]
        {
            new Vector2(220f, 90f),
            new Vector2(280f, 110f),
            new Vector2(240f, 96f),
        };

        public static readonly Vector3[] _BalloonPos = new Vector3[(int)eBalloonType.MAX]
        {
            new Vector3(0f, 45f, 0f),
            new Vector3(0f, 55f, 0f),
            new Vector3(0f, 48f, 0f),
        };

        public static readonly Vector3[] _TextPos = new Vector3[(int)eBalloonType.MAX]
        {
            new Vector3(0f, 50f, -1f),
            new Vector3(0f, 60f, -1f),
            new Vector3(0f, 53f, -1f),
        };

        public static readonly float[] _txtWidthGap = new float[(int)eBalloonType.MAX]
        {
            30f,
            40f,
            32f,
        };

        public static readonly Color _txtBossMentColor = new Color(0.8f, 0.1f, 0.1f);

        public static readonly Color _txtDefualtColor = new Color(0.1f, 0.1f, 0.1f);
    }
}
