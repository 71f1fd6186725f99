/*
 * Shared world-map constants: the three arrays are indexed in parallel by area index and hold nine
 * entries each; ZoomDuration is the base time that AreaContainer scales by 0.8 for its fades, with
 * a quarter of that as delay.
 */
using UnityEngine;

namespace WorldMap
{
	public class Util
	{
		public const int StageCodeGap = 1000000;
		public const int AreaCodeGap = 100000;
		public const int WorldMapMoveCount = 3;
		public const int FirstAreaCode = 600100001;
		public const int GetAreaZoomIndex = 100;

		public static Color DefaultColor = new Color(255/255.0f,255/255.0f,255/255.0f);
		public static Color WarningColor = new Color(255/255.0f,54/255.0f,54/255.0f);

		public static float[] ZoomRatio = new float[]{2.2f,2.0f,2.2f,2.0f,2.0f,2.2f,1.8f,2.0f,2.0f};
		public static int[] AreaImgWidth = new int[]{400,555,489,504,556,400,609,555,504};
		public static int[] AreaImgHeight = new int[]{392,296,314,352,330,392,534,296,352};

		public const float ZoomDuration = 0.55f;
		public static Vector3 UpperLeftGap = new Vector3(-640,360,0);
	}
}
