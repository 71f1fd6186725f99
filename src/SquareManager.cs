/// <summary>
/// 광장 씬 데이터들 관리
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class SquareManager : SingletonGameObjectBase<SquareManager>
{
	/// <summary>
	/// Readonly, so every spawn of this manager instance uses this same fixed point.
	/// </summary>
	public readonly Vector3 _HeroSpawnPosition 		= new Vector3( -0.003504263f, 0.02716699f, 0.1554672f ); 
    private Dictionary<string, UISquarePlayerNameBase> _uiNickList = new Dictionary<string, UISquarePlayerNameBase>();
}
