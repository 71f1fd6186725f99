using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;

/// <summary>
/// The bridge to the device: the progress dialog, pack downloads into the persistent data path,
/// local push alerts, the clipboard and the store's purchase window. Answers from the device come
/// back on the main thread, in Update, to the managers that asked.
/// </summary>
public class NativeManager : SingletonGameObjectBase<NativeManager>
{
    private const string _failure = "failure";

    private static readonly HttpClient _httpClient = new HttpClient();

    /// <summary>
    /// Device answers waiting for the main thread.
    /// </summary>
    private readonly Queue<Action> _mainThreadActions = new Queue<Action>();

    private bool _isInit = false;

    /// <summary>
    /// Text of the progress dialog on screen, or null when none is shown.
    /// </summary>
    public string _ProgressDialogMessage { get; private set; }

    /// <summary>
    /// Scheduled local pushes by id: the message and the time (realtime seconds) it fires at.
    /// </summary>
    public Dictionary<int, KeyValuePair<string, float>> _SelfPushList { get; private set; }

    public string _ClipBoard { get; private set; }

    public NativeManager()
    {
        _SelfPushList = new Dictionary<int, KeyValuePair<string, float>>();
    }

    public void Init()
    {
        _isInit = true;
    }

    private void Update()
    {
        while (true)
        {
            Action action = null;
            lock (_mainThreadActions)
            {
                if (_mainThreadActions.Count == 0)
                    break;
                action = _mainThreadActions.Dequeue();
            }
            action();
        }
    }

    private void Post(Action action)
    {
        lock (_mainThreadActions)
        {
            _mainThreadActions.Enqueue(action);
        }
    }

    #region Progress dialog
    public void ShowProgressDialog(string message)
    {
        _ProgressDialogMessage = message;
    }

    public void CloseProgressDialog()
    {
        _ProgressDialogMessage = null;
    }
    #endregion

    #region Download
    /// <summary>
    /// Fetches url into localPath on a worker thread. The progress (whole percent as text) and the
    /// end go to PackDownLoadManager's ProgressChanged and Completed of the given slot ("1" or
    /// "2"), with "success" or "failure".
    /// </summary>
    public void DownloadThread(string url, string localPath, string slot)
    {
        Thread thread = new Thread(() => Download(url, localPath, slot));
        thread.IsBackground = true;
        thread.Start();
    }

    private void Download(string url, string localPath, string slot)
    {
        string result = "success";
        try
        {
            using (HttpResponseMessage response = _httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
            {
                response.EnsureSuccessStatusCode();
                long total = response.Content.Headers.ContentLength ?? -1;
                string directory = Path.GetDirectoryName(localPath);
                if (!string.IsNullOrEmpty(directory))
                    Directory.CreateDirectory(directory);
                using (Stream source = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                using (FileStream target = new FileStream(localPath, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[81920];
                    long read = 0;
                    int lastPercent = -1;
                    int count;
                    while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        target.Write(buffer, 0, count);
                        read += count;
                        int percent = total > 0 ? (int)(read * 100 / total) : 0;
                        if (percent != lastPercent)
                        {
                            lastPercent = percent;
                            string text = percent.ToString();
                            Post(() => ProgressChanged(slot, text));
                        }
                    }
                }
            }
            Post(() => ProgressChanged(slot, "100"));
        }
        catch (Exception e)
        {
            result = _failure;
            string message = e.Message;
            Post(() => Debug.LogError("Download failed : " + url + " " + message));
        }

        Post(() => Completed(slot, result));
    }

    private void ProgressChanged(string slot, string percent)
    {
        if (slot == "2")
            SingletonGameObjectBase<PackDownLoadManager>.Instance.ProgressChanged2(percent);
        else
            SingletonGameObjectBase<PackDownLoadManager>.Instance.ProgressChanged1(percent);
    }

    private void Completed(string slot, string result)
    {
        if (slot == "2")
            SingletonGameObjectBase<PackDownLoadManager>.Instance.Completed2(result);
        else
            SingletonGameObjectBase<PackDownLoadManager>.Instance.Completed1(result);
    }
    #endregion

    #region Local push
    /// <summary>
    /// Schedules a local push with this id, sec seconds from now, replacing one with the same id.
    /// </summary>
    public void GenerateSelfPush(string message, int sec, int id)
    {
        _SelfPushList[id] = new KeyValuePair<string, float>(message, Time.realtimeSinceStartup + sec);
        Debug.Log("Self push " + id + " in " + sec + " s: " + message);
    }

    public void CancelSelfPush(int id)
    {
        _SelfPushList.Remove(id);
    }

    public void CancelSelfNotificationAll()
    {
        _SelfPushList.Clear();
    }
    #endregion

    #region Store
    /// <summary>
    /// Opens the store's purchase window. There is no store on this device, so the purchase is
    /// not paid: PurchaseManager hears that the launch failed.
    /// </summary>
    public void LaunchPurchase(string pid, string purchaseID)
    {
        Post(() => SingletonGameObjectBase<PurchaseManager>.Instance.OnLaunchFinished(_failure));
    }

    /// <summary>
    /// Consumes a bought product; with no store there is nothing to consume.
    /// </summary>
    public void ConsumePurchase(string pid, string purchaseID)
    {
        Post(() => SingletonGameObjectBase<PurchaseManager>.Instance.OnConsumeFinished(_failure));
    }
    #endregion

    public void ExceptionMessage(string condition, string stackTrace)
    {
        Debug.LogError(condition + "\n" + stackTrace);
    }

    public void SaveClipBoard(string text)
    {
        _ClipBoard = text;
    }
}
