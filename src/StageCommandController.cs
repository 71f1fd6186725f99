using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries stage commands (zone wake-up, zone and stage results, direction starts) to the stage
/// member whose UID they name. A command waits in line until the next frame, and is also sent to
/// the party's other clients; a command for a member not registered yet keeps waiting.
/// </summary>
public class StageCommandController : SingletonGameObjectBase<StageCommandController>
{
    private struct WaitCommand
    {
        public int _UID;
        public StageCommandType _Type;
    }

    private Dictionary<int, IStageCommander> _commanders = new Dictionary<int, IStageCommander>();

    private List<WaitCommand> _waitLine = new List<WaitCommand>();

    public void AddStageCommander(IStageCommander commander)
    {
        if (commander == null)
        {
            return;
        }
        _commanders[commander.GetUID()] = commander;
    }

    /// <summary>
    /// Queues the command for the member of the UID and sends it to the party.
    /// </summary>
    public void AddStageCommandWaitLine(int uid, StageCommandType type)
    {
        WaitCommand command = new WaitCommand();
        command._UID = uid;
        command._Type = type;
        _waitLine.Add(command);

        if (NetProxy.StageProxy._Command != null)
        {
            NetProxy.StageProxy._Command(uid, (int)type);
        }
    }

    /// <summary>
    /// A command from another client of the party; false while no member of the UID is registered,
    /// so that the sender tries again later.
    /// </summary>
    public bool ReceiveStageCommand(int uid, StageCommandType type)
    {
        return Send(uid, type);
    }

    private bool Send(int uid, StageCommandType type)
    {
        IStageCommander commander;
        if (!_commanders.TryGetValue(uid, out commander))
        {
            return false;
        }

        // A member whose object was destroyed is dropped, and its command with it.
        Object unityObject = commander as Object;
        if (!ReferenceEquals(unityObject, null) && unityObject == null)
        {
            _commanders.Remove(uid);
            return true;
        }

        commander.OnMessage(this, new StageCommandEvent(uid, type));
        return true;
    }

    private void Update()
    {
        if (_waitLine.Count == 0)
        {
            return;
        }

        List<WaitCommand> commands = new List<WaitCommand>(_waitLine);
        _waitLine.Clear();
        for (int i = 0; i < commands.Count; i++)
        {
            if (!Send(commands[i]._UID, commands[i]._Type))
            {
                _waitLine.Add(commands[i]);
            }
        }
    }
}
