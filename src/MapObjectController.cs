/*
 * Loads map-object prefabs under a StageController and later destroys them, through a state
 * machine of Ready, Load, Destroy and End. Init builds the machine in Ready, then wakes the
 * controller at once or when its QualificationController calls back. Waking starts Load with
 * Destroy queued as the next state; ForceLoad queues Ready instead. Load and Destroy each run a
 * coroutine, started and stopped by method name, that spreads instantiation or destruction over
 * frames under a millisecond budget. Loaded objects are kept in the stage's _LoadedMapObjects by
 * resource key, which is checked before loading, so controllers sharing a stage build each key
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class MapObjectController : MonoBehaviour
{
	/// <summary>
	/// stage controller
	/// </summary>
	public StageController _StageController
	{
		get;
		protected set;
	}

	/// <summary>
	/// clean
	/// </summary>
	public bool _Clean;

	/// <summary>
	/// destroy child immediate
	/// </summary>
	public bool _DestroyImmediateChild;

	/// <summary>
	/// state machine
	/// </summary>
	public StateMachine<MapObject.MapObjectControllerState, MapObjectController> _StateMachine
	{
		get;
		protected set;
	}

	/// <summary>
	/// is wake up
	/// </summary>
	protected bool _IsWakeUp;

	/// <summary>
	/// is load complete
	/// </summary>
	public bool _isLoadComplete
	{
		// Set only at the end of a load coroutine; once true, later load passes skip all
		// instantiation and only apply the next state.
		get;
		protected set;
	}

	/// <summary>
	/// is load assets complete
	/// </summary>
	private bool _isLoadAssetsComplete;

	/// <summary>
	/// load target
	/// </summary>
	public GameObject _LoadTarget;

	/// <summary>
	/// reset
	/// </summary>
	private bool _reset;

	/// <summary>
	/// load paths
	/// </summary>
	public List<string> _LoadPaths = new List<string>();

	/// <summary>
	/// destroy paths
	/// </summary>
	public List<string> _DestroyPaths = new List<string>();

	/// <summary>
	/// load path keys
	/// </summary>
	public List<int> _LoadPathKeys = new List<int>();

	/// <summary>
	/// destroy path keys
	/// </summary>
	public List<int> _DestroyPathKeys = new List<int>();

	/// <summary>
	/// destroy target
	/// </summary>
	public GameObject _DestroyTarget;

	/// <summary>
	/// tick millisecond
	/// </summary>
	public double _TickMillisecond = 0.3d;

	/// <summary>
	/// next state key
	/// </summary>
	public MapObject.MapObjectControllerState _NextStateKey
	{
		// Chosen by WakeUp (Destroy) or ForceLoad (Ready) and applied by the load coroutine when
		// it finishes.
		get;
		protected set;
	}

	/// <summary>
	/// loading time type
	/// </summary>
	public MapObject.LoadingTimeType _LoadingTimeType = MapObject.LoadingTimeType.Dynamic;

	/// <summary>
	/// loading resource type
	/// </summary>
	public MapObject.LoadingResourceType _LoadingResourceType;

	/// <summary>
	/// init
	/// </summary>
	public void Init(StageController stageController)
	{
		// Init must run before anything that reads _StateMachine; WakeUp below checks
		// _StateMachine._CurrentKey, so the wake-up qualification is set up only after
		// the state machine exists.
		_StageController = stageController;

		// Overrides whatever value the field holds (0.3 by default) with a 0.1 ms per-frame
		// budget; the coroutines yield to the end of the frame once their measured time reaches
		// it.
		_TickMillisecond = 0.1d;

		// GetComponentInChildren also searches this object, and only the first ObjectTrigger found
		// runs its user player check.
		ObjectTrigger objectTrigger = GetComponentInChildren<ObjectTrigger>();
		if (objectTrigger != null)
		{
			objectTrigger.OnUserPlayerCheck();
		}

		_StateMachine = new StateMachine<MapObject.MapObjectControllerState, MapObjectController>();
		_StateMachine.AddState(MapObject.MapObjectControllerState.Ready, new MapObjectControllerReadyState(this));
		_StateMachine.AddState(MapObject.MapObjectControllerState.Load, new MapObjectControllerLoadState(this));
		_StateMachine.AddState(MapObject.MapObjectControllerState.Destroy, new MapObjectControllerDestroyState(this));
		_StateMachine.AddState(MapObject.MapObjectControllerState.End, new MapObjectControllerEndState(this));
		// Entering Ready does nothing itself; the controller waits there until WakeUp or
		// ForceLoad.
		_StateMachine.ChangeState(MapObject.MapObjectControllerState.Ready);

		InitWakeUpQualification();
	}

	/// <summary>
	/// init wake up qualification
	/// </summary>
	private void InitWakeUpQualification()
	{
		// With a QualificationController, WakeUp is handed to it as the callback to invoke later;
		// without one, the controller wakes during Init.
		QualificationController qualificationController = gameObject.GetComponent<QualificationController>();
		if (qualificationController != null)
		{
			qualificationController.Init(WakeUp);
		}
		else
		{
			WakeUp();
		}
	}

	/// <summary>
	/// sets load complete
	/// </summary>
	public void LoadComplete()
	{
		_isLoadComplete = true;
	}

	/// <summary>
	/// sets load assets complete
	/// </summary>
	public void LoadAssetsConmplete()
	{
		// Load coroutines check this flag every frame and do not proceed until it is set from
		// outside.
		_isLoadAssetsComplete = true;
	}

	/// <summary>
	/// add dynamic map object assets
	/// </summary>
	public void AddDynamicMapObjectAssets()
	{
		// Queues each positive key that the stage has not already loaded with the asset system;
		// keys of zero or below are skipped here, as in the coroutines.
		int loadPathKeyCount = _LoadPathKeys.Count;
		for (int i = 0; i < loadPathKeyCount; ++i)
		{
			if (_LoadPathKeys[i] > 0)
			{
				if (false == _StageController._LoadedMapObjects.ContainsKey(_LoadPathKeys[i]))
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDynamicMapObjectAsset(_LoadPathKeys[i]);
				}
			}
		}
	}

	/// <summary>
	/// sets wake up true
	/// </summary>
	public void WakeUp()
	{
		// Unity's overloaded == reports a destroyed component as null, so a callback arriving
		// after destruction does nothing.
		if (this == null)
		{
			return;
		}

		if (_IsWakeUp)
		{
			return;
		}

		// _IsWakeUp is set below even when the machine is not in Ready, so a wake-up arriving
		// during another state is consumed without starting a load.
		if (_StateMachine._CurrentKey == MapObject.MapObjectControllerState.Ready)
		{
			// After loading, the controller moves straight on to destroying the objects under its
			// destroy keys.
			_NextStateKey = MapObject.MapObjectControllerState.Destroy;
			_StateMachine.ChangeState(MapObject.MapObjectControllerState.Load);
		}

		_IsWakeUp = true;
	}

	/// <summary>
	/// force load
	/// </summary>
	public void ForceLoad()
	{
		if (this == null)
		{
			return;
		}

		if (_StateMachine._CurrentKey == MapObject.MapObjectControllerState.Ready)
		{
			// Queues Ready so the controller returns there after loading. A later WakeUp then
			// still runs Load, which skips instantiation because _isLoadComplete is true, and goes
			// on to Destroy.
			_NextStateKey = MapObject.MapObjectControllerState.Ready;
			_StateMachine.ChangeState(MapObject.MapObjectControllerState.Load);
		}
	}

	/// <summary>
	/// self start coroutine
	/// </summary>
	public void SelfStartCoroutine(string methodName)
	{
		// Coroutines are started by method name so the state classes can stop them with the same
		// string; the names must match the private coroutine methods exactly.
		StartCoroutine(methodName);
	}

	/// <summary>
	/// self stop coroutine
	/// </summary>
	public void SelfStopCoroutine(string methodName)
	{
		StopCoroutine(methodName);
	}

	/// <summary>
	/// on message
	/// </summary>
	public bool OnMessage(MapObjectController senderObj, BaseEvent evt)
	{
		// Returns false until Init has built the state machine.
		if (_StateMachine == null)
		{
			return false;
		}

		return _StateMachine.OnMessage(senderObj, evt);
	}

	/// <summary>
	/// change state
	/// </summary>
	public void ChangeState(MapObject.MapObjectControllerState stateKey)
	{
		// Requests made before Init, or for a key never added, are ignored.
		if (_StateMachine == null || false == _StateMachine.IsExistKey(stateKey))
		{
			return;
		}

		_StateMachine.ChangeState(stateKey);
	}

	/// <summary>
	/// awake
	/// </summary>
	private void Awake()
	{
		// In edit mode no Init runs, so the stage is found in the scene here for EditorLoad to
		// parent under.
		if (false == Application.isPlaying)
		{
			StageController temp = FindObjectOfType(typeof(StageController)) as StageController;
			if (temp != null)
			{
				_StageController = temp;
			}
		}
	}

	/// <summary>
	/// update
	/// </summary>
	private void Update()
	{
		// With ExecuteInEditMode, Update also runs in the editor; only play mode advances the
		// state machine.
		if (Application.isPlaying)
		{
			UpdatePlay();
		}
		else
		{
			UpdateEditor();
		}
	}

	/// <summary>
	/// update editor
	/// </summary>
	private void UpdateEditor()
	{
	}

	/// <summary>
	/// change map object path list
	/// </summary>
	public void ChangeMapObjectPathListByResourceKey()
	{
		// Rebuilds both path lists from the key lists. A key missing from the dictionary is
		// dropped: with keys [3, 99, 7] and no 99, the paths hold two entries whose indices no
		// longer line up with the keys.
		Dictionary<int, string> pathDictionary = SingletonGameObjectBase<ResourcePathManager>.Instance.GetPaths();
		_LoadPaths.Clear();
		_DestroyPaths.Clear();

		for (int i = 0; i < _LoadPathKeys.Count; ++i)
		{
			if (pathDictionary.ContainsKey(_LoadPathKeys[i]))
			{
				_LoadPaths.Add(pathDictionary[_LoadPathKeys[i]]);
			}
		}

		for (int i = 0; i < _DestroyPathKeys.Count; ++i)
		{
			if (pathDictionary.ContainsKey(_DestroyPathKeys[i]))
			{
				_DestroyPaths.Add(pathDictionary[_DestroyPathKeys[i]]);
			}
		}
	}

	public void ChangeMapObjectPathKeyListByResourcePath()
	{
		Dictionary<int, string> pathDictionary = SingletonGameObjectBase<ResourcePathManager>.Instance.GetPaths();
		_LoadPathKeys.Clear();
		_DestroyPathKeys.Clear();

		for (int i = 0; i < _LoadPaths.Count; ++i)
		{
			// The exact-value check decides inclusion, but the key added comes from
			// ResourcePathManager.FindKey on the same path; paths not in the dictionary are
			// dropped.
			if (pathDictionary.ContainsValue(_LoadPaths[i]))
			{
				int key = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey(_LoadPaths[i]);
				_LoadPathKeys.Add(key);
			}
		}

		for (int i = 0; i < _DestroyPaths.Count; ++i)
		{
			if (pathDictionary.ContainsValue(_DestroyPaths[i]))
			{
				int key = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey(_DestroyPaths[i]);
				_DestroyPathKeys.Add(key);
			}
		}
	}

	/// <summary>
	/// check map object path list
	/// </summary>
	public void CheckMapObjectPathList()
	{
		if (_LoadPaths.Count == _LoadPathKeys.Count)
		{
			for (int i = 0; i < _LoadPaths.Count; ++i)
			{
				int key = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey(_LoadPaths[i]);
				if (key != _LoadPathKeys[i])
				{
				}
			}
		}
		else
		{
		}

		if (_DestroyPaths.Count == _DestroyPathKeys.Count)
		{
			for (int i = 0; i < _DestroyPaths.Count; ++i)
			{
				int key = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey(_DestroyPaths[i]);
				if (key != _DestroyPathKeys[i])
				{
				}
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// clean
	/// </summary>
	private void Clean(List<string> list)
	{
		// Walks backwards so RemoveAt does not shift entries still to be checked.
		for (int i = list.Count - 1; i >= 0; --i)
		{
			if (string.IsNullOrEmpty(list[i]))
			{
				list.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// add path
	/// </summary>
	private void AddPath(GameObject obj, List<string> pathList, List<int> keyList)
	{
	}

	/// <summary>
	/// reset path key list
	/// </summary>
	private void ResetPathKeyList(List<string> pathList, List<int> keyList)
	{
		// Keeps the lists index-aligned: each path yields one key, with -1 where no match exists.
		keyList.Clear();
		foreach (string path in pathList)
		{
			keyList.Add(FindKey(path));
		}
	}

	/// <summary>
	/// find key
	/// </summary>
	private int FindKey(string path)
	{
		// Compares case-insensitively and returns the first match in dictionary order, or -1; a -1
		// key is later skipped by the key checks in the coroutines. For example, "Map/Rock"
		// matches a stored "map/rock".
		int key = -1;
		Dictionary<int, string> pathDictionary = SingletonGameObjectBase<ResourcePathManager>.Instance.GetPaths();
		foreach (var pair in pathDictionary)
		{
			if (path.ToLower() == pair.Value.ToLower())
			{
				key = pair.Key;
				break;
			}
		}

		return key;
	}

	/// <summary>
	/// editor load
	/// </summary>
	public void EditorLoad()
	{
		for (int i = 0, loadPathCount = _LoadPaths.Count; i < loadPathCount; ++i)
		{
			// Empty paths are skipped, but the first path that fails to load ends the whole
			// method, so later paths are not loaded.
			if (string.IsNullOrEmpty(_LoadPaths[i]))
			{
				continue;
			}

			GameObject resObj = Resources.Load(_LoadPaths[i]) as GameObject;
			if (resObj == null)
			{
				return;
			}

			GameObject insObj = Instantiate(resObj) as GameObject;
			insObj.transform.parent = _StageController.transform;
			// EditorDestroy finds these copies by the "editor_" prefix.
			insObj.name = "editor_" + resObj.name;
		}
	}

	/// <summary>
	/// editor destroy
	/// </summary>
	public void EditorDestroy()
	{
		// Removes every scene GameObject whose name contains "editor_" in any letter case, not
		// only copies made by this controller. The null check skips objects already destroyed
		// along with an earlier match.
		Object[] objects = FindObjectsOfType(typeof(GameObject));
		for (int i = objects.Length - 1; i >= 0; --i)
		{
			if (objects[i] == null)
			{
				continue;
			}

			string lowerName = objects[i].name.ToLower();
			if (lowerName.Contains("editor_"))
			{
				DestroyImmediate(objects[i]);
			}
		}
	}

	/// <summary>
	/// update play
	/// </summary>
	private void UpdatePlay()
	{
		// _StateMachine is null until Init, so nothing runs before then.
		if (_StateMachine != null)
		{
			_StateMachine.Update();
		}
	}

	/// <summary>
	/// load process
	/// </summary>
	private IEnumerator LoadProcess()
	{
		// Waits frame by frame until LoadAssetsConmplete is called from outside.
		while (_isLoadAssetsComplete == false)
		{
			yield return null;
		}

		// On a second pass, for example after ForceLoad returned to Ready, this flag is already
		// true, so nothing is instantiated and only the next state is applied.
		if (_isLoadComplete == false)
		{
			foreach (int key in _LoadPathKeys)
			{
				if (key <= 0)
				{
					continue;
				}

				// The stage may already hold this key from another controller. The Once branch has
				// no yield between this check and its Add, so this check covers it.
				if (_StageController._LoadedMapObjects.ContainsKey(key))
				{
					continue;
				}

				GameObject resObj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(key) as GameObject;
				if (resObj == null)
				{
					continue;
				}

				// Released right after the prefab is fetched; the code below keeps using resObj,
				// and the Split loop stops if resObj turns null between frames.
				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(key, false);

				switch (_LoadingResourceType)
				{
				case MapObject.LoadingResourceType.Split:
					// Split copies the prefab's children one at a time under a new empty parent
					// carrying the prefab's tag and layer, so a large prefab is built over several
					// frames.
					GameObject parent = new GameObject(resObj.name);
					parent.tag = resObj.tag;
					parent.layer = resObj.layer;
					parent.name = "Clone_" + resObj.name;

					// The stopwatch is started and stopped around each child but reset only when
					// it reaches the budget, so time accumulates across children: with 0.1 ms and
					// 0.04 ms per child, it yields after the third child (0.12 ms).
					Stopwatch sw = new Stopwatch();
					int count = resObj.transform.childCount - 1;
					bool add = true;
					for (int i = 0; i <= count; ++i)
					{
						// resObj can become null across the yields; the half-built parent is then
						// destroyed rather than registered.
						if (resObj == null)
						{
							add = false;
							break;
						}

						sw.Start();

						if (resObj.transform.GetChild(i) != null)
						{
							GameObject insObj = Instantiate(resObj.transform.GetChild(i).gameObject) as GameObject;
							if (insObj != null)
							{
								insObj.transform.parent = parent.transform;
							}
						}

						sw.Stop();
						if (sw.Elapsed.TotalMilliseconds >= _TickMillisecond)
						{
							sw.Reset();
							yield return new WaitForEndOfFrame();
						}
					}

					if (add && false == _StageController._LoadedMapObjects.ContainsKey(key))
					{
						parent.transform.parent = _StageController.transform;
						// Registered only after every child is added, so a half-built parent is
						// never in _LoadedMapObjects; the key is checked again here because another
						// controller may have added the same key during the
						// yields.
						_StageController._LoadedMapObjects.Add(key, parent);
					}
					else
					{
						Destroy(parent);
					}
					break;

				case MapObject.LoadingResourceType.Once:
					// Once instantiates the whole prefab within one frame.
					GameObject insObj1 = Instantiate(resObj) as GameObject;
					insObj1.transform.parent = _StageController.transform;
					insObj1.name = "Clone_" + resObj.name;
					_StageController._LoadedMapObjects.Add(key, insObj1);
					break;
				}
			}
		}

		// Applied before LoadComplete, so entering Destroy starts its coroutine while
		// _isLoadComplete is still false.
		ChangeState(_NextStateKey);

		// Checked before LoadComplete sets the flag, so only the first load of a Dynamic
		// controller marks the stage's first map object as loaded.
		if (!_isLoadComplete && _LoadingTimeType == MapObject.LoadingTimeType.Dynamic)
		{
			_StageController._IsLoadingCompleteFistMapObject = true;
		}

		LoadComplete();
	}

	/// <summary>
	/// destroy process
	/// </summary>
	private IEnumerator DestroyProcess()
	{
		// Destroy keys that are not positive, not registered on the stage, or registered with a
		// null object are skipped.
		int fc = _DestroyPathKeys.Count;
		for (int i = 0; i < fc; ++i)
		{
			if (_DestroyPathKeys[i] <= 0)
			{
				continue;
			}

			if (_StageController._LoadedMapObjects.ContainsKey(_DestroyPathKeys[i]) == false)
			{
				continue;
			}

			GameObject mapObj = _StageController._LoadedMapObjects[_DestroyPathKeys[i]];
			if (mapObj == null)
			{
				continue;
			}

			for (int j = mapObj.transform.childCount - 1; j >= 0; --j)
			{
				// A new stopwatch per child times each destroy alone, so this loop yields only
				// after a single destroy that itself reaches the budget.
				Stopwatch sw = new Stopwatch();
				sw.Start();

				if (mapObj.transform.GetChild(j) != null)
				{
					SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(mapObj.transform.GetChild(j).gameObject);
				}

				sw.Stop();
				if (sw.Elapsed.TotalMilliseconds >= _TickMillisecond)
				{
					sw.Reset();
					yield return new WaitForEndOfFrame();
				}
			}

			// The dictionary entry is removed before the parent is destroyed. The key is then
			// queued for asset unloading, and all queued keys are unloaded once after the loop.
			_StageController._LoadedMapObjects.Remove(_DestroyPathKeys[i]);
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(mapObj);

			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddUnloadDynamicMapObjectAsset(_DestroyPathKeys[i]);
		}

		SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadDynamicMapObjectAssets(null);

		// Ends in End regardless of how many keys were destroyed.
		ChangeState(MapObject.MapObjectControllerState.End);
	}

	/// <summary>
	/// load test process
	/// </summary>
	private IEnumerator LoadTestProcess()
	{
		// Path-based counterpart of LoadProcess: it uses Resources.Load and the stage's
		// _LoadedTestMapObjects, and does not wait for asset completion.
		if (_isLoadComplete == false)
		{
			foreach (string path in _LoadPaths)
			{
				if (string.IsNullOrEmpty(path))
				{
					continue;
				}

				if (_StageController._LoadedTestMapObjects.ContainsKey(path))
				{
					continue;
				}

				GameObject resObj = Resources.Load(path) as GameObject;
				if (resObj == null)
				{
					continue;
				}

				switch (_LoadingResourceType)
				{
				case MapObject.LoadingResourceType.Split:
					GameObject parent = new GameObject(resObj.name);
					parent.tag = resObj.tag;
					parent.layer = resObj.layer;
					parent.name = "Clone_" + resObj.name;

					Stopwatch sw = new Stopwatch();
					int count = resObj.transform.childCount - 1;
					bool add = true;
					// One frame passes before the first child is copied.
					yield return new WaitForEndOfFrame();
					for (int i = 0; i <= count; ++i)
					{
						if (resObj == null)
						{
							add = false;
							break;
						}

						sw.Start();

						if (resObj.transform.GetChild(i) != null)
						{
							GameObject insObj = Instantiate(resObj.transform.GetChild(i).gameObject) as GameObject;
							if (insObj != null)
							{
								insObj.transform.parent = parent.transform;
							}
						}

						sw.Stop();
						if (sw.Elapsed.TotalMilliseconds >= _TickMillisecond)
						{
							sw.Reset();
							yield return new WaitForEndOfFrame();
						}
					}

					if (add)
					{
						parent.transform.parent = _StageController.transform;
						_StageController._LoadedTestMapObjects.Add(path, parent);
					}
					else
					{
						Destroy(parent);
					}
					break;

				case MapObject.LoadingResourceType.Once:
					GameObject insObj1 = Instantiate(resObj) as GameObject;
					insObj1.transform.parent = _StageController.transform;
					insObj1.name = "Clone_" + resObj.name;
					_StageController._LoadedTestMapObjects.Add(path, insObj1);
					break;
				}
			}
		}

		ChangeState(_NextStateKey);

		if (!_isLoadComplete && _LoadingTimeType == MapObject.LoadingTimeType.Dynamic)
		{
			_StageController._IsLoadingCompleteFistMapObject = true;
		}

		LoadComplete();
	}

	/// <summary>
	/// destroy test process
	/// </summary>
	private IEnumerator DestroyTestProcess()
	{
		// Path-based counterpart of DestroyProcess: it destroys with DestroyImmediate and queues
		// no asset unloading.
		int fc = _DestroyPaths.Count;
		for (int i = 0; i < fc; ++i)
		{
			if (string.IsNullOrEmpty(_DestroyPaths[i]))
			{
				continue;
			}

			if (_StageController._LoadedTestMapObjects.ContainsKey(_DestroyPaths[i]) == false)
			{
				continue;
			}

			GameObject mapObj = _StageController._LoadedTestMapObjects[_DestroyPaths[i]];
			if (mapObj == null)
			{
				continue;
			}

			for (int j = mapObj.transform.childCount - 1; j >= 0; --j)
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();

				if (mapObj.transform.GetChild(j) != null)
				{
					DestroyImmediate(mapObj.transform.GetChild(j).gameObject);
				}

				sw.Stop();
				if (sw.Elapsed.TotalMilliseconds >= _TickMillisecond)
				{
					sw.Reset();
					yield return new WaitForEndOfFrame();
				}
			}

			_StageController._LoadedTestMapObjects.Remove(_DestroyPaths[i]);
			DestroyImmediate(mapObj);
		}

		ChangeState(MapObject.MapObjectControllerState.End);
	}
}

/// <summary>
/// Base for the controller's states; it holds the controller that Init passes in, and the
/// coroutines run on that controller.
/// </summary>
public class MapObjectControllerStateBase : State<MapObjectController>
{
	/// <summary>
	/// owner
	/// </summary>
	protected MapObjectController _owner;

	/// <summary>
	/// Initializes a new instance of the <see cref="MapObjectControllerStateBase"/> class.
	/// </summary>
	public MapObjectControllerStateBase(MapObjectController owner)
	{
		_owner = owner;
	}
}

/// <summary>
/// Ready has no behaviour; the controller idles here until WakeUp or ForceLoad moves it to Load.
/// </summary>
public class MapObjectControllerReadyState : MapObjectControllerStateBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="MapObjectControllerReadyState"/> class.
	/// </summary>
	public MapObjectControllerReadyState(MapObjectController owner)
		: base(owner)
	{
	}
}

public class MapObjectControllerLoadState : MapObjectControllerStateBase
{
	/// <summary>
	/// asset
	/// </summary>
	private bool asset;

	/// <summary>
	/// Initializes a new instance of the <see cref="MapObjectControllerLoadState"/> class.
	/// </summary>
	public MapObjectControllerLoadState(MapObjectController owner)
		: base(owner)
	{
	}

	/// <summary>
	/// enter
	/// </summary>
	public override void Enter()
	{
		// Starting by name lets Leave stop this exact coroutine when the machine changes state.
		_owner.SelfStartCoroutine("LoadProcess");
	}

	/// <summary>
	/// leave
	/// </summary>
	public override void Leave()
	{
		// If the state is changed from outside, a load still in progress is stopped here.
		_owner.SelfStopCoroutine("LoadProcess");
	}
}

public class MapObjectControllerDestroyState : MapObjectControllerStateBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="MapObjectControllerDestroyState"/> class.
	/// </summary>
	public MapObjectControllerDestroyState(MapObjectController owner)
		: base(owner)
	{
	}

	/// <summary>
	/// enter
	/// </summary>
	public override void Enter()
	{
		// DestroyProcess ends by changing to End, which runs this state's Leave.
		_owner.SelfStartCoroutine("DestroyProcess");
	}

	/// <summary>
	/// leave
	/// </summary>
	public override void Leave()
	{
		_owner.SelfStopCoroutine("DestroyProcess");
	}
}

/// <summary>
/// End does nothing on entry; both destroy coroutines finish by changing to it.
/// </summary>
public class MapObjectControllerEndState : MapObjectControllerStateBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="MapObjectControllerEndState"/> class.
	/// </summary>
	public MapObjectControllerEndState(MapObjectController owner)
		: base(owner)
	{
	}

	/// <summary>
	/// enter
	/// </summary>
	public override void Enter()
	{
	}
}
