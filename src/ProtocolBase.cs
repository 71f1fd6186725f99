using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The base of every protocol handler. ProtocolManager hands a reply to Process or Error and then
/// runs the after-event registered for the request's sequence. The after-events are kept in one
/// table for all handlers, because the sequence numbers come from NetworkManager for all of them.
/// </summary>
public class ProtocolBase
{
    private static Dictionary<int, Action<bool>> _processAfterEvents = new Dictionary<int, Action<bool>>();

    public virtual void Process(Dictionary<string, object> receivedData)
    {
    }

    public virtual void Error(Dictionary<string, object> receivedData)
    {
    }

    /// <summary>
    /// Keeps afterEvent until the reply to the request with this sequence is handled. Null keeps nothing.
    /// </summary>
    public void SetProcessAfterEvent(int sequence, Action<bool> afterEvent = null)
    {
        if (afterEvent != null)
        {
            _processAfterEvents[sequence] = afterEvent;
        }
    }

    /// <summary>
    /// Runs and forgets the after-event of the request with this sequence, once.
    /// </summary>
    public void ProcessAfterEvent(int sequence, bool isSuccess)
    {
        Action<bool> afterEvent;
        if (_processAfterEvents.TryGetValue(sequence, out afterEvent))
        {
            _processAfterEvents.Remove(sequence);
            afterEvent(isSuccess);
        }
    }

    /// <summary>
    /// After-event that closes the loading indicator a request opened.
    /// </summary>
    public void HideLodingIndicator(bool isSuccess)
    {
        UILoadingIndicator.Hide();
    }

    /// <summary>
    /// After-event chained behind item requests. Nothing in the code shows more for it to do than
    /// to take its place in the chain.
    /// </summary>
    public void CheckEvent(bool isSuccess)
    {
    }

    /// <summary>
    /// Builds request values from alternating keys and values: Dic("a", 1, "b", 2).
    /// </summary>
    public static Dictionary<string, object> Dic(params object[] keyValues)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            data[keyValues[i].ToString()] = keyValues[i + 1];
        }
        return data;
    }

    /// <summary>
    /// The "money" value of a request: gem, gold, hero coin and powder, in that order.
    /// </summary>
    public static ArrayList MakeMoneyPaket(int gem, int gold, int heroCoin, int powder)
    {
        ArrayList money = new ArrayList();
        money.Add(gem);
        money.Add(gold);
        money.Add(heroCoin);
        money.Add(powder);
        return money;
    }
}
