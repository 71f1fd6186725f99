/*
 * Handles server replies for the external-tools command group: Process turns the command number
 * into ExternalTools and matches InformToken and SetToken, and neither branch changes any state.
 */
using System.Collections.Generic;

using Constants.Networks;
using Constants.Networks.Protocols;
using Constants;

using CommandCallBack = System.Action<System.Collections.Generic.Dictionary<string, object>,System.Action>;

public class ExternalToolsProtocol : ProtocolBase
{
    public ExternalToolsProtocol()
    {
    }

    /// <summary>
    /// Error replies stop here and are not passed on to the base class.
    /// </summary>
    public override void Error(Dictionary<string, object> receivedData)
    {
    }

    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);

        ExternalTools protocol_enum =  (ExternalTools)(System.Convert.ToInt32(receivedData[ProtocolKey.Command]));

        switch( protocol_enum )
        {
        case ExternalTools.InformToken :
            break;

        case ExternalTools.SetToken :
            break;

        }
    }
}
