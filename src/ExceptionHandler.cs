using UnityEngine;
using System;
using System.Diagnostics;

/// <summary>
/// Records the most recent unhandled exception in PlayerPrefs and closes the game, so the log can
/// be read on the next launch.
/// </summary>
public class ExceptionHandler : SingletonGameObjectBase<ExceptionHandler>
{

#region private const
	private const string ConditionPrefsName = "condition";	
	private const string StackTracePrefsName = "stackTrace";
#endregion

#region public const
	public const string DetectProcess = "DetectProcess";

    public const int LogLength = 2;
#endregion

    protected override void _Awake()
    {
        base._Awake();
        // Only one callback is registered at a time; Disable clears it, and Enable sets it again.
        Application.RegisterLogCallback(ExceptionHandle);
    }
    /// <summary>
    /// 예외처리함수 활성화 
    /// </summary>
    public void Enable()
    {
        Application.RegisterLogCallback(ExceptionHandle);
    }
    /// <summary>
    /// 디텍트 알고리즘을 위한 예외처리함수 사용중지
    /// </summary>
    public void Disable()
    {
        Application.RegisterLogCallback(null);
    }

    /// <summary>
    /// 익셉션을 체크한 후에 그 Condition과 stacktrace를 저장해놓음
    /// </summary>
    /// <param name="condition"></param>
    /// <param name="stackTrace"></param>
	public void WriteLog(string condition, string stackTrace)
	{
        PlayerPrefs.SetString(ConditionPrefsName, condition);
        PlayerPrefs.SetString(StackTracePrefsName, stackTrace);
	}

    /// <summary>
    /// Detect 에뮬레이션 알고리즘에 적발된 Process 이름을 저장해놓음
    /// </summary>
    /// <param name="processName"></param>
    public void WriteLogDetectProcess(string processName)
    {
        PlayerPrefs.SetString(DetectProcess, processName);
    }

    /// <summary>
    /// 익셉션 핸들링 함수
    /// </summary>
    /// <param name="condition"></param>
    /// <param name="stackTrace"></param>
    /// <param name="type"></param>
    private void ExceptionHandle(string condition, string stackTrace, LogType type)
    {
        // Only exceptions end the game; errors, warnings and normal logs are ignored.
        if (type == LogType.Exception)
        {
            // The log is written before exiting so it is not lost when the process ends.
            WriteLog(condition, stackTrace);
            SingletonGameObjectBase<NativeManager>.Instance.ExceptionMessage(condition, stackTrace);
            NtUniSdk.Unity3d.SdkU3d.exit();
            Application.Quit();
        }
    }

    /// <summary>
    /// 예외처리된 Log를 읽어옴
    /// </summary>
    /// <returns>[0] : condition, [1] : stackTrace</returns>
    public string[] GetExceptionedLog()
    {
        string[] exceptionLog = new string[2];
       
        // The values are read, then cleared, so each crash is reported only once.
        exceptionLog[0] = PlayerPrefs.GetString(ConditionPrefsName, string.Empty);
        exceptionLog[1] = PlayerPrefs.GetString(StackTracePrefsName, string.Empty);
        
        // 읽은 후에 초기화 시킴
        PlayerPrefs.SetString(ConditionPrefsName, string.Empty);
        PlayerPrefs.SetString(StackTracePrefsName, string.Empty);

        // The combined length is capped at 2000 by cutting the stack trace. Example: a condition
        // of 2100 characters leaves a stack trace of length 0, while the condition stays at full
        // length.
        if (exceptionLog[0].Length + exceptionLog[1].Length > 2000)
        {
            int cutLength = Mathf.Max(0, 2000 - exceptionLog[0].Length);

            exceptionLog[1] = exceptionLog[1].Substring(0, cutLength);
        }

        return exceptionLog;
    }

    /// <summary>
    /// 적발된 Detect프로세스를 읽어옴
    /// </summary>
    /// <returns>적발된 프로세스 이름, 없으면 빈 문자열</returns>
    public string GetDetectProcessLog()
    {
        string detectProcessName = PlayerPrefs.GetString(DetectProcess, string.Empty);

        PlayerPrefs.SetString(DetectProcess, string.Empty);

        return detectProcessName;
    }
}
