/*
 * Receives JSON messages from the native SDK layer and sends each one, by its callbackType, to a
 * handler. Handlers log the message, call a one-shot delegate held on SdkU3d and then clear it, or
 * call callbacks registered through Init. Login and payment checks post forms to the web service
 * with WWW inside coroutines and only log the outcome. ConnectServer opens a TCP socket, sends a
 * JSON user package and reads a length-prefixed, big-endian reply. It passes that reply to Unpack,
 * which records account data, loads the server list into ServerListManager and then fires the
 * connect callback.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson;

namespace NtUniSdk.Unity3d
{
    /// <summary>
    /// Singleton component whose public entry point is OnSdkMsgCallback; it must be an active
    /// MonoBehaviour, because several handlers run through StartCoroutine.
    /// </summary>
    public class SdkU3dCallbackMessage : SingletonGameObjectBase<SdkU3dCallbackMessage>
    {
        /// <summary>
        /// Invoked on every finish-init message, after SdkU3d.onFinishInit, whether or not that
        /// delegate was set; it is never cleared.
        /// </summary>
        private System.Action _onFinishInitCallback;
        /// <summary>
        /// Used for a login result only when SdkU3d.onLoginDone is null; it takes priority over the
        /// scene reset in OnLoginDone.
        /// </summary>
        private System.Action _onLoginDoneCallback;
        /// <summary>
        /// Called first on logout, before SdkU3d.onLogoutDone and UpdateUserInfo.
        /// </summary>
        private System.Action _onLogoutDoneCallback;        
        /// <summary>
        /// Stored by ConnectServer and consumed by Unpack on a code-200 reply, then cleared so it
        /// fires at most once per connect.
        /// </summary>
        private System.Action _onConnectCallback;
        /// <summary>
        /// Replaces all three callbacks; passing null for one skips that step in its handler. The
        /// connect callback is left untouched.
        /// </summary>
        public void Init(System.Action OnFinishInitCallback, System.Action OnLoginDoneCallback, System.Action OnLogoutDoneCallback)
        {
            _onFinishInitCallback = OnFinishInitCallback;
            _onLoginDoneCallback = OnLoginDoneCallback;
            _onLogoutDoneCallback = OnLogoutDoneCallback;            
        }

        // Use this for initialization
        void Start()
        {
        }

        //{ "callbackType":"OnExitView", "code":0, "data":{} } 
        public void OnSdkMsgCallback(string jsonstr)
        {
            log("CallbackMessage - OnGameSdkCallback message: jsonstr=" + jsonstr);
            // Expects an object with callbackType, code and data; code is cast to int, so it must
            // be a JSON integer.
            JsonData rootJson = JsonMapper.ToObject(jsonstr);
            String callbackType = (String)rootJson["callbackType"];
            int code = (int)rootJson["code"];
            JsonData data = rootJson["data"];
            // Matching is exact and case-sensitive, so the logout key must arrive spelled as
            // written here; unknown types are dropped without a log beyond the one above.
            switch (callbackType)
            {
                case "OnFinishInit":
                    // Run as a coroutine because the handler may wait before reporting.
                    StartCoroutine(OnFinishInit(code, (String)data));
                    break;
                case "OnLoginDone":
                    OnLoginDone(code, (String)data);
                    break;
                case "onLogoutDone":
                    OnLogoutDone(code, (String)data);
                    break;
                case "OnLeaveSdk":
                    OnLeaveSdk(code, (String)data);
                    break;
                case "OnOrderCheck":
                    OnOrderCheck(code, data);
                    break;
                case "OnContinue":
                    OnContinue(code, (String)data);
                    break;
                case "OnExitView":
                    // Here data may be a string or an object; an object is passed on as its JSON
                    // text.
                    OnExitView(code, data.IsString ? (String)data : data.ToJson());
                    break;
                case "OnQueryFriendList":
                    break;
                case "OnQueryAvailablesInvitees":
                    break;
                case "OnQueryMyAccount":
                    break;
                case "OnApplyFriend":
                    break;
                case "OnIsDarenUpdated":
                    // For this case and OnShare, data must be a JSON boolean.
                    OnIsDarenUpdated(code, (bool)data);
                    break;
                case "OnQueryRank":
                    break;
                case "OnShare":
                    OnShare(code, (bool)data);
                    break;
                case "OnReceivedNotification":
                    OnReceivedNotification();
                    break;
                default:
                    break;
            }
        }
        
        IEnumerator OnFinishInit(int code, String msg)
        {
            log(String.Format("CallbackMessage - OnFinishInit: code={0}, msg={1}", code, msg));
            if (SdkU3d.onFinishInit != null) 
            {
                // One channel gets a two-second delay before the delegate sees the result; every
                // other channel reaches it in the same frame.
                if (SdkU3d.getChannel() == "baidu") {
                    yield return new WaitForSeconds(2);
                }
                SdkU3d.onFinishInit(code, msg);
                // Cleared after use, so a repeated init message does not call the game delegate
                // again.
                SdkU3d.onFinishInit = null;
            }
            if (_onFinishInitCallback != null)
            {
                _onFinishInitCallback();
            }
        }

        void OnLoginDone(int code, String msg)
        {
            log(String.Format("CallbackMessage - OnLoginDone: code={0}, msg={1}", code, msg));
            // The session is masked in the log, and a missing UIN is shown as 0.
            log(String.Format("uid={0}, session={1}", SdkU3d.getPropStr("UIN")==null? "0" : SdkU3d.getPropStr("UIN"), "***"));
            if (SdkU3d.onLoginDone != null) 
            {
                // UIN falls back to "0" when null, but SESSION is passed exactly as returned, null
                // included.
                SdkU3d.onLoginDone(code, msg, (SdkU3d.getPropStr("UIN")==null? "0" : SdkU3d.getPropStr("UIN")), SdkU3d.getPropStr("SESSION"));
                SdkU3d.onLoginDone = null;
            } else if (_onLoginDoneCallback != null) {
                _onLoginDoneCallback();
            } else {
                // With no delegate and no callback, the game returns to the Intro scene. When
                // Intro is already current, it switches to None first, so ChangeState is always
                // given a scene different from the current one.
                if (SceneManager.Instance._CurrentSceneType == SceneType.Intro) {
                    SceneManager.Instance.ChangeState(SceneType.None);
                }
                SceneManager.Instance.ChangeState(SceneType.Intro);
            }
        }

        /// <summary>
        /// Posts the logged-in account to the service's /sauth endpoint and logs the result;
        /// errorRet stays local, so the outcome is only visible in the log.
        /// </summary>
        IEnumerator validateAccessTokenUsingOauthCodeGAS()
        {
            log("validateAccessTokenUsingOauthCodeGAS");
            WWWForm form = new WWWForm();
            string channel_name = SdkU3d.getChannel();
            // Both a null and an empty UIN become "0".
            string uid = SdkU3d.getPropStr("UIN") != null ? SdkU3d.getPropStr("UIN") : "0";
            if (uid == string.Empty) {
                uid = "0";
            }
            string platform = SdkU3d.getPlatform() != null ? SdkU3d.getPlatform() : string.Empty;
            string deviceId = SdkU3d.getPropStr("DEVICE_ID") != null ? SdkU3d.getPropStr("DEVICE_ID") : "0";
            string username = uid + "@" + platform + "." + channel_name + ".win.example";

            form.AddField("gameid", "g0");
            form.AddField("hostid", "600");
            form.AddField("channel", channel_name);
            form.AddField("platform", platform);
            form.AddField("ip", "127.0.0.1");
            form.AddField("username", username);				
            form.AddField("sessionid", SdkU3d.getPropStr("SESSION"));
            form.AddField("deviceid", deviceId);
            form.AddField("channel_gameid", "g0");
            form.AddField("app_channel", SdkU3d.getPropStr("APP_CHANNEL"));
            form.AddField("udid", SdkU3d.getUdid());

            string postUrl = Constants.Networks.WebConstant.ServiceAddress + "/sauth";
            // Logs the same fields as a query string with the session masked; the request itself
            // is a form POST.
            log(String.Format("validateAccessTokenUsingOauthCodeGAS:{0}?gameid={1}&hostid={2}&channel={3}&platform={4}&ip={5}&username={6}&sessionid={7}&deviceid={8}&channel_gameid={9}&app_channel={10}&udid={11}", 
                postUrl, "g0", "600", channel_name, platform, "127.0.0.1", username, "***", deviceId, "g0", SdkU3d.getPropStr("APP_CHANNEL"), SdkU3d.getUdid()));
            WWW www = new WWW(postUrl, form);
            yield return www;
            
            string errorRet = string.Empty;
            // A transport error ends the routine after logging both the error and the response
            // text.
            if (!string.IsNullOrEmpty(www.error)) {
                errorRet = "WWW error: " + www.error + "content: " + www.text;
                log(errorRet);
            } else {
                JsonData jsonNode = JsonMapper.ToObject(www.text);
                log("validateAccessTokenUsingOauthCodeGAS " + www.text);
                // code must be a JSON integer; 200 means success, the listed failures are logged,
                // and any other value is ignored.
                int code = (int)jsonNode["code"];
                switch (code) {
                    case -1:
                        errorRet = "validateAccessTokenUsingOauthCodeGAS :parse code error";
                        log(errorRet);
                        break;
                    case 200:
                        log("jfLogin OK!");
                        break;
                    case 400:
                        // Subcodes 0 and 1 get their own messages; every other subcode is reported
                        // as a bad game id.
                        int subCode = (int)jsonNode["subcode"];
                        if (subCode == 0) {
                            errorRet = "validateAccessTokenUsingOauthCodeGAS code 400: unknown cmd";
                        } else if (subCode == 1) {
                            errorRet = "validateAccessTokenUsingOauthCodeGAS code 400: invalid param";
                        } else {
                            errorRet = "validateAccessTokenUsingOauthCodeGAS code 400: bad gameid";
                        }
                        log(errorRet);
                        break;
                    case 401:
                        errorRet = "validateAccessTokenUsingOauthCodeGAS code 401: auth fail";
                        log(errorRet);
                        break;
                    case 501:
                        errorRet = "validateAccessTokenUsingOauthCodeGAS code 501: internal error";
                        log(errorRet);
                        break;
                    case 502:
                        errorRet = "validateAccessTokenUsingOauthCodeGAS code 502: external system error";
                        log(errorRet);
                        break;
                    default:
                        break;
                }
            }
        }
        
        void OnLogoutDone(int code, String msg)
        {
            log(String.Format("CallbackMessage - OnLogoutDone: code={0}, msg={1}", code, msg));
            // The Init callback runs before the SdkU3d delegate, and UpdateUserInfo runs last in
            // every case.
            if (_onLogoutDoneCallback != null) {
                _onLogoutDoneCallback();
            }
            if (SdkU3d.onLogoutDone != null) 
            {
                SdkU3d.onLogoutDone(code, msg);
                SdkU3d.onLogoutDone = null;
            }
            UpdateUserInfo();
        }
        
        void OnLeaveSdk(int code, String msg)
        {
            log(String.Format("CallbackMessage - OnLeaveSdk: code={0}, msg={1}", code, msg));
        }
        
        void OnOrderCheck(int code, JsonData jsonOrder)
        {
            // The status decides whether a server check starts; the delegate below receives the
            // raw JSON, not the parsed order.
            NtOrderInfo order = NtOrderInfo.FromJsonData(jsonOrder);
            log(String.Format("CallbackMessage - OnOrderCheck: code={0} order={1} status={2}", code, order.orderId, order.orderStatus));
            // Both a finished and an in-progress SDK check start validateMpayResult; other
            // statuses only reach the delegate.
            if (order.orderStatus == OrderStatus.OS_SDK_CHECK_OK || order.orderStatus == OrderStatus.OS_SDK_CHECKING) {
                log("order.orderStatus == OrderStatus.OS_SDK_CHECK_OK");
                // The coroutine runs in the background, so the delegate below fires in this frame,
                // before the server reply arrives.
                StartCoroutine(validateMpayResult(order));
            }
            
            if (SdkU3d.onOrderCheck != null) 
            {
                SdkU3d.onOrderCheck(code, jsonOrder);
                SdkU3d.onOrderCheck = null;
            }
        }

        /// <summary>
        /// Posts order and account fields to /mp/mpay_result and logs whether ret equals 1; it
        /// changes no order state and does not notify the game.
        /// </summary>
        IEnumerator validateMpayResult(NtOrderInfo order)
        {
            log("validateMpayResult");
            WWWForm form = new WWWForm();
            // Uses the pay channel, which can differ from the login channel used in the sauth and
            // ConnectServer usernames.
            string channel_name = SdkU3d.getPayChannel();
			string username = SdkU3d.getPropStr("UIN") + "@" + SdkU3d.getPlatform() + "." + channel_name + ".win.example";
            string deviceId = SdkU3d.getPropStr("DEVICE_ID") != null ? SdkU3d.getPropStr("DEVICE_ID") : "iphone";
            form.AddField("channel", channel_name);
            form.AddField("platform", SdkU3d.getPlatform());//android  ios
            // app_channel is the pay channel name followed by _appchannel.
            form.AddField("app_channel", (channel_name + "_appchannel"));//分包渠道  tencent
            form.AddField("gameid", "YOUR_GAME_ID");
            form.AddField("hostnum", "600");//游戏分区
            form.AddField("userip", "127.0.0.1");//ip
            form.AddField("username", username);
            form.AddField("unum", username);
            form.AddField("aid", "123456789");//免登陆服务器返回的aid
            form.AddField("sessionid", SdkU3d.getPropStr("SESSION"));//session
            form.AddField("devname", deviceId);//设备型号
            form.AddField("channel_gameid", "g0");//在渠道中申请的gameid,没有申请则填个占位符，例如g0
            form.AddField("sn", order.orderId);//渠道订单号 360 ucplatform tencent ...
            form.AddField("goodsid", order.productId);//商品id
            form.AddField("goodsinfo", order.orderDesc);//商品描述
            form.AddField("goodscount", order.productCount);//商品数量
            // Both the original and the order money send productCurrentPrice as text.
            form.AddField("originalmoney", (order.productCurrentPrice + string.Empty));//商品原价
            form.AddField("ordermoney", (order.productCurrentPrice + string.Empty));//折扣价
            // Ten coins per unit: a productCount of 3 gives an amount of 30.
            form.AddField("amount", order.productCount * 10);//支付游戏币总数
            form.AddField("currency", "CNY");//货币类型，人民币填CNY
            form.AddField("uinistest", 1);//是否是测试账号，0不是测试账号,1是测试账号
            // The receipt is sent only when the platform is ios and the pay channel equals the
            // literal checked here.
            if (SdkU3d.getPlatform() == "ios" && channel_name == "app_store") {
                form.AddField("receipt-data", order.transactionReceipt);
            }
            
            string postUrl = Constants.Networks.WebConstant.ServiceAddress + "/mp/mpay_result";
            WWW www = new WWW(postUrl, form);
            yield return www;
            
            string errorRet = string.Empty;
            if (!string.IsNullOrEmpty(www.error)) {
                errorRet = "WWW error: " + www.error + "content: " + www.text;
                log(errorRet);
            } else {
                JsonData jsonNode = JsonMapper.ToObject(www.text);
                log("validateMpayResult " + www.text);
                // ret is read through ToString and int.Parse, so either a JSON number or a numeric
                // string works; anything else throws inside the coroutine.
                int code = int.Parse(jsonNode["ret"].ToString());
                switch (code) {
                    case 1:
                        log("jfOrder OK!");
                        break;
                    default:
                        log("jfOrder fail!");
                        break;
                }
            }
        }

        void OnContinue(int code, String msg)
        {
            log(String.Format("CallbackMessage - OnContinue: code={0}, msg={1}", code, msg));
        }
        
        void OnExitView(int code, String msg)
        {
            log(String.Format("CallbackMessage - OnExitView: code={0}, msg={1}", code, msg));
            if (SdkU3d.onEixtView != null) 
            {
                SdkU3d.onEixtView(code, msg);
                SdkU3d.onEixtView = null;
            }
            // The SDK exit runs after the one-shot delegate and before the application quits.
            SdkU3d.exit();
            Application.Quit();
        }
        
        void OnQueryFriendList(int code, JsonData data)
        {
            // Builds one JSON line per account for the log; an empty list logs an empty string.
            List<AccountInfo> friendList = AccountInfo.ListFromJsonData(data);
            String dumpString = string.Empty;
            foreach (AccountInfo info in friendList)
            {
              dumpString += info.toJsonData().ToJson() + "\n";
            }
            log(String.Format("CallbackMessage - OnQueryFriendList: code={0}, FriendList={1}", code, dumpString));
        }
        
        void OnQueryAvailablesInvitees(int code, JsonData data)
        {
            List<AccountInfo> friendList = AccountInfo.ListFromJsonData(data);
            String dumpString = string.Empty;
            foreach (AccountInfo info in friendList)
            {
                dumpString += info.toJsonData().ToJson() + "\n";
            }
            log(String.Format("CallbackMessage - OnQueryAvailablesInvitees: code={0}, FriendList={1}", code, dumpString));
        }
        
        void OnQueryMyAccount(int code, JsonData data)
        {
            // Round-trips the account through AccountInfo so that it is logged as JSON.
            log(String.Format("CallbackMessage - OnQueryMyAccounts: code={0}, FriendList={1}", code, AccountInfo.fromJsonData(data).toJsonData().ToJson()));
        }
        
        void OnApplyFriend(int code, bool result)
        {
            log(String.Format("CallbackMessage - OnApplyFriend: code={0}, msg={1}", code, result));
        }
        
        void OnIsDarenUpdated(int code, bool result)
        {
            log(String.Format("CallbackMessage - OnIsDarenUpdated: code={0}, msg={1}", code, result));
            if (SdkU3d.onIsDarenUpdated != null)
            {
                SdkU3d.onIsDarenUpdated(code, result);
                SdkU3d.onIsDarenUpdated = null;
            }
        }

        void OnReceivedNotification()
        {
            // Unlike the other delegates, this one is not cleared, so it fires for every
            // notification.
            if (SdkU3d.onReceivedNotification != null)
            {
                SdkU3d.onReceivedNotification();
            }
        }

        void OnShare(int code, bool result)
        {
            log(String.Format("CallbackMessage - OnShare: code={0}, msg={1}", code, result));
        }
        
        void OnQueryRank(int code, JsonData data)
        {
            List<AccountInfo> friendList = AccountInfo.ListFromJsonData(data);
            String dumpString = string.Empty;
            foreach (AccountInfo info in friendList)
            {
                dumpString += info.toJsonData().ToJson() + "\n";
            }
            log(String.Format("CallbackMessage - OnQueryRank: code={0}, FriendList={1}", code, dumpString));
        }

        /// <summary>
        /// Connects over IPv4 TCP, sends the user package, then reads and unpacks the reply on the
        /// calling thread, which blocks until the reply is read. connectTimeOut is in seconds, and
        /// -1 means a blocking connect with no timeout. Returns the connected socket, or null when
        /// connecting or sending fails.
        /// </summary>
        public System.Net.Sockets.Socket ConnectServer(string ip, int port, int connectTimeOut = -1, System.Action callback = null)
        {
            // Stored before anything can fail; Unpack fires it only on a code-200 reply.
            _onConnectCallback = callback;
            log("ConnectServer");
            UserInfo uinfo = new UserInfo();

            uinfo.login_channel = SdkU3d.getChannel();
            uinfo.app_channel = SdkU3d.getAppChannel();
            // This literal app channel is treated as unset, so the login channel is used instead.
            if (uinfo.app_channel == "please_input_appchannel") {
                uinfo.app_channel = uinfo.login_channel;
            }
            uinfo.platform = SdkU3d.getPlatform();
            uinfo.ip = Network.player.ipAddress;
            uinfo.udid = SdkU3d.getUdid();
            // A null or empty UIN becomes "0", the same rule as in the sauth request.
            var uid = SdkU3d.getPropStr("UIN")!=null? SdkU3d.getPropStr("UIN") : "0";
            if (uid == string.Empty) {
                uid = "0";
            }
            uinfo.username = uid + "@" + uinfo.platform + "." + uinfo.login_channel + ".win.example";
            uinfo.sessionid = SdkU3d.getPropStr("SESSION");
            uinfo.sdk_version = SdkU3d.getSDKVersion(uinfo.login_channel);
            uinfo.device_id = SdkU3d.getPropStr("DEVICE_ID")!=null? SdkU3d.getPropStr("DEVICE_ID") : "0";



            JsonData uinfoJson = uinfo.ToJsonData();

            UserPackageInfo upinfo = new UserPackageInfo();
            // len counts the characters of the JSON text, and msg_type 1000 marks the package; len
            // equals the byte count only when every character encodes to one byte.
            upinfo.len = uinfoJson.ToJson().Length;
            upinfo.msg_type = 1000;
            upinfo.uinfo = uinfoJson.ToJson();

            Socket clientSocket = null;
            try
            {
                // IPAddress.Parse throws on a host name or malformed text; the catch below logs
                // the exception.
                IPAddress ipAddress = IPAddress.Parse(ip);
                IPEndPoint ipEndpoint = new IPEndPoint(ipAddress, port);
                clientSocket = new Socket(AddressFamily.InterNetwork,SocketType.Stream, ProtocolType.Tcp);
                if (connectTimeOut == -1)
                {
                    clientSocket.Connect(ipEndpoint);
                }
                else
                {
                    // WaitOne takes milliseconds, so the seconds value is multiplied by 1000: a
                    // timeout of 5 waits up to 5000 ms. Connected is checked afterwards, so a
                    // connect that finishes later counts as a failure.
                    IAsyncResult result = clientSocket.BeginConnect(ipEndpoint, null, null);
                    //waiting connectTimeOut second
                    result.AsyncWaitHandle.WaitOne(connectTimeOut * 1000, true);
                }
                if (!clientSocket.Connected)
                {
                    log("ConnectServer fail");
                    clientSocket = null;
                }
                else
                {
                    log("ConnectServer success");
                    // The package JSON is encoded with Encoding.Default; any nonzero result from
                    // SendData closes the socket and returns null.
                    if (SendData(clientSocket, Encoding.Default.GetBytes(upinfo.ToJsonData().ToJson()), 10) != 0)
                    {
                        log("ConnectServer fail");
                        clientSocket.Close();
                        clientSocket = null;
                    }
                }
            }
            catch (Exception e)
            {                
                // The exception is logged, and clientSocket is returned as it stands at that
                // point, so an exception after a successful connect still returns the socket.
                Debug.LogError(e.ToString());
            }
            return clientSocket;
        }


        /// <summary>
        /// Sends the whole buffer, reads one length-prefixed reply into a growable buffer and hands
        /// it to Unpack. Returns 0, or -3 on a SocketException; other exceptions, including those
        /// from Unpack, reach the caller.
        /// </summary>
        int SendData(Socket socket, byte[] buffer, int outTime)
        {
            int sendDataLength = buffer.Length;
            int isended = 0;
            int nsended = 0;

            String logstring = string.Empty;
            const int READ_BYTE = 4096;
            byte[] recvMsgContent = new byte[READ_BYTE];
            // Both checks throw ArgumentException rather than returning an error code.
            if (socket == null || !socket.Connected)
            {
                throw new ArgumentException("参数socket为null，或者未连接到远程计算机");
            }
            if (buffer == null || buffer.Length == 0)
            {
                throw new ArgumentException("参数buffer为null ,或者长度为 0");
            }

            int ret = 0;
            try {
                socket.Send(buffer, buffer.Length, SocketFlags.None);
                // The reply may come in several reads: its first four bytes (msg_len) give its
                // whole length, and it is read until all of it is in.
                int recSize = 0;
                // Starts at 4 so the loop first waits for the length prefix.
                int msgLen = 4;
                while (recSize < msgLen) {
                    int read = socket.Receive(recvMsgContent, recSize, recvMsgContent.Length - recSize, SocketFlags.None);
                    // A closed connection (0 bytes) stops reading, and Unpack then parses whatever
                    // has arrived.
                    if (read <= 0) break;
                    recSize += read;
                    if (recSize >= 4) {
                        // The prefix is big-endian and counts the whole message. BitConverter
                        // reads in host order, so on a little-endian host the bytes 00 00 00 40
                        // read as 0x40000000, and the swap gives 64.
                        msgLen = (int)SwapUInt32(BitConverter.ToUInt32(recvMsgContent, 0));
                        // The buffer starts at 4096 bytes and grows to the full message length
                        // when that is larger.
                        if (msgLen > recvMsgContent.Length) Array.Resize(ref recvMsgContent, msgLen);
                    }
                }
                Unpack (recvMsgContent);
            } catch (SocketException e) {
                ret = -3;
            }
            return ret;
        }

        private ushort SwapUInt16(ushort v)
        {
            // Reverses the two bytes: 0x1234 becomes 0x3412.
            return (ushort)(((v & 0xff) << 8) | ((v >> 8) & 0xff));
        }

        private uint SwapUInt32(uint v)
        {
            // Swaps the bytes of each half and exchanges the halves: 0x12345678 becomes
            // 0x78563412.
            return (uint)(((SwapUInt16((ushort)v) & 0xffff) << 0x10) |
                                 (SwapUInt16((ushort)(v >> 0x10)) & 0xffff));
        }

        /// <summary>
        /// Parses a reply made of a 12-byte header (u32 msg_len, u16 msg_type, u32 state and u16
        /// uret_len, all big-endian), then uret_len bytes of JSON, then, for code 200, a binary
        /// tail holding the channel, the version and the server list.
        /// </summary>
        public void Unpack(byte[] buffer){
            using (MemoryStream ms = new MemoryStream (buffer))
            using (BinaryReader br = new BinaryReader (ms))
            {
                // BinaryReader reads little-endian whatever the host, so each field is swapped to
                // get its big-endian value.
                uint msg_len = br.ReadUInt32();//msg_len
                log("msg_len = " + SwapUInt32(msg_len));

                ushort msg_type = br.ReadUInt16();
                log("msg_type = " + SwapUInt16(msg_type));

                uint state = br.ReadUInt32();
                log("state = " + SwapUInt32(state));

                ushort uret_len = br.ReadUInt16();
                ushort uret_len_1 = SwapUInt16(uret_len);
                log("uret_len = " + uret_len_1);

                byte[] uretBuffer = new byte[uret_len_1];
                // 12 is the header size, 4+2+4+2; the JSON starts there, and g_index then moves
                // past it to the binary tail.
                int g_index = 12;
                Array.Copy (buffer, g_index, uretBuffer, 0, uret_len_1);
                g_index += uret_len_1;


                // The header JSON is decoded with Encoding.Default, while the strings in the tail
                // are decoded as UTF-8.
                string headerMsg = Encoding.Default.GetString(uretBuffer);
                log("str.Length = " + headerMsg.Length);

                string errorRet = string.Empty;
                JsonData rootJson = JsonMapper.ToObject(headerMsg);
                // code must be a JSON integer; only 200 updates state and fires the connect
                // callback.
                int ret_code = (int)rootJson["code"];
                log("Unpack code = "+ret_code);

                switch (ret_code) {
                case -1:
                    errorRet = "validateAccessTokenUsingOauthCodeGAS :parse code error";
                    log (errorRet);
                    break;
                case 200:
                    String username = (String)rootJson["username"];
                    // The text before the first '@' is the user id, matching the uid@ username
                    // format that ConnectServer sends.
                    var uin = username.Split('@')[0];
                    var session = (String)rootJson["message"];
                    //UC，360，联想平台需设置UIN和session
                    if (SdkU3d.getChannel() == "360_assistant" || SdkU3d.getChannel() == "uc_platform" || SdkU3d.getChannel() == "lenovo_open") {
                        SdkU3d.setPropStr("UIN", uin);
                        if (SdkU3d.getChannel() == "lenovo_open") {
                        } else {
                            SdkU3d.setPropStr("SESSION", session);
                        }
                    }
                    if (SdkU3d.getChannel() == "uc_platform"
                        || SdkU3d.getChannel() == "360_assistant"
                        || SdkU3d.getChannel() == "lenovo_open")
                    {
                        //UC，360，联想平台需设置用户名
                        SdkU3d.setPropStr("USR_NAME", username);
                    }

                    GameInfo.Instance._userInfo.SetAccountID(username);
                    // aid must be a JSON integer; it is stored as text.
                    GameInfo.Instance._userInfo.SetZenvalorID(((int)rootJson["aid"]).ToString());
                    
                    // The tail begins right after the JSON; each string in it is a u16 length
                    // followed by that many UTF-8 bytes.
                    int g_indexHeader = g_index;
                    int channellen = GetUInt16 (buffer, ref g_indexHeader);
                    log(String.Format("channellent:{0}", channellen));

                    String channel = GetString(buffer, ref g_indexHeader, channellen);
                    logEx("clientVer:{0}", new string[]{channel});

                    int versionLen = GetUInt16 (buffer, ref g_indexHeader);
                    log(String.Format("versionLen:{0}", versionLen));

                    String clientVersion = GetString(buffer, ref g_indexHeader, versionLen);
                    logEx("clientVer:{0}", new string[]{clientVersion});

                    // Two u16 counts follow; only the second sets how many server entries are
                    // parsed.
                    int unRecommendServerListLen = GetUInt16(buffer, ref g_indexHeader);
                    int serverListLen = GetUInt16(buffer, ref g_indexHeader);
                    List<ServerInfo> list = GetServerInfoList(buffer, ref g_indexHeader, serverListLen);
                    // The list is replaced before the connect callback runs, so the callback sees
                    // the new servers.
                    ServerListManager.Instance.SetServerList(list);

                    if (_onConnectCallback != null) {
                        _onConnectCallback();
                        _onConnectCallback = null;
                    }

                    break;
                case 400:
                    // Subcodes 0 and 1 get their own messages; every other subcode is reported as
                    // a bad game id.
                    int subCode = (int)rootJson["subcode"];
                    if (subCode == 0) {
                        errorRet = "validateAccessTokenUsingOauthCodeGAS code 400: unknown cmd";
                    } else if (subCode == 1) {
                        errorRet = "validateAccessTokenUsingOauthCodeGAS code 400: invalid param";
                    } else {
                        errorRet = "validateAccessTokenUsingOauthCodeGAS code 400: bad gameid";
                    }
                    log (errorRet);
                    break;
                case 401:
                    errorRet = "validateAccessTokenUsingOauthCodeGAS code 401: auth fail";
                    log (errorRet);
                    break;
                case 501:
                    errorRet = "validateAccessTokenUsingOauthCodeGAS code 501: internal error";
                    log (errorRet);
                    break;
                case 502:
                    errorRet = "validateAccessTokenUsingOauthCodeGAS code 502: external system error";
                    log (errorRet);
                    break;
                default:
                    break;
                }
            }
        }

        /// <summary>
        /// Reads serverListLen entries back to back, advancing index past each one; a count of 0
        /// gives an empty list.
        /// </summary>
        private List<ServerInfo> GetServerInfoList(byte[] buffer, ref int index, int serverListLen)
        {
            List<ServerInfo> retList = new List<ServerInfo>();
            for(int i = 0;i < serverListLen;i++){
                ServerInfo info = GetServerInfo(buffer, ref index);
                retList.Add(info);
            }
            return retList;
        }

        /// <summary>
        /// One entry holds u32 server_id, u32 source_server_id, four u16 flags, a length-prefixed
        /// display name, two u16 values, a length-prefixed source name, a length-prefixed ip and a
        /// u32 port, all big-endian.
        /// </summary>
        private ServerInfo GetServerInfo(byte[] buffer, ref int index)
        {
            ServerInfo info = new ServerInfo();
            info.server_id = GetUInt32(buffer, ref index);
            info.source_server_id = GetUInt32(buffer, ref index);
            info.server_state = GetUInt16(buffer, ref index);
            info.user_num_state = GetUInt16(buffer, ref index);
            info.is_new_server = GetUInt16(buffer, ref index);
            info.is_recommend = GetUInt16(buffer, ref index);

            ushort display_name_len = GetUInt16(buffer, ref index);
            info.display_name = GetString(buffer, ref index, display_name_len);

            info.priority_value = GetUInt16(buffer, ref index);
            info.used_net_type = GetUInt16(buffer, ref index);
           
            ushort source_display_name_len = GetUInt16(buffer, ref index);
            info.source_display_name = GetString(buffer, ref index, source_display_name_len);

            ushort ip_len = GetUInt16(buffer, ref index);
            info.ip = GetString(buffer, ref index, ip_len);

            info.port = GetUInt32(buffer, ref index);
            return info;
        }

        private ushort GetUInt16(byte[] buffer, ref int index)
        {
            // Reads two bytes in host order and swaps them, which gives the big-endian value on a
            // little-endian host; index advances by 2.
            ushort value = BitConverter.ToUInt16(buffer, index);
            index += 2;
            return SwapUInt16(value);
        }

        private uint GetUInt32(byte[] buffer, ref int index)
        {
            // Same as GetUInt16 for four bytes; index advances by 4.
            uint value = BitConverter.ToUInt32(buffer, index);
            index += 4;
            return SwapUInt32(value);
        }

        private string GetString(byte[] buffer, ref int index, int len)
        {
            // Copies len bytes starting at index and decodes them as UTF-8; a len that runs past
            // the end of the buffer makes Array.Copy throw.
            byte[] data = new byte[len];
            Array.Copy (buffer, index, data, 0, len);
            string result = Encoding.UTF8.GetString(data);
            index += len;

            return result;
        }
        
        void log(String msg)
        {
            try {
                // Sends the text up the GameObject hierarchy as setMessage; a missing receiver is
                // allowed, and any exception is swallowed, so logging never interrupts a handler.
                SendMessageUpwards("setMessage", msg, SendMessageOptions.DontRequireReceiver);
            } catch(Exception e) {
                
            }            
        }

        void logEx(string msg, params string[] data)
        {
            // Formats with string.Format before logging; the placeholders in msg must not exceed
            // the number of data items.
            string str = string.Format(msg, data);
            log(str);
        }
        
        void NT_NOTIFICATION_REGISTER()
        {
            // Each NT_NOTIFICATION_ method only writes its name to the log; the login one also
            // adds the current UIN and USR_NAME.
            String msg = "NT_NOTIFICATION_REGISTER\n";
            log(msg);
        }
        
        void NT_NOTIFICATION_LOGIN()
        {
            String msg = "NT_NOTIFICATION_LOGIN" + "\n" +
            "UID:" + SdkU3d.getPropStr("UIN") + "\n" +
            "UserName:" + SdkU3d.getPropStr("USR_NAME") + "\n";
            log(msg);
        }
        
        void NT_NOTIFICATION_LOGOUT()
        {
            String msg = "NT_NOTIFICATION_LOGOUT\n";
            log(msg);
        }
        
        void NT_NOTIFICATION_CLOSE_MANAGERVIEW()
        {
            String msg = "NT_NOTIFICATION_CLOSE_MANAGERVIEW\n";
            log(msg);
        }
        
        void NT_NOTIFICATION_CLOSE_PAYVIEW()
        {
            String msg = "NT_NOTIFICATION_CLOSE_PAYVIEW\n";
            log(msg);
        }
        
        void NT_NOTIFICATION_CLOSE_PAUSEVIEW()
        {
            String msg = "NT_NOTIFICATION_CLOSE_PAUSEVIEWR\n";
            log(msg);
        }
        
        void NT_NOTIFICATION_FINISH_INIT()
        {
            String msg = "NT_NOTIFICATION_FINISH_INIT\n";
            log(msg);
        }
        
        void NT_NOTIFICATION_FINSIH_SHARE()
        {
            String msg = "NT_NOTIFICATION_FINSIH_SHARE\n";
            log(msg);
        }

        public void UpdateUserInfo()
        {
            // Pushes hero, level and selected-server data to the SDK for the current channel, then
            // uploads it. Each channel branch sets its own set of keys, and nothing happens when
            // there is no hero or for a channel not listed.
            if (CharacterManager.Instance._Hero != null) {
                //UC
                if (SdkU3d.getChannel() == "uc_platform") {
                    SdkU3d.setUserInfo("USERINFO_UID", CharacterManager.Instance._HeroSeq.ToString());
                    SdkU3d.setUserInfo("USERINFO_NAME", CharacterManager.Instance._Hero._Info._Name);
                    // The grade is the Normal entry of the hero's level data.
                    SdkU3d.setUserInfo("USERINFO_GRADE", CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal].ToString());
                    SdkU3d.setUserInfo("USERINFO_HOSTID", ServerListManager.Instance.CurSelectInfo.server_id.ToString());
                    SdkU3d.setUserInfo("USERINFO_HOSTNAME", ServerListManager.Instance.CurSelectInfo.display_name);
                    SdkU3d.ntUpLoadUserInfo();

                //OPPO
                } else if (SdkU3d.getChannel() == "oppo") {
                    SdkU3d.setUserInfo("USERINFO_HOSTID", ServerListManager.Instance.CurSelectInfo.server_id.ToString());
                    SdkU3d.setUserInfo("USERINFO_UID", CharacterManager.Instance._HeroSeq.ToString());
                    SdkU3d.setUserInfo("USERINFO_GRADE", CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal].ToString());
                    SdkU3d.ntUpLoadUserInfo();

                //小米
                } else if (SdkU3d.getChannel() == "xiaomi_app") {
                    // The gem balance uses the current culture's N0 format and the VIP level uses
                    // two digits: 1234 gives 1,234 under an English culture, and VIP 5 gives 05.
                    SdkU3d.setUserInfo("USERINFO_BALANCE", GameInfo.Instance._userInfo._Gem._Value.ToString("N0"));
                    SdkU3d.setUserInfo("USERINFO_VIP", VipBenefitInfo.Instance._VipLevel.ToString("00"));//玩家vip等级
                    SdkU3d.setUserInfo("USERINFO_GRADE", CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal].ToString());
                    SdkU3d.setUserInfo("USERINFO_ORG", string.Empty);
                    SdkU3d.setUserInfo("USERINFO_NAME", CharacterManager.Instance._Hero._Info._Name);
                    SdkU3d.setUserInfo("USERINFO_HOSTNAME", ServerListManager.Instance.CurSelectInfo.display_name);
                    SdkU3d.ntUpLoadUserInfo();

                // 华为
                } else if (SdkU3d.getChannel() == "huawei") {
                    SdkU3d.setUserInfo("USERINFO_NAME", CharacterManager.Instance._Hero._Info._Name);
                    SdkU3d.setUserInfo("USERINFO_HOSTNAME", ServerListManager.Instance.CurSelectInfo.display_name);
                    SdkU3d.setUserInfo("USERINFO_GRADE", CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal].ToString());
                    SdkU3d.ntUpLoadUserInfo();

				//在线
				} else if (SdkU3d.getChannel() == "zenvalor") {
					// This branch writes the values with setPropStr instead of setUserInfo before
					// uploading.
					SdkU3d.setPropStr("USERINFO_UID", CharacterManager.Instance._HeroSeq.ToString());
					SdkU3d.setPropStr("USERINFO_NAME", CharacterManager.Instance._Hero._Info._Name);
					SdkU3d.setPropStr("USERINFO_GRADE", CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal].ToString());
					SdkU3d.setPropStr("USERINFO_HOSTID", ServerListManager.Instance.CurSelectInfo.server_id.ToString());
					SdkU3d.setPropStr("USERINFO_CAPABILITY", GameUtil.PlayerHS(CharacterManager.Instance._Hero._ActorRoot).ToString());
					SdkU3d.setPropStr("USERINFO_VIP", VipBenefitInfo.Instance._VipLevel.ToString("00"));
					SdkU3d.ntUpLoadUserInfo();
				}
            }
        }
    }
}
