// Wire format of the numbered commands (the stand-in server speaks the same):
//   Request: an HTTP POST to the address WebCommunicator picks for the command, with one form
//     field, WebConstant.dataField ("data"), holding one JSON object on one line: the request's
//     values plus "Command": <number>, e.g. {"Command":20000,"UserSeq":7,"ServerID":1}.
//   Reply: the body holds one JSON object per line, one line per request sent (WebCommunicator
//     sends one request at a time, so one line): "Command": <number>, "ReturnCode": <number>
//     (1 is success) for commands of 1000 and up, "Request": <number> (0 is success) for the
//     three-digit ones, and the data the handler reads, mostly under "DataField".
//   JSON objects read back as Dictionary<string, object>, arrays as ArrayList, whole numbers as
//   int (long when too big for int), other numbers as double, text as string, true/false as bool.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Sends the numbered commands over WebCommunicator and hands each reply line to
/// ProtocolManager.ReceiveProcess with the sequence of the request it answers.
/// </summary>
public class NetworkManager : MonoBehaviour
{
    private static NetworkManager _instance = null;

    private WebCommunicator _webCommunicator = null;
    private int _packetSequence = 0;

    /// <summary>
    /// Created on first use on an object of its own that stays across level loads.
    /// </summary>
    public static NetworkManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject instanceObject = new GameObject(typeof(NetworkManager).Name);
                instanceObject.AddComponent<NetworkManager>();
                DontDestroyOnLoad(instanceObject);
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        _webCommunicator = new WebCommunicator();
    }

    private void Update()
    {
        _webCommunicator.Update();
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public int SendRequest(int command, Dictionary<string, object> data)
    {
        return SendRequest(command, data, false);
    }

    /// <summary>
    /// Queues the request and returns its sequence, the key of its after-event. The newer
    /// commands pass isNewProtocol true; they carry ZenvalorID and ServerID in data themselves, and
    /// go out in the same form.
    /// </summary>
    public int SendRequest(int command, Dictionary<string, object> data, bool isNewProtocol)
    {
        _packetSequence++;
        Dictionary<string, object> packet = new Dictionary<string, object>();
        packet[Constants.Networks.ProtocolKey.Command] = command;
        if (data != null)
        {
            foreach (KeyValuePair<string, object> pair in data)
            {
                packet[pair.Key] = pair.Value;
            }
        }
        _webCommunicator.Send(command, _packetSequence, DataTransmuter.GetLogString(packet));
        return _packetSequence;
    }

    /// <summary>
    /// Reads one reply line. A line that is not a JSON object is reported as ERROR_DECRYPT.
    /// </summary>
    public void ReceiveData(string receivedLine, int packetSequence)
    {
        Dictionary<string, object> receivedData = null;
        try
        {
            JsonTextReader reader = new JsonTextReader(new StringReader(receivedLine));
            reader.DateParseHandling = DateParseHandling.None;
            receivedData = ToValue(JToken.ReadFrom(reader)) as Dictionary<string, object>;
        }
        catch (JsonException)
        {
            receivedData = null;
        }
        if (receivedData == null)
        {
            ProtocolManager.Instance.Error(new NetworkError(Constants.Networks.ErrorCode.ERROR_DECRYPT, packetSequence.ToString(), receivedLine));
            return;
        }
        ProtocolManager.Instance.ReceiveProcess(receivedData, packetSequence);
    }

    /// <summary>
    /// Seconds from utcTime until now.
    /// </summary>
    public int GetSyncTimeElapsed(DateTime utcTime)
    {
        return (int)(DateTime.UtcNow - utcTime).TotalSeconds;
    }

    private static object ToValue(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    dictionary[property.Name] = ToValue(property.Value);
                }
                return dictionary;
            case JTokenType.Array:
                ArrayList array = new ArrayList();
                foreach (JToken item in (JArray)token)
                {
                    array.Add(ToValue(item));
                }
                return array;
            case JTokenType.Integer:
                long number = token.Value<long>();
                if (number >= int.MinValue && number <= int.MaxValue)
                {
                    return (int)number;
                }
                return number;
            case JTokenType.Float:
                return token.Value<double>();
            case JTokenType.Boolean:
                return token.Value<bool>();
            case JTokenType.Null:
                return null;
            default:
                return token.ToString();
        }
    }
}
