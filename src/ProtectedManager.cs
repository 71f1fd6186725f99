/*
 * Loads an assembly from a byte buffer and uses reflection to create Protectedfloat and
 * ProtectedInt instances and to read or write their _Value properties. The buffer is first passed
 * to the native Decrypt and then loaded, so that call is relied on to rewrite it in place. Setup
 * must return true before any method other than GetDownloadURL is used, because they all depend on
 * fields it fills.
 */
using System.Reflection;
using UnityEngine;

public class ProtectedManager : SingletonBase<ProtectedManager>
{
    private string _downloadURL = Constants.Networks.WebConstant.ServiceAddress + "/protectedTest/protected.dll";

    private static readonly string FloatClassName = "Protectedfloat";
    private static readonly string IntClassName = "ProtectedInt";
    private Assembly _assembly;
    private System.Type _floatType;
    private System.Type _intType;
    private MethodInfo _floatSetValueMethod;
    private MethodInfo _intSetValueMethod;
    private MethodInfo _floatGetValueMethod;
    private MethodInfo _intGetValueMethod;

    [System.Runtime.InteropServices.DllImport("decryptor")]
    private static extern void Decrypt(byte[] bytes, uint size);

    public ProtectedManager()
    {
    }

    /// <summary>
    /// Returns false when loading throws or yields null. The property accessors are resolved once
    /// here, so each later get or set is a single Invoke.
    /// </summary>
    public bool Setup(byte[] bytes)
    {
        Decrypt(bytes, (uint)bytes.Length);

        try
        {
            _assembly = Assembly.Load(bytes);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            return false;
        }

        if (_assembly == null)
        {
            Debug.LogError("_assembly is null");
            return false;
        }

        _floatType = _assembly.GetType(FloatClassName);
        _intType = _assembly.GetType(IntClassName);

        _floatGetValueMethod = _floatType.GetProperty("_Value").GetGetMethod();
        _intGetValueMethod = _intType.GetProperty("_Value").GetGetMethod();

        _floatSetValueMethod = _floatType.GetProperty("_Value").GetSetMethod();
        _intSetValueMethod = _intType.GetProperty("_Value").GetSetMethod();

        return true;
    }

    public string GetDownloadURL()
    {
        return _downloadURL;
    }

    public object GetFloatInstance()
    {
        return _assembly.CreateInstance(FloatClassName);
    }

    public object GetIntInstance()
    {
        return _assembly.CreateInstance(IntClassName);
    }

    /// <summary>
    /// The getter's boxed result is unboxed, so the property must return exactly float.
    /// </summary>
    public float GetFloatValue(object instance)
    {
        return (float)_floatGetValueMethod.Invoke(instance, null);
    }

    public int GetIntValue(object instance)
    {
        return (int)_intGetValueMethod.Invoke(instance, null);
    }

    public void SetFloatValue(object instance, float value)
    {
        _floatSetValueMethod.Invoke(instance, new object[] { value });
    }

    public void SetIntValue(object instance, int value)
    {
        _intSetValueMethod.Invoke(instance, new object[] { value });
    }
}
