/*
 * Queues web requests by command and sends them one at a time as HTTP POSTs through the
 * OBTARIX.WWW singleton. Send enqueues a sequence, a command and a payload. Update, called by the
 * owner, takes one entry when no transmit is running and starts CreateConnection on the
 * NetworkManager. That coroutine waits for the shared WWW lock, posts, times out, retries or shows
 * popups, and on success hands each reply line to NetworkManager.ReceiveData. Static URLs, set by
 * SetAddress, choose the endpoint from the command number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Constants.Networks;

using OBTARIX;
using UnityEngine;


public class WebCommunicator
{
    /// <summary>
    /// _currentTransmit is compared against this limit, so at most one CreateConnection runs at a
    /// time.
    /// </summary>
    private const int _MaxTransmit = 1;
    private const int _MaxChunked = 1;

    /// <summary>
    /// Commands numbered below 100 go here until SetAddress(ServerInfo) replaces this URL.
    /// </summary>
    private static string _VersionURL = (Constants.Networks.WebConstant.ServiceAddress + "/hxh.php").ToLower();
    private static string _LoginURL;
    private static string _MainURL;
    private static string _CharacterURL;
    private static string _CheatURL;
    private static string _LogURL = Constants.Networks.WebConstant.ServiceAddress + "/contents/admin/log.php";

    private static string _DataURL;
    private static string _ZenvaLorFunURL;

    /// <summary>
    /// Host and port are read from the service address, and the game login port is one above that
    /// port; for example, 8080 gives 8081.
    /// </summary>
    private static string _GameLoginURL = new Uri(Constants.Networks.WebConstant.ServiceAddress).Host;
    private static int _GameLoginPort = new Uri(Constants.Networks.WebConstant.ServiceAddress).Port + 1;



    private MonoBehaviour _excutor = null;
    private WaitForEndOfFrame _waitForEndOfFrame = null;
    private int _currentTransmit = 0;
    /// <summary>
    /// Each entry is an ArrayList holding packet sequence, command and data, in that order.
    /// TransmitData and CheckRetryConnectionPopup read it by index.
    /// </summary>
    public Queue _transmitDatas = null;
    /// <summary>
    /// Holds requests that were sent but not yet answered, keyed by packet sequence;
    /// ReceiveComplete removes them.
    /// </summary>
    private Dictionary<int, ArrayList> _sentDatas = null;
    /// <summary>
    /// Holds retry counts per packet sequence, kept by AddRetryRequest, RemoveRetryRequest and
    /// GetRetryCount.
    /// </summary>
    private Dictionary<int, int> _retryDatas = null;

    private HashSet<int> _notPackingCommandList = new HashSet<int>();


    public static string VersionURL()
    {
        return WebCommunicator._VersionURL;
    }


    public static string LoginURL()
    {
        return WebCommunicator._LoginURL;
    }


    public static string CharacterURL()
    {
        return WebCommunicator._CharacterURL;
    }


    public static string MainURL()
    {
        return WebCommunicator._MainURL;
    }


    /// <summary>
    /// Rebuilt on every call so it follows the current asset version from ClientInfo.
    /// </summary>
    public static string DataURL()
    {
        _DataURL = Constants.Networks.WebConstant.ServiceAddress + "/" + "android/" + SingletonGameObjectBase<ClientInfo>.Instance._AssetVersion + "/";
        return _DataURL;
    }

    public static string GameLoginURL()
    {
        return _GameLoginURL;
    }

    public static int GameLoginPort()
    {
        return _GameLoginPort;
    }


    /// <summary>
    /// NetworkManager.instance runs the coroutines, so that object must exist before this
    /// constructor is called.
    /// </summary>
    public WebCommunicator()
    {
        _excutor = NetworkManager.instance;
        _waitForEndOfFrame = new WaitForEndOfFrame();
        _currentTransmit = 0;
        _transmitDatas = new Queue();
        _sentDatas = new Dictionary<int, ArrayList>();
        _retryDatas = new Dictionary<int, int>();

        AddNoPackingCommandList();
    }


    /// <summary>
    /// Each base is joined directly to a script name and lowercased, so it must already end with a
    /// slash.
    /// </summary>
    public static void SetAddress(string loginIP, string mainIP, string dataIP)
    {
        _LoginURL = (loginIP + "hxh.php?").ToLower();
        _CharacterURL = (mainIP + "character.php?").ToLower();
        _CheatURL = (mainIP + "cheat.php?").ToLower();

        _ZenvaLorFunURL = (mainIP + "zenvalor.php?").ToLower();
    }


    public static void SetAddress(ServerInfo info)
    {
        if (info != null)
        {
            StringBuilder buffer = new StringBuilder();

            buffer.Append("http://");           
            buffer.Append(info.ip);
            buffer.Append(":");
            buffer.Append(info.port);
            
            _LoginURL = buffer.ToString() + "/hxh.php?";
            _VersionURL = _LoginURL;

            _CharacterURL = buffer.ToString() + "/character.php?";
            _CheatURL = buffer.ToString() + "/cheat.php?";

            _ZenvaLorFunURL = buffer.ToString() + "/zenvalor.php?";
        }
        else
        {
            _LoginURL = string.Empty;
            _CharacterURL = string.Empty;
            _VersionURL = string.Empty;

            _ZenvaLorFunURL = string.Empty;
        }
    }


    /// <summary>
    /// Chooses the endpoint from the range the command number falls in, and the first matching
    /// range wins; for example, 25000 gives the character URL and 35000 the login URL. Numbers
    /// outside every listed range, such as 45000, fall through to the character URL.
    /// </summary>
    private static string GetTransmitURL(int command)
    {
        if (command < 100)
        {
            return WebCommunicator._VersionURL;
        }


        if (command >= 10000 && command < 20000)
        {
            return WebCommunicator._LoginURL;
        }
        else if (command >= 20000 && command < 30000)
        {
            return WebCommunicator._CharacterURL;
        }
        else if (command >= 30000 && command < 40000)
        {
            return WebCommunicator._LoginURL;
        }
        else if (command >= 50000 && command < 60000)
        {
            return WebCommunicator._LoginURL;
        }
        else if (command >= 80000 && command < 90000)
        {
            return WebCommunicator._LoginURL;
        }
        else if (command >= 90000 && command < 100000)
        {
            return WebCommunicator._CharacterURL;
        }
        else if (command >= 110000 && command < 120000)
        {
            return WebCommunicator._LoginURL;
        }
        else if (command >= 140000 && command < 150000)
        {
            return WebCommunicator._LoginURL;
        }
        else if (command >= 150000 && command < 160000)
        {
            return WebCommunicator._CharacterURL;
        }
        else if (command >= 160000 && command < 170000)
        {
            return WebCommunicator._LoginURL;
        }
        else if (command >= 200000 && command < 300000)
        {
            return WebCommunicator._ZenvaLorFunURL;
        }
        else if (command == 1904)
        {
            return WebCommunicator._LogURL;
        }
        else if (command == 999999)
        {
            return WebCommunicator._CheatURL;
        }
        else
        {
            return WebCommunicator._CharacterURL;
        }
    }


    /// <summary>
    /// Each call starts at most one queued request, so the queue drains only as fast as the owner
    /// calls this.
    /// </summary>
    public void Update()
    {
        TransmitData();
    }

    public void Send(int command, int packetSequence, string data)
    {
        // A null or empty payload is dropped without a queue entry.
        if (string.IsNullOrEmpty(data) == false)
        {
            ArrayList sentData = new ArrayList();

            sentData.Add(packetSequence);
            sentData.Add(command);
            sentData.Add(data);

            _transmitDatas.Enqueue(sentData);
        }
    }

    private void TransmitData()
    {
        if (_transmitDatas.Count == 0)
            return;

        // While a CreateConnection is running the queue waits, so requests go out in order, one at
        // a time.
        if (_currentTransmit >= _MaxTransmit)
            return;

        List<int> removeProcessList = new List<int>();
        List<int> commandList = new List<int>();
        string url = string.Empty;

        int command = 0;
        int packetSequence = 0;
        string data = string.Empty;

        // Sequences must be unique among unanswered requests, because Dictionary.Add rejects a
        // duplicate key.
        ArrayList sentData = _transmitDatas.Peek() as ArrayList;

        command = Convert.ToInt32(sentData[1]);
        url = WebCommunicator.GetTransmitURL(command);

        packetSequence = Convert.ToInt32(sentData[0]);
        _sentDatas.Add(packetSequence, sentData);
        removeProcessList.Add(packetSequence);
        commandList.Add(command);

        data = sentData[2] as string;
        _transmitDatas.Dequeue();

        // The arrays give the coroutine one sequence and one command for each request sent.
        _excutor.StartCoroutine(CreateConnection(url, data, removeProcessList.ToArray(), commandList.ToArray()));
    }

    /// <summary>
    /// Registers the commands for which CheckIsPackingCommand returns false.
    /// </summary>
    private void AddNoPackingCommandList()
    {
        _notPackingCommandList.Add(4100);
        _notPackingCommandList.Add(240003);
        _notPackingCommandList.Add(100000);
        _notPackingCommandList.Add(140000);
        _notPackingCommandList.Add(2100);
        _notPackingCommandList.Add(2103);
        _notPackingCommandList.Add(8100);
    }

    private bool CheckIsPackingCommand(int command)
    {
        if (_notPackingCommandList.Contains(command))
        {
            return false;
        }
        return true;
    }
    

    private IEnumerator CreateConnection(string url, string data, int[] packetSequences, int[] commandList)
    {
        // A null URL ends the coroutine before _currentTransmit is raised, so the counter stays
        // balanced.
        if (url == null) yield break;

        _currentTransmit++;

        int repeat = 0;
        bool isError = false;

        do
        {
            // Waits until the shared WWW singleton is free, because Post returns null while it is
            // locked.
            while (SingletonGameObjectBase<OBTARIX.WWW>.Instance.IsLocked())
                yield return _waitForEndOfFrame;

            isError = false;

            bool isShowIndicator = false;
            float deltaTime = 0.0f, lastUpdateTime, prevTimeSacle;
            float timer = 0.0f;
            float timedOut = 30.0f;

            // Any command from 200 to 299 raises the timeout from 30 to 60 seconds, and the break
            // stops it growing further.
            for (int i = 0; i < commandList.Length; i++)
            {
                if (commandList[i] >= 200 && commandList[i] < 300)
                {
                    timedOut += 30.0f;
                    break;
                }
            }

            isShowIndicator = false;
            deltaTime = 0.0f;
            timer = 0.0f;
            // Time is measured with realtimeSinceStartup so that setting timeScale to zero below
            // does not stop the timeout.
            lastUpdateTime = Time.realtimeSinceStartup;
            prevTimeSacle = Time.timeScale;
            timer = 0.0f;
            // The returned request is not kept; the loop reads it back through the singleton's
            // _www.
            SingletonGameObjectBase<OBTARIX.WWW>.Instance.Post(url, Constants.Networks.WebConstant.dataField, data);


            // Polls once per frame until the request is gone, is done, or timer reaches timedOut.
            do
            {
                yield return null;

                deltaTime = Time.realtimeSinceStartup - lastUpdateTime;
                lastUpdateTime = Time.realtimeSinceStartup;
                timer += deltaTime;

                // Once the wait passes UILoadingIndicator._showIndicatorTime, the indicator is
                // shown a single time. In ModeInfinity, or in a Field or TutorialField played
                // locally, the game is also paused by setting timeScale to zero.
                if (timer > UILoadingIndicator._showIndicatorTime && isShowIndicator == false)
                {
                    isShowIndicator = true;
                    UILoadingIndicator.Show(UILoadingIndicator._showIndicatorTime);

                    if ((SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeInfinity
                        || (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field
                        || SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.TutorialField)
                        && SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Local))
                    {
                        prevTimeSacle = Time.timeScale;
                        Time.timeScale = 0.0f;
                    }
                }
            } while (SingletonGameObjectBase<OBTARIX.WWW>.Instance._www != null && SingletonGameObjectBase<OBTARIX.WWW>.Instance._www.isDone == false && timer < timedOut);

            // The saved timeScale is restored and the indicator hidden only if this attempt showed
            // it.
            if (isShowIndicator)
            {
                if (Time.timeScale != prevTimeSacle)
                {
                    Time.timeScale = prevTimeSacle;
                }

                UILoadingIndicator.Hide();
            }


            // A missing request, a WWW error or a timeout counts as failure; a finished request
            // with no error counts as success.
            if (SingletonGameObjectBase<OBTARIX.WWW>.Instance._www == null)
            {
                isError = true;
            }
            else if (SingletonGameObjectBase<OBTARIX.WWW>.Instance._www.error != null)
            {
                isError = true;
            }
            else if (timer >= timedOut)
            {
                isError = true;
            }
            else if (url == null)
            {
                isError = true;
            }

            // Timeouts retry without limit, each one after a Retry popup when
            // CheckRetryConnectionPopup allows it. Other errors retry after one second. On the
            // fourth failure the loop ends, either after the reconnect popup, which sends the
            // player to the intro scene, or silently.
            if (isError)
            {
                repeat++;
                ReceiveError(SingletonGameObjectBase<OBTARIX.WWW>.Instance._www, packetSequences);

                if (timer >= timedOut)
                {
                    if (CheckRetryConnectionPopup(commandList))
                    {
                        yield return _excutor.StartCoroutine(ShowRetryConnection());
                    }
                }
                else
                {
                    if (repeat > 3)
                    {
                        if (CheckRetryConnectionPopup(commandList))
                        {
                            repeat = 0;
                            yield return _excutor.StartCoroutine(ShowReconnectPopupByWWWError());
                            isError = false;
                        }
                        else
                        {
                            isError = false;
                        }
                    }
                    else
                    {
                        yield return new WaitForSeconds(1.0f);
                    }
                }
            }
            else
            {
                DataReceive(SingletonGameObjectBase<OBTARIX.WWW>.Instance._www, packetSequences);
            }

            // Sets _www to null, so the next Update in OBTARIX.WWW frees the lock for the next
            // attempt or request.
            SingletonGameObjectBase<OBTARIX.WWW>.Instance.ReleaseLock();

        } while (isError);



        // Waits for that Update before lowering _currentTransmit, so TransmitData cannot start a
        // post while the lock is still held.
        while (SingletonGameObjectBase<OBTARIX.WWW>.Instance.IsLocked())
            yield return _waitForEndOfFrame;

        _currentTransmit--;
    }

    /// <summary>
    /// Runs as the OK action of the reconnect popups: in the intro scene it re-enters the current
    /// state, and anywhere else it changes to the intro scene.
    /// </summary>
    private void ChangeIntroScene()
    {
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Intro)
        {
            SingletonGameObjectBase<SceneManager>.Instance.CurrentStateToCurrentState();
        }
        else
        {
            SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.Intro);
        }
    }


    /// <summary>
    /// A popup is allowed if any command of this request, or of any still-queued request, lies
    /// outside the 100 to 199 and 700 to 799 ranges. Otherwise timeouts retry with no popup and
    /// repeated errors end with none.
    /// </summary>
    private bool CheckRetryConnectionPopup(int[] commandList)
    {
        bool isShow = false;
        for (int i = 0; i < commandList.Length; i++)
        {
            if (IsShowPopupCommand(commandList[i]))
            {
                isShow = true;
                break;
            }
        }

        if (!isShow)
        {
            IEnumerator tempQueue = _transmitDatas.GetEnumerator();

            while (tempQueue.MoveNext())
            {
                ArrayList tempData = tempQueue.Current as ArrayList;
                // Entries with fewer than two items carry no command and are skipped.
                if (tempData.Count > 1)
                {
                    int tempCommand = Convert.ToInt32(tempData[1]);
                    if (IsShowPopupCommand(tempCommand))
                    {
                        isShow = true;
                        break;
                    }
                }
            }
        }

        return isShow;
    }

    private bool IsShowPopupCommand(int command)
    {
        if ((command >= 100 && command < 200) ||
            (command >= 700 && command < 800))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The reply bytes are read as ASCII and trimmed. A null or blank body is ignored, so
    /// ReceiveComplete is not called and _sentDatas keeps the entries.
    /// </summary>
    private void DataReceive(UnityEngine.WWW www, int[] packetSequences)
    {
        if (www.bytes != null)
        {
            string wwwText = Encoding.ASCII.GetString(www.bytes).Trim();

            if (System.String.IsNullOrEmpty(wwwText) == false)
            {
                ReceiveComplete(wwwText, packetSequences);
            }
        }
    }

    private IEnumerator ShowReconnectPopupByWWWError(int errorCode)
    {
        bool isOk = false;
        string title = StringConstants.StringConst.NetworkError;
        string ment = StringConstants.StringConst.NetworkReconnetion + "\nError Code : WWW_" + errorCode.ToString();

        SystemPopupInfo popupInfo = new SystemPopupInfo(title, ment,
        () =>
        {
            isOk = true;
            ChangeIntroScene();
        }
        , null, StringConstants.StringConst.Ok, string.Empty);

        UISystemPopUp.Show(popupInfo, false);

        while (isOk == false)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Builds the message from the current WWW error. Errors containing http, php, www, com, port
    /// or https are shown as a generic connection failure instead of the raw text.
    /// </summary>
    private IEnumerator ShowReconnectPopupByWWWError()
    {
        bool isOk = false;
        string title = StringConstants.StringConst.NetworkError;
        string ment = string.Empty;

        UnityEngine.WWW www = SingletonGameObjectBase<OBTARIX.WWW>.Instance._www;
        if (www == null)
        {
            ment = StringConstants.StringConst.NetworkReconnetion + "\nError Code : www is null";
        }
        else if (string.IsNullOrEmpty(www.error))
        {
            ment = StringConstants.StringConst.NetworkReconnetion + "\nError Code : www error empty";
        }
        else if (www.error.Contains("http") ||
            www.error.Contains("php") ||
            www.error.Contains("www") ||
            www.error.Contains("com") ||
            www.error.Contains("port") ||
            www.error.Contains("https"))
        {
            ment = StringConstants.StringConst.NetworkReconnetion + "\nError Code : Failed Network Connect";
        }
        else
        {
            ment = StringConstants.StringConst.NetworkReconnetion + "\nError Code : " + www.error;
        }

        SystemPopupInfo popupInfo = new SystemPopupInfo(title, ment,
        () =>
        {
            isOk = true;
            ChangeIntroScene();
        }
        , null, StringConstants.StringConst.Ok, string.Empty);

        UISystemPopUp.Show(popupInfo, false);

        while (isOk == false)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Follows the same message rules as ShowReconnectPopupByWWWError but drops the https test,
    /// which the http test already covers. OK only closes the popup and does not change the scene.
    /// </summary>
    private IEnumerator ShowRetryPopupByWWWError()
    {
        bool isOk = false;
        string title = StringConstants.StringConst.NetworkError;
        string ment = string.Empty;

        UnityEngine.WWW www = SingletonGameObjectBase<OBTARIX.WWW>.Instance._www;
        if (www == null)
        {
            ment = StringConstants.StringConst.WWWRtry + "\nError Code : www is null";
        }
        else if (string.IsNullOrEmpty(www.error))
        {
            ment = StringConstants.StringConst.WWWRtry + "\nError Code : www error empty";
        }
        else if (www.error.Contains("http") ||
            www.error.Contains("php") ||
            www.error.Contains("www") ||
            www.error.Contains("com") ||
            www.error.Contains("port"))
        {
            ment = StringConstants.StringConst.WWWRtry + "\nError Code : Failed Network Connect";
        }
        else
        {
            ment = StringConstants.StringConst.WWWRtry + "\nError Code : " + www.error;
        }

        SystemPopupInfo popupInfo = new SystemPopupInfo(
            title, ment, () => { isOk = true; }, null, StringConstants.StringConst.Retry, string.Empty);

        UISystemPopUp.Show(popupInfo, false);

        while (isOk == false)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Holds its caller until the player presses Retry; no scene change follows, so
    /// CreateConnection posts again.
    /// </summary>
    private IEnumerator ShowRetryConnection()
    {
        bool isOk = false;
        string title = StringConstants.StringConst.NetworkInsecurity;
        string ment = StringConstants.StringConst.NetworkRtry;

        SystemPopupInfo popupInfo = new SystemPopupInfo(
        title, ment, () => { isOk = true; }, null,
        UISystemPopUp.ButtonTextCode.Retry, UISystemPopUp.ButtonTextCode.None, null, null, -1, 0, null);

        UISystemPopUp.Show(popupInfo, false);

        while (isOk == false)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Only logs the error; retries and popups are decided in CreateConnection.
    /// </summary>
    private void ReceiveError(UnityEngine.WWW www, int[] packetSequences)
    {
        if (www != null && string.IsNullOrEmpty(www.error) == false)
        {
            SingletonGameObjectBase<ExceptionHandler>.Instance.WriteLog("WWW error", www.error);
        }
    }

    /// <summary>
    /// Removes the requests from _sentDatas, then splits the reply on newlines and hands line i to
    /// NetworkManager with sequence i. Empty lines are skipped but still use up their index, so a
    /// reply must hold one line per sequence.
    /// </summary>
    public void ReceiveComplete(string receivedData, int[] packetSequences)
    {
        for (int i = 0; i < packetSequences.Length; i++)
        {
            _sentDatas.Remove(packetSequences[i]);
        }

        string[] packets = receivedData.Split('\n');
        if (packets != null && packets.Length > 0)
        {
            for (int i = 0; i < packets.Length; i++)
            {
                if (string.IsNullOrEmpty(packets[i]) == false)
                {
                    NetworkManager.instance.ReceiveData(packets[i], packetSequences[i]);
                }
            }
        }
    }

    /// <summary>
    /// A new sequence starts at a count of 1, and each later call adds one.
    /// </summary>
    private void AddRetryRequest(int packetSequence)
    {
        if (_retryDatas.ContainsKey(packetSequence))
        {
            _retryDatas[packetSequence]++;
        }
        else
        {
            _retryDatas.Add(packetSequence, 1);
        }
    }

    private void RemoveRetryRequest(int packetSequence)
    {
        _retryDatas.Remove(packetSequence);
    }

    /// <summary>
    /// Returns 0 for a sequence with no recorded retries.
    /// </summary>
    private int GetRetryCount(int packetSequence)
    {
        int retryNum;
        bool hasKey = _retryDatas.TryGetValue(packetSequence, out retryNum);

        if (hasKey)
        {
            return retryNum;
        }

        return 0;
    }
}
