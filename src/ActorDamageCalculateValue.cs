/*
 * Computes the fraction by which defense reduces incoming damage, using curve constants read from
 * the shared data table. A lazily built singleton holds three constant sets: non-player targets,
 * players, and players in a boss raid scene. The public method picks a set on each call and hands
 * the formula to it, optionally appending every input and constant to a caller's log builder.
 */
using System.Text;
using UnityEngine;

public class ActorDamageCalculateValue : SingletonBase<ActorDamageCalculateValue>
{
	/// <summary>
	/// 캐릭터 데이터.
	/// </summary>
	private CaculateData _playerData;
	/// <summary>
	/// 다른(몬스터) 데이터.
	/// </summary>
	private CaculateData _otherData;
	/// <summary>
	/// 레이드 때 플레이어 계산치
	/// </summary>
	private RaidCaculateData _raidPlayerData;
	/// <summary>
	/// 초기화 여부.
	/// </summary>
	private bool _isInit;

	/// <summary>
	/// Builds the constant sets once, and the guard turns repeat calls into no-ops. The data table
	/// must already hold these rows, since each constructor reads from it immediately.
	/// </summary>
	public void Init()
	{
		if(_isInit)
		{
			return;
		}

		_otherData = new CaculateData(800100101);
		_playerData = new CaculateData(800100106);
		_raidPlayerData = new RaidCaculateData();
		_isInit = true;
	}

	private class CaculateData
	{
		private float _standardDefaultDefense;
		private float _standardDefLevelUp;
		private float _attackerLevelCorrect;
		private float _standardDefUpCorrect;
		private float _maxDamageDecreaseRatio;

		public CaculateData(int startCode)
		{
			// Rows startCode through startCode + 4 fill the five fields in order, so a new
			// constant set in the table must keep this layout.
			_standardDefaultDefense = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(startCode, "value");
			_standardDefLevelUp = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(startCode + 1, "value");
			_attackerLevelCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(startCode + 2, "value");
			_standardDefUpCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(startCode + 3, "value");
			_maxDamageDecreaseRatio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(startCode + 4, "value");
		}

		public float GetDamageDecreasePercent(float def, int atkLv, int defLv, StringBuilder logBuilder)
		{
			// Defense over a level-scaled standard defense, times the defender/attacker level
			// ratio, times the cap. For example, with def 100, standard 50, level-up 1, correction
			// 0, exponent 2 and both levels 10: 50 + 1·10² = 150, 100/150 ≈ 0.667, times 1 and a
			// cap of 0.5 gives about 0.333.
			float value = (def / (_standardDefaultDefense + _standardDefLevelUp
						* Mathf.Pow((atkLv + _attackerLevelCorrect), _standardDefUpCorrect))) * ((float)defLv / (float)atkLv) * _maxDamageDecreaseRatio;

			// A null builder skips logging, and entries start with a comma so they follow text the
			// caller already wrote.
			if(logBuilder != null)
			{
				logBuilder.Append(", DefValue : ");
				logBuilder.Append(def);
				logBuilder.Append(", StdDefaultDef : ");
				logBuilder.Append(_standardDefaultDefense);
				logBuilder.Append(", StdDefLvUp : ");
				logBuilder.Append(_standardDefLevelUp);
				logBuilder.Append(", atkLv : ");
				logBuilder.Append(atkLv);
				logBuilder.Append(", atkLvCorrect : ");
				logBuilder.Append(_attackerLevelCorrect);
				logBuilder.Append(", StdDefLvUpCorrect : ");
				logBuilder.Append(_standardDefUpCorrect);
				logBuilder.Append(", defLv : ");
				logBuilder.Append(defLv);
				logBuilder.Append(", maxDamDecreRatio : ");
				logBuilder.Append(_maxDamageDecreaseRatio);
			}

			// Only the top is clamped, so a low or negative value passes through unchanged.
			return Mathf.Min(value, _maxDamageDecreaseRatio);
		}
	}

	/// <summary>
	/// Raid variant: no attacker-level correction and no level ratio, so the defender's level never
	/// affects the result.
	/// </summary>
	private class RaidCaculateData
	{
		private float _standardDefaultDefense;
		private float _standardDefLevelUp;
		private float _standardDefUpCorrect;
		private float _maxDamageDecreaseRatio;

		public RaidCaculateData()
		{
			_standardDefaultDefense = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800100111, "value");
			_standardDefLevelUp = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800100112, "value");
			_standardDefUpCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800100114, "value");
			_maxDamageDecreaseRatio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800100115, "value");
		}

		public float GetDamageDecreasePercent(float def, int atkLv, StringBuilder logBuilder)
		{
			float value = (def / (_standardDefaultDefense + _standardDefLevelUp
						* Mathf.Pow(atkLv, _standardDefUpCorrect))) * _maxDamageDecreaseRatio;

			if(logBuilder != null)
			{
				logBuilder.Append(", DefValue : ");
				logBuilder.Append(def);
				logBuilder.Append(", StdDefaultDef : ");
				logBuilder.Append(_standardDefaultDefense);
				logBuilder.Append(", StdDefLvUp : ");
				logBuilder.Append(_standardDefLevelUp);
				logBuilder.Append(", atkLv : ");
				logBuilder.Append(atkLv);
				logBuilder.Append(", StdDefLvUpCorrect : ");
				logBuilder.Append(_standardDefUpCorrect);
				logBuilder.Append(", maxDamDecreRatio : ");
				logBuilder.Append(_maxDamageDecreaseRatio);
			}

			return Mathf.Min(value, _maxDamageDecreaseRatio);
		}
	}

	/// <summary>
	/// 데미지 감소 퍼센트를 구함.
	/// </summary>
	/// <param name="def"></param>
	/// <param name="atkLv"></param>
	/// <param name="defLv"></param>
	/// <param name="player"></param>
	/// <returns></returns>
	public float GetDamageDecreasePercent(float def, int atkLv, int defLv, bool player, StringBuilder logBuilder = null)
	{
		if(!_isInit)
		{
			Init();
		}

		if(player)
		{
			// The scene is checked on every call, so player results switch formula as soon as the
			// scene type changes.
			if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid)
			{
				return _raidPlayerData.GetDamageDecreasePercent(def, atkLv, logBuilder);
			}
			else
			{
				return _playerData.GetDamageDecreasePercent(def, atkLv, defLv, logBuilder);
			}
		}
		else
		{
			return _otherData.GetDamageDecreasePercent(def, atkLv, defLv, logBuilder);
		}
	}
}
