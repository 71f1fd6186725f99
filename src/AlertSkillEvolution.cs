/*
 * Lists the class basic skills that the hero has learned and can evolve. A skill qualifies when it
 * has a next_skill_code, its level meets need_skill_level, and GameUtil.IsEvolveSkillMaterialItem
 * holds for it. Each candidate must also exist in the data table and pass the character level
 * check. The list feeds a ListCondition. Clicking opens the skill window on the Learn tab and
 * selects the first listed code.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlertSkillEvolution : AlertBase
{
	private ListCondition<int> _skillList = new ListCondition<int>();

	public AlertSkillEvolution( ) : base( Constants.AlertType.SkillEvolution )
	{
	}

	public override bool SetNewCondition( )
	{
		// Without a hero, no list is built, the condition is left untouched, and there is no
		// alert.
		if ( SingletonGameObjectBase<CharacterManager>.Instance._Hero == null )
		{
			return(false);
		}

		int heroCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;

		List<int> classSkills = GameUtil.GetClassBasicSkills( heroCode );

		List<CharacterSkill> playerSkills = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetActiveSkillList();

		List<int> evolveSkills = new List<int>();

		for ( int i = 0 ; i < classSkills.Count ; i++ )
		{
			int skillCode = System.Convert.ToInt32( classSkills[i] );
			// Only a positive learned code is examined further; the skill is otherwise treated as
			// not learned.
			int hasSkillCode = GameUtil.GetPlayerAlreadyLearnedSkillCode( playerSkills , skillCode );

			int availableEvolveCode = 0;
			if ( hasSkillCode > 0 )
			{
				// The search stops at the first active skill with that code that passes all three
				// tests. The listed code is the learned skill's own code, not its next_skill_code.
				for ( int j = 0 ; j < playerSkills.Count ; j++ )
				{
					if ( playerSkills[ j ]._Code == hasSkillCode
						&& Constants.GenericTable<Constants.SkillColum>.GetTable<int>( playerSkills[ j ]._Code , Constants.SkillColum.next_skill_code ) > 0
						&& playerSkills[ j ]._Level >= Constants.GenericTable<Constants.SkillColum>.GetTable<int>( playerSkills[ j ]._Code , Constants.SkillColum.need_skill_level )
						&& GameUtil.IsEvolveSkillMaterialItem( playerSkills[ j ]._Code ) )
					{
						availableEvolveCode = hasSkillCode;
						break;
					}
				}
			}

			if ( availableEvolveCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode( availableEvolveCode ) )
			{
				int needClassLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>( availableEvolveCode , Constants.SkillColum.need_cha_level );
				// A negative need_cha_level excludes the skill. Needing 25 at hero level 30
				// passes, and needing 35 fails.
				if ( needClassLevel >= 0 && needClassLevel <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[ LevelType.Normal ]._CurrentLevel )
				{
					evolveSkills.Add( availableEvolveCode );
				}
			}
		}

		_skillList.SetNewCondition( evolveSkills );

		if ( evolveSkills.Count == 0 )
		{
			return (false);
		}

		return (true);
	}

	public override bool IsAlertableCondition( )
	{
		if ( SetNewCondition() == false )
		{
			return (false);
		}

		return (_skillList.IsConditionChanged());
	}

	public override void OnClickAlert( )
	{
		_skillList.ConditionEqualize();

		UISkillMain ui = UISkillMain.Create( UISkillMain.Tap.Learn );

		if ( _skillList.NewCondition.Count != 0 )
		{
			ui.SelectSkill( _skillList.NewCondition[ 0 ] );
		}
	}

	public override void OnCloseContent( )
	{
		SetNewCondition();
		_skillList.ConditionEqualize();
	}
}
