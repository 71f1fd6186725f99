/*
 * Skill damage text that inherits all of UICtnNormalAtkValue's behavior and adds nothing of its
 * own.
 */
using UnityEngine;

public class UICtnSkillAtkValue : UICtnNormalAtkValue 
{
	public UICtnSkillAtkValue() : base()
	{
		
	}
}
