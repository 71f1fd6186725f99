using System;

/// <summary>
/// Finds the type of a script by its name among the loaded assemblies.
/// </summary>
public static class TypesConstants
{
    public static Type GetType(string typeName)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            return null;
        }

        Type type = Type.GetType(typeName);
        if (type != null)
        {
            return type;
        }

        foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            type = assembly.GetType(typeName);
            if (type != null)
            {
                return type;
            }
        }
        return null;
    }
}
