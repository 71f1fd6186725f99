/*
 * Builds a skill object from the class name in the skill's script_name table column and returns
 * null if the value, name or type is missing. The returned skill has not been initialised, so
 * callers must call Init.
 */
using System;
using UnityEngine;


public class SkillMaker
{
    public static Skill MakeSkillByScript(int skillCode)
    {
        Skill skillByScript = null;
        object data = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "script_name");
        if (data == null)
            return null;
        string className = data as string;
        if (string.IsNullOrEmpty(className))
            return null;
        // Name lookup goes through TypesConstants rather than reflection over assemblies.
        Type type = TypesConstants.GetType(className);
        if (type == null)
            return null;
        // Passing true also allows a non-public parameterless constructor; a type that is not a
        // Skill makes the cast throw InvalidCastException.
        data = (Skill)Activator.CreateInstance(type, true);
        if (data == null)
            return null;
        skillByScript = data as Skill;
        return skillByScript;
    }
}
