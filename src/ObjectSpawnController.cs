/// <summary>
/// Queues objects and spawns at most one per Update call, taking them from the head of the queue in
/// arrival order. Before taking one, GetSpawnObject drops every queued monster when the current
/// scene is a field or tutorial field whose stage state is Complete. An object whose GameObject is
/// inactive in the hierarchy goes to the back of the queue instead of spawning. Each spawned object
/// is announced to QuestManager in a SpawnObjectEvent.
/// </summary>
public class ObjectSpawnController
{
    private const long SpawnMilliseconds = 100;

    private System.Collections.Generic.List<ObjectBase> _spawnWaitLine = new System.Collections.Generic.List<ObjectBase>();

    public ObjectSpawnController()
    {
        Init();
    }

    public void Init()
    {
    }

    protected ObjectBase GetSpawnObject()
    {
        ObjectBase spawnObject = null;

        if(0 < _spawnWaitLine.Count)
        {
            if(SceneManager.Instance._CurrentSceneType == SceneType.Field || SceneManager.Instance._CurrentSceneType == SceneType.TutorialField)
            {
                if(FieldPlayManager.Instance._currentStageController._StageState == Constants.StageState.Complete)
                {
                    // Walks backwards so that RemoveAt does not shift entries not yet checked.
                    for(int i = _spawnWaitLine.Count - 1; i >= 0; --i)
                    {
                        if(true == _spawnWaitLine[i].IsMonster())
                            _spawnWaitLine.RemoveAt(i);
                    }
                }
            }

            if(0 < _spawnWaitLine.Count)
            {
                spawnObject = _spawnWaitLine[0];
                _spawnWaitLine.RemoveAt(0);
            }
        }
        
        return spawnObject;
    }

    public void Update()
    {
        if (0 >= _spawnWaitLine.Count)
            return;

        ObjectBase obj = GetSpawnObject();
        if(null != obj)
        {
            if(false == obj.gameObject.activeInHierarchy)
            {
                // It is retried when it reaches the head again, and while it stays inactive it
                // keeps cycling.
                _spawnWaitLine.Add(obj);
                return;
            }

            obj.Spawn();

            SpawnObjectEvent evtMessage = new SpawnObjectEvent(obj);
            QuestManager.Instance.OnMessage(null, evtMessage);
        }
    }

    public void AddSpawnWaitLine(ObjectBase objRoot)
    {
        if ( true == _spawnWaitLine.Contains(objRoot))
            return;

        _spawnWaitLine.Add(objRoot);
    }

    public void ClearSpawnWaitLine()
    {
        _spawnWaitLine.Clear();
    }
}
