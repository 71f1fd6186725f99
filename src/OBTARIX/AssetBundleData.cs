/*
 * Holds a loaded bundle, its main asset, and that asset's transform.
 */
using UnityEngine;

namespace OBTARIX
{
	public class AssetBundleData
	{
		public AssetBundle _ab;
		public Object _ob;
		public Transform _trans;
	}
}
