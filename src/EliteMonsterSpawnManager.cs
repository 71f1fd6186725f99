using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The elite monsters of a field stage: the stage's row lists up to three elites (code, level,
/// buff); Init reads them and picks the one that appears this time. Elites carry a buff, and the
/// marker over them is tinted by it.
/// </summary>
public class EliteMonsterSpawnManager
{
	private const int _maxEliteCount = 3;

	public class SpawnMonsterInfo
	{
		public int _code;

		public int _level;

		public int _buffCode;
	}

	public List<SpawnMonsterInfo> _SpawnMonsterInfoList { get; private set; }

	/// <summary>
	/// The elite chosen for this play of the stage; null when the stage has none.
	/// </summary>
	public SpawnMonsterInfo _selectMonsterInfo { get; private set; }

	public EliteMonsterSpawnManager()
	{
		_SpawnMonsterInfoList = new List<SpawnMonsterInfo>();
	}

	public void Init(int stageCode)
	{
		_SpawnMonsterInfoList.Clear();
		_selectMonsterInfo = null;
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		for (int i = 1; i <= _maxEliteCount; i++)
		{
			string prefix = "elite_monster" + i;
			if (!table.HasData(stageCode, prefix + "_code"))
			{
				continue;
			}
			int code = Convert.ToInt32(table.GetData(stageCode, prefix + "_code"));
			if (code <= 0)
			{
				continue;
			}
			SpawnMonsterInfo info = new SpawnMonsterInfo();
			info._code = code;
			info._level = table.HasData(stageCode, prefix + "_level") ? Convert.ToInt32(table.GetData(stageCode, prefix + "_level")) : 1;
			info._buffCode = table.HasData(stageCode, prefix + "_buff") ? Convert.ToInt32(table.GetData(stageCode, prefix + "_buff")) : GetRandomBuff();
			_SpawnMonsterInfoList.Add(info);
		}
		if (_SpawnMonsterInfoList.Count > 0)
		{
			_selectMonsterInfo = _SpawnMonsterInfoList[UnityEngine.Random.Range(0, _SpawnMonsterInfoList.Count)];
		}
	}

	/// <summary>
	/// A mode buff picked by the buffs' rates (a buff with rate 3 comes three times as often as
	/// one with rate 1); 0 when there are none.
	/// </summary>
	public static int GetRandomBuff()
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		List<int> buffCodes = table.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeBuff), 110);
		if (buffCodes == null || buffCodes.Count == 0)
		{
			return 0;
		}
		float[] accRates = new float[buffCodes.Count];
		for (int i = 0; i < buffCodes.Count; i++)
		{
			accRates[i] = Convert.ToInt32(table.GetData(buffCodes[i], "rate")) + ((i > 0) ? accRates[i - 1] : 0f);
		}
		float randomValue = UnityEngine.Random.Range(0f, accRates[accRates.Length - 1]);
		for (int i = 0; i < accRates.Length; i++)
		{
			if (accRates[i] > randomValue)
			{
				return buffCodes[i];
			}
		}
		return buffCodes[buffCodes.Count - 1];
	}

	/// <summary>
	/// Tints the elite marker: red for a buff that strengthens the monster, blue for one that
	/// weakens it.
	/// </summary>
	public static void SetEffectColor(Transform effectRoot, int buffCode)
	{
		if (effectRoot == null)
		{
			return;
		}
		Color color = Buff.IsBeneficialBuff(buffCode) ? new Color(1f, 0.3f, 0.3f) : new Color(0.3f, 0.5f, 1f);
		Renderer[] renderers = effectRoot.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			Material material = renderers[i].material;
			if (material != null && material.HasProperty("_TintColor"))
			{
				material.SetColor("_TintColor", color);
			}
		}
	}
}
