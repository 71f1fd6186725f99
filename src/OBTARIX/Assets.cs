/*
 * Tracks which asset-bundle path keys each game area needs, loads and unloads them through
 * AssetBundleManager, and keeps a time-limited cache of instantiated objects per key. Callers
 * first register keys with the Add or Prepare methods, which fill a group's set or its reserve
 * set, then start the group's Load coroutine and later its Unload. Loads and unloads for one group
 * wait on a boolean flag, several groups share the single _lock flag, and don't-destroy work waits
 * its turn in a queue of lock IDs. Unloading destroys the cached objects built from a key before
 * that key's bundle is released. Update ages the cache every frame and moves delayed objects into
 * it.
 */
namespace OBTARIX
{
	using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text;
	using Constants;
    using Containers;
    using UnityEngine;

    /// <summary>
    /// Every Load and Unload call runs its work with StartCoroutine on this component. A coroutine
    /// is not interrupted by other coroutines until its next yield, so a flag tested in a while
    /// loop and set on the next line is claimed by only one waiting coroutine at a time.
    /// </summary>
    public class Assets : SingletonGameObjectBase<Assets> {
        /// <summary>
        /// Cap used by CachingGameObject: a key that already holds more than 10 entries refuses
        /// another, so a key with 10 entries still accepts an eleventh and tops out at 11.
        /// </summary>
        private const int _CachGameObjectCount = 10;
        /// <summary>
        /// Seconds a key's cache may age, measured on its first entry's timer, before Update
        /// destroys every cached object of that key.
        /// </summary>
        private const float _CachGameObjectLiftTime = 30f;

        #region fields : load&unload
        
        /// <summary>
        /// Shared busy flag for the general unload coroutines and for the common, sharing-combat,
        /// arena, boss-raid and dynamic-stage-zone loads; each of them waits one frame at a time
        /// while it is set.
        /// </summary>
        private bool _lock = false;
        /// <summary>
        /// Per-group busy flags, each held only by that group's own Load coroutine, so loads of
        /// different groups can overlap while two loads of the same group run one after the other;
        /// the matching unloads use _lock instead.
        /// </summary>
        private bool _lockPetAssets = false;
        private bool _lockPlayerPetAssets = false;
        private bool _lockPlayerAssets = false;
        private bool _lockUIAssets = false;
        private bool _lockDynamicMapObjectAssets = false;
        private bool _lockStaticStageZoneAssets = false;
        private bool _lockCharacterSelectAssets = false;
        private bool _lockVillageAssets = false;
        private bool _lockSquareAssets = false;

        /// <summary>
        /// Counter behind CreateLockID. Its IDs are shared by the don't-destroy queue, the
        /// sharing-combat load and the static-stage-zone load, so their progress entries in the
        /// dictionaries below never share a key.
        /// </summary>
        private int _localLockID = 0;
        
        /// <summary>
        /// FIFO of lock IDs for don't-destroy loads and hero-equipment unloads; only the coroutine
        /// whose ID is at the head proceeds, and it dequeues when done, which also keeps IsLocked
        /// true while any ticket is pending.
        /// </summary>
        private Queue<int> _lockDontDestoryQueue = new Queue<int>();

        /// <summary>
        /// Keys loaded by LoadDontDestroyAssetsAsync; the relation-based UnloadAssets skips them,
        /// and UnloadDiffHeroEquipAssetsAsync removes the ones being replaced.
        /// </summary>
        private HashSet<int> _dontDestroyAssets = new HashSet<int>();
        /// <summary>
        /// Pending don't-destroy keys from AddDontDestroyAsset, moved into _dontDestroyAssets when
        /// the next don't-destroy load reaches the head of the queue.
        /// </summary>
        private HashSet<int> _reserveDontDestroyAssets = new HashSet<int>();
        /// <summary>
        /// Completion callback per lock ID, run by AssetLoadedDelegateProgress once all of that
        /// ID's loads report in, or directly by the loader when it had nothing to request.
        /// </summary>
        private Dictionary<int, System.Action> dicActions = new Dictionary<int, System.Action>();
        /// <summary>
        /// Per lock ID, how many load callbacks have arrived so far.
        /// </summary>
        private Dictionary<int, int> dicCurrLoaded = new Dictionary<int, int>();
        /// <summary>
        /// Per lock ID, how many load callbacks must arrive before the stored action runs; this
        /// counter and the current count are removed together once that happens.
        /// </summary>
        private Dictionary<int, int> dicTotalLoaded = new Dictionary<int, int>();

        /// <summary>
        /// Pet, UI, player-pet, character-select, village, square, arena and boss-raid keys are
        /// added straight into their loaded set, so their Load coroutines request everything
        /// currently in the set, including keys requested by an earlier load.
        /// </summary>
        private HashSet<int> _petAssets = new HashSet<int>();

        private HashSet<int> _uiAssets = new HashSet<int>();

        private HashSet<int> _playerPetAssets = new HashSet<int>();

        /// <summary>
        /// Player keys requested so far; new ones wait in _reservePlayerAssets and join this set
        /// only after LoadPlayerAssetsAsync has requested them.
        /// </summary>
        private HashSet<int> _playerAssets = new HashSet<int>();
        private HashSet<int> _reservePlayerAssets = new HashSet<int>();

        /// <summary>
        /// Filled once by the Prepare methods below and kept by their unloads, which pass clear as
        /// false, so each LoadCommonAssets requests the same keys again.
        /// </summary>
        private HashSet<int> _commonStageAssets = new HashSet<int>();
        private HashSet<int> _commonActorAssets = new HashSet<int>();

        /// <summary>
        /// Requested sharing-combat keys; the reserve set collects pet skill keys and is drained by
        /// the common, arena, boss-raid and sharing-combat loads.
        /// </summary>
        private HashSet<int> _sharingCombatAssets = new HashSet<int>();
        private HashSet<int> _reserveSharingCombatAssets = new HashSet<int>();

        private HashSet<int> _characterSelectAssets = new HashSet<int>();
        private HashSet<int> _villageAssets = new HashSet<int>();
        private HashSet<int> _squareAssets = new HashSet<int>();

        private HashSet<int> _arenaAssets = new HashSet<int>();
        private HashSet<int> _bossRaidAssets = new HashSet<int>();

        /// <summary>
        /// Requested and pending static-stage-zone keys; the pending set is counted for the
        /// progress callback before being moved over.
        /// </summary>
        private HashSet<int> _staticStageZoneAssets = new HashSet<int>();
        private HashSet<int> _reserveStaticStageZoneAssets = new HashSet<int>();

        /// <summary>
        /// Requested and pending dynamic-stage-zone keys; the arena and boss-raid loads also
        /// request the keys already in the first set.
        /// </summary>
        private HashSet<int> _dynamicStageZoneAssets = new HashSet<int>();
        private HashSet<int> _reserveDynamicStageZoneAssets = new HashSet<int>();

        /// <summary>
        /// Loaded dynamic map object keys, with separate pending sets for loads and for unloads, so
        /// one call can queue keys to add while another queues keys to drop.
        /// </summary>
        private HashSet<int> _dynamicMapObjectAssets = new HashSet<int>();
        private HashSet<int> _loadReserveDynamicMapObjectAssets = new HashSet<int>();
        private HashSet<int> _unloadReserveDynamicMapObjectAssets = new HashSet<int>();

        #endregion

        #region fields : gameobject cache

        /// <summary>
        /// Inactive objects kept for reuse, grouped by the integer parsed from each object's name;
        /// Update ages each key by its first entry only.
        /// </summary>
        public MultiDictionary<int, GameObjectInfo> _cacheGameObjects = new MultiDictionary<int, GameObjectInfo>();
        /// <summary>
        /// Objects whose _Time counts down in Update; once it falls below zero they are handed to
        /// CachingGameObject.
        /// </summary>
        public List<GameObjectInfo> _delayDestroyCacheGameObjects = new List<GameObjectInfo>();

        #endregion


        #region EventFunction

        protected override void _Awake() {
			base._Awake();
        }

        #endregion


        #region method: check loading

        /// <summary>
        /// Pre-increment, so the first ID handed out is 1.
        /// </summary>
        private int CreateLockID() {
            return ++_localLockID;
        }

        /// <summary>
        /// True while any load or unload flag is held or any don't-destroy ticket is still queued.
        /// The callback-based loads release their flag or ticket right after issuing requests, so
        /// false here does not prove that every bundle has finished loading.
        /// </summary>
        public bool IsLocked() {
            if (_lock || _lockPetAssets || _lockUIAssets || _lockPlayerPetAssets
                || _lockPlayerAssets || _lockDynamicMapObjectAssets || _lockStaticStageZoneAssets
                || _lockCharacterSelectAssets || _lockVillageAssets || _lockSquareAssets || _lockDontDestoryQueue.Count > 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the shared _lock is reset; the per-group flags and the don't-destroy queue are left
        /// as they are.
        /// </summary>
        public void ClearLock() {
            _lock = false;
        }

        #endregion


        #region method: unload

        /// <summary>
        /// Releases a single key: waits for _lock, destroys the cached objects of that key, unloads
        /// its bundle and removes the key from the given set, then runs completeAction.
        /// </summary>
        public IEnumerator UnloadAsset(HashSet<int> assets, int assetPathKey, System.Action completeAction = null) {
            // Polls once per frame; the flag is taken on the next line with no yield in between,
            // so no other waiting coroutine can take it in the same frame.
            while (_lock) {
                yield return null;
            }
            _lock = true;

			// Cached objects of the key are destroyed and its cache entry removed before the
			// bundle is released, the same order every unload in this class uses.
			DestroyManagedGameObjects(assetPathKey);

            AssetBundleManager.Instance.Unload(assetPathKey, true);
            assets.Remove(assetPathKey);

            _lock = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        /// <summary>
        /// Unloads a list of keys without waiting for or taking _lock;
        /// UnloadDiffHeroEquipAssetsAsync calls it while holding the head of the don't-destroy
        /// queue instead. Each key is removed from the given set as it goes.
        /// </summary>
        public IEnumerator UnloadAssets(HashSet<int> assets, List<int> assetPathKeys, System.Action completeAction = null) {
			// Yields one frame before starting, so the work never runs inside the frame that
			// started the coroutine.
			yield return null;
            foreach (int key in assetPathKeys) {
				DestroyManagedGameObjects(key);

                AssetBundleManager.Instance.Unload(key, true);
                assets.Remove(key);
            }

            if (completeAction != null) {
                completeAction();
            }
        }

        /// <summary>
        /// Unloads every key in the set under _lock. With clear false the keys stay in the set
        /// after their bundles are released, which is how the don't-destroy, common stage, common
        /// actor, village and square unloads keep their key lists.
        /// </summary>
        public IEnumerator UnloadAssets(HashSet<int> assets, System.Action completeAction = null, bool clear = true) {
            while (_lock) {
                yield return null;
            }
            _lock = true;

            foreach (int key in assets) {
				DestroyManagedGameObjects(key);

                AssetBundleManager.Instance.Unload(key, true);
            }

            if (clear) {
                assets.Clear();
            }

            _lock = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        /// <summary>
        /// Destroys one object and unloads its key unless that key is also in relationAssets;
        /// UnloadPetAssets passes _playerAssets here, so a key shared with the player keeps its
        /// bundle. The key is not removed from any set.
        /// </summary>
        public IEnumerator UnloadAssets(int destroyAssetPathKey, GameObject destroyGameObject, HashSet<int> relationAssets, System.Action completeAction = null) {
            while (_lock) {
                yield return null;
            }
            _lock = true;
            
			// Destroys the object wherever it is tracked, in the cache or the delayed list, or
			// directly when it is tracked by neither.
			DestroyManagedGameObjects(destroyGameObject);
            
            // Linear scan over relationAssets; a match keeps the bundle loaded.
            bool matching = false;
            foreach (int key in relationAssets) {
                if (key == destroyAssetPathKey) {
                    matching = true; break;
                }
            }

            if (!matching) AssetBundleManager.Instance.Unload(destroyAssetPathKey, true);

            _lock = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        /// <summary>
        /// Unloads a group while sparing the given relation objects: their cached entries survive,
        /// and a key that still has cached entries afterwards keeps its bundle. The set is cleared
        /// even for keys whose bundle stayed loaded.
        /// </summary>
        public IEnumerator UnloadAssets(HashSet<int> assets, GameObject[] relations, System.Action completeAction = null) {
            while (_lock) {
                yield return null;
            }
            _lock = true;

            foreach (int key in assets) {
                // A key that still has relation objects in the cache, or that the don't-destroy
                // group (the hero's own parts) holds too, keeps its bundle loaded.
                if (!_dontDestroyAssets.Contains(key) && DestroyManagedGameObjects(key, relations)) {
                    AssetBundleManager.Instance.Unload(key, true);
                }
            }
            
            assets.Clear();

            _lock = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method: dont destroy load & unload

        /// <summary>
        /// Zero is ignored, as in every Add method here except the two dynamic map object ones; a
        /// repeated key collapses in the set.
        /// </summary>
        public void AddDontDestroyAsset(int assetPath) {
            if (assetPath == 0) return;
            _reserveDontDestroyAssets.Add(assetPath);
        }

        /// <summary>
        /// Starts the don't-destroy load; completeAction runs later from the load callbacks, not
        /// when the coroutine ends.
        /// </summary>
        public void LoadDontDestroyAssets(System.Action completeAction) {
            StartCoroutine(LoadDontDestroyAssetsAsync(completeAction));
        }

        /// <summary>
        /// Takes a ticket in the queue, waits its turn, then requests the pending don't-destroy
        /// keys and the pending sharing-combat keys with a progress callback each, and leaves the
        /// queue as soon as all requests are issued.
        /// </summary>
        private IEnumerator LoadDontDestroyAssetsAsync(System.Action completeAction) {
            var myLockID = CreateLockID();
            _lockDontDestoryQueue.Enqueue(myLockID);

            yield return null;

            // The queue cannot be empty here, since this coroutine's own ID stays in it until the
            // Dequeue at the end; with tickets 1 and 2 queued, ticket 2 waits until 1 has been
            // dequeued.
            while (_lockDontDestoryQueue.Peek() != myLockID) {
                yield return null;
            }
            
            var lockID = myLockID;
            if (null != completeAction) {
                // Stored only when given, so AssetLoadedDelegateProgress finds no action for this
                // ID when completeAction is null.
                dicActions[lockID] = completeAction;
            }
            // The total is taken before the reserve sets are drained. Example: 3 pending
            // don't-destroy keys and 2 pending sharing keys make 5, so the action runs on the
            // fifth callback.
            dicTotalLoaded[lockID] = _reserveDontDestroyAssets.Count + _reserveSharingCombatAssets.Count;
            dicCurrLoaded[lockID] = 0;

            IEnumerator<int> enumerator = null;

            var tempSets = new HashSet<int>();
            var flag = false;

            {
                // Copying first lets the reserve be cleared at once while the copy is enumerated
                // and then merged into the loaded set.
                tempSets.UnionWith(_reserveDontDestroyAssets);
                _reserveDontDestroyAssets.Clear();
                enumerator = tempSets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    flag = true;
                    AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current, () => AssetLoadedDelegateProgress(lockID));
                }
                // Keys join the loaded set as soon as they are requested, before their bundles
                // finish.
                _dontDestroyAssets.UnionWith(tempSets);
            }
            {
                tempSets.Clear();
                // The sharing reserve is copied here but not cleared, so the same keys are still
                // pending for the next common, arena, boss-raid or sharing-combat load.
                tempSets.UnionWith(_reserveSharingCombatAssets);
                enumerator = tempSets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    flag = true;
                    AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current, () => AssetLoadedDelegateProgress(lockID));
                }
                _sharingCombatAssets.UnionWith(tempSets);
            }

            // flag stays false only when both reserve sets were empty; no callback will arrive, so
            // the action runs now and the counters for this ID are dropped.
            if (!flag) {
                if (dicActions.ContainsKey(lockID)) {
                    if (null != dicActions[lockID]) {
                        dicActions[lockID]();
                    }
                    dicActions.Remove(lockID);
                }
                
                dicCurrLoaded.Remove(lockID);
                dicTotalLoaded.Remove(lockID);
            }

            // Releases the queue head right after issuing the requests, so the next ticket can run
            // while these bundles are still loading.
            _lockDontDestoryQueue.Dequeue();
        }

        /// <summary>
        /// Callback target for loads issued with a lock ID. It counts arrivals and, once the count
        /// reaches the total stored at the start, runs and removes the stored action and both
        /// counters; later calls for that ID find no counter and do nothing.
        /// </summary>
        private void AssetLoadedDelegateProgress(int lockID) {
            if (dicCurrLoaded.ContainsKey(lockID)) {
                dicCurrLoaded[lockID]++;
                // Example: with a total of 2, the first call makes the count 1 and waits, the
                // second makes it 2 and fires. A total of 0 never fires here; the callers handle
                // the empty case themselves.
                if (dicTotalLoaded[lockID] > 0 && dicCurrLoaded[lockID] >= dicTotalLoaded[lockID]) {
                    if (dicActions.ContainsKey(lockID)) {
                        dicActions[lockID]();
                        dicActions.Remove(lockID);
                    }
                    dicCurrLoaded.Remove(lockID);
                    dicTotalLoaded.Remove(lockID);
                }
            }
        }


        /// <summary>
        /// Starts the equipment comparison; newAssets is indexed by EquipmentSlotIndex, so it must
        /// be long enough for every slot read below.
        /// </summary>
        public void UnloadDiffHeroEquipAssets(int[] newAssets, System.Action completeAction = null) {
            StartCoroutine(UnloadDiffHeroEquipAssetsAsync(newAssets, completeAction));
        }

        /// <summary>
        /// Holding the head of the don't-destroy queue, compares the names of the hero's first four
        /// equipment objects, read as path keys, with the new keys for the matching slots and
        /// unloads each old key that is being replaced.
        /// </summary>
        public IEnumerator UnloadDiffHeroEquipAssetsAsync(int[] newAssets, System.Action completeAction = null) {
            var myLockID = CreateLockID();
            _lockDontDestoryQueue.Enqueue(myLockID);
            yield return null;

            while (_lockDontDestoryQueue.Peek() != myLockID) {
                yield return null;
            }

            List<int> unloadPathKeys = null;
            int pathKey = 0;
            // Object 0 pairs with the Weapon slot, 1 with Weapon_L, 2 with Armlet and 3 with
            // Helmet. An old key is queued only when the name parses to a positive number, the new
            // key is positive and they differ; example: an object named 1200 with
            // newAssets[Weapon] of 1300 queues 1200, while a new value of 0 keeps it.
            if (CharacterManager.Instance._Hero._HeroGameObjects[0] != null
                && int.TryParse(CharacterManager.Instance._Hero._HeroGameObjects[0].name, out pathKey)
                && pathKey > 0 && newAssets[(int) EquipmentSlotIndex.Weapon] > 0 && pathKey != newAssets[(int) EquipmentSlotIndex.Weapon]) {
                if (null == unloadPathKeys) unloadPathKeys = new List<int>();
                unloadPathKeys.Add(pathKey);
            }
            if (CharacterManager.Instance._Hero._HeroGameObjects[1] != null
                && int.TryParse(CharacterManager.Instance._Hero._HeroGameObjects[1].name, out pathKey)
                && pathKey > 0 && newAssets[(int)EquipmentSlotIndex.Weapon_L] > 0 && pathKey != newAssets[(int)EquipmentSlotIndex.Weapon_L]) {
                if (null == unloadPathKeys) unloadPathKeys = new List<int>();
                unloadPathKeys.Add(pathKey);
            }
            if (CharacterManager.Instance._Hero._HeroGameObjects[2] != null
                && int.TryParse(CharacterManager.Instance._Hero._HeroGameObjects[2].name, out pathKey)
                && pathKey > 0 && newAssets[(int)EquipmentSlotIndex.Armlet] > 0 && pathKey != newAssets[(int)EquipmentSlotIndex.Armlet]) {
                if (null == unloadPathKeys) unloadPathKeys = new List<int>();
                unloadPathKeys.Add(pathKey);
            }
            if (CharacterManager.Instance._Hero._HeroGameObjects[3] != null
                && int.TryParse(CharacterManager.Instance._Hero._HeroGameObjects[3].name, out pathKey)
                && pathKey > 0 && newAssets[(int)EquipmentSlotIndex.Helmet] > 0 && pathKey != newAssets[(int)EquipmentSlotIndex.Helmet]) {
                if (null == unloadPathKeys) unloadPathKeys = new List<int>();
                unloadPathKeys.Add(pathKey);
            }

            // The queue ticket is released in the unload's completion action, so the next
            // don't-destroy operation waits until these bundles are unloaded and their keys
            // removed from _dontDestroyAssets.
            if (null != unloadPathKeys) {
                yield return StartCoroutine(
                    UnloadAssets(_dontDestroyAssets, unloadPathKeys, () => {
                        _lockDontDestoryQueue.Dequeue();
                        if (null != completeAction) completeAction();
                    })
                );
            }
            else {
                // Nothing to unload: release the ticket and report completion at once.
                _lockDontDestoryQueue.Dequeue();
                if (null != completeAction) completeAction();
            }
        }

        /// <summary>
        /// Unloads every don't-destroy bundle but keeps the keys in _dontDestroyAssets because
        /// clear is false, so the relation-based unload still skips them afterwards.
        /// </summary>
        public void UnloadDontDestroyAssets(System.Action completeAction = null) {
            StartCoroutine(UnloadAssets(_dontDestroyAssets, completeAction, false));
        }

        #endregion


        #region method: pet load & unload

        public void AddPetAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _petAssets.Add(assetPathKey);
        }

        public void LoadPetAssets(System.Action completeAction) {
            StartCoroutine(LoadPetAssetsAsync(completeAction));
        }

        /// <summary>
        /// Unloads the pet through its idle-effect object on the hero. Without that object nothing
        /// is unloaded and completeAction runs at once.
        /// </summary>
        public void UnloadPetAssets(System.Action completeAction) {
            var relation = CharacterManager.Instance._Hero._HeroGameObjects[(int) EquipmentSlotIndex.PetIdleEffect];
            if (relation != null) {
                // Tags under the relation object are cleared through ResourceManager before the
                // object is destroyed.
                ResourceManager.Instance.ClearTag(relation.transform);

                // Only the first key the set enumerates is passed on, and it stays in _petAssets;
                // its bundle is unloaded unless _playerAssets also holds it.
                var enumerator = _petAssets.GetEnumerator();
                enumerator.MoveNext();

                StartCoroutine(UnloadAssets(enumerator.Current, relation, _playerAssets, completeAction));
            }
            else {
                if (null != completeAction) completeAction();
            }
        }

        /// <summary>
        /// Waits for its own flag, then requests each pet key in turn, yielding on each request
        /// before moving to the next.
        /// </summary>
        private IEnumerator LoadPetAssetsAsync(System.Action completeAction) {
            while (_lockPetAssets) {
                yield return null;
            }
            _lockPetAssets = true;

            var enumerator = _petAssets.GetEnumerator();

            while (enumerator.MoveNext()) {
                yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
            }

            _lockPetAssets = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method: UI load & unload

        public void AddUIAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _uiAssets.Add(assetPathKey);
        }

        public void LoadUIAssets(System.Action completeAction) {
            StartCoroutine(LoadUIAssetsAsync(completeAction));
        }

		/// <summary>
		/// Clears _uiAssets after unloading, so the UI keys must be added again before the next
		/// LoadUIAssets.
		/// </summary>
		public void UnloadUIAssets(System.Action completeAction = null) {
            StartCoroutine(UnloadAssets(_uiAssets, completeAction));
        }

        /// <summary>
        /// Issues every UI request in one pass with no yield, then makes a second pass over the
        /// same set before reporting completion.
        /// </summary>
        private IEnumerator LoadUIAssetsAsync(System.Action completeAction) {
            while (_lockUIAssets) {
                yield return null;
            }
            _lockUIAssets = true;

            var enumerator = _uiAssets.GetEnumerator();

            while (enumerator.MoveNext()) {
                AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
            }

            enumerator = _uiAssets.GetEnumerator();

            // For each key not yet reported complete the coroutine yields one frame and then moves
            // on to the next key.
            while (enumerator.MoveNext()) {
                if (!AssetBundleManager.Instance.IsLoadedCompleteAssetBundle(enumerator.Current)) {
                    yield return 0;
                }
            }

            _lockUIAssets = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method: player pet load & unload

        public void AddPlayerPetAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _playerPetAssets.Add(assetPathKey);
        }

        public void LoadPlayerPetAssets(System.Action completeAction) {
            StartCoroutine(LoadPlayerPetAssetsAsync(completeAction));
        }

		/// <summary>
		/// Clears the player-pet set after unloading.
		/// </summary>
		public void UnloadPlayerPetAssets(System.Action completeAction = null) {
            StartCoroutine(UnloadAssets(_playerPetAssets, completeAction));
        }

        /// <summary>
        /// Same sequential pattern as the pet load, under its own flag.
        /// </summary>
        private IEnumerator LoadPlayerPetAssetsAsync(System.Action completeAction) {
            while (_lockPlayerPetAssets) {
                yield return null;
            }
            _lockPlayerPetAssets = true;

            var enumerator = _playerPetAssets.GetEnumerator();

            while (enumerator.MoveNext()) {
                yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
            }

            _lockPlayerPetAssets = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method : player load & unload

        /// <summary>
        /// Goes to the reserve set; LoadPlayerAssets moves it into _playerAssets.
        /// </summary>
        public void AddPlayerAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _reservePlayerAssets.Add(assetPathKey);
        }

        public void LoadPlayerAssets(System.Action completeAction) {
            StartCoroutine(LoadPlayerAssetsAsync(completeAction));
        }


		/// <summary>
		/// With a hero present, its equipment objects are passed as relations, so their cached
		/// entries survive, keys still backing them keep their bundles and don't-destroy keys are
		/// skipped; without a hero every player key's objects are destroyed and its bundle
		/// unloaded.
		/// </summary>
		public void UnloadPlayerAssets(System.Action completeAction = null) {
            if (CharacterManager.Instance._Hero != null) {
                StartCoroutine(UnloadAssets(_playerAssets, CharacterManager.Instance._Hero._HeroGameObjects, completeAction));
            }
            else {
                StartCoroutine(UnloadAssets(_playerAssets, completeAction));
            }
        }

        /// <summary>
        /// Drains the reserve into a copy, requests each key in turn and only then merges the copy
        /// into _playerAssets, so the loaded set never lists a key whose request has not been made.
        /// </summary>
        private IEnumerator LoadPlayerAssetsAsync(System.Action completeAction) {
            while (_lockPlayerAssets) {
                yield return null;
            }
            _lockPlayerAssets = true;

            var tempSets = new HashSet<int>();
            tempSets.UnionWith(_reservePlayerAssets);
            _reservePlayerAssets.Clear();

            var enumerator = tempSets.GetEnumerator();
            while (enumerator.MoveNext()) {
                yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
            }

            _playerAssets.UnionWith(tempSets);

            _lockPlayerAssets = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method: common stage load & unload

        /// <summary>
        /// Adds go straight into the loaded set; PrepareCommonStageAssets fills it once.
        /// </summary>
        public void AddCommonStageAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _commonStageAssets.Add(assetPathKey);
        }

        /// <summary>
        /// Keeps the keys because clear is false, so the next LoadCommonAssets requests the same
        /// bundles again, and PrepareCommonStageAssets returns early while the set is non-empty.
        /// </summary>
        public void UnloadCommonStageAssets(System.Action completeAction = null) {
            StartCoroutine(UnloadAssets(_commonStageAssets, completeAction, false));
        }

        #endregion


        #region method: common actor load & unload

        /// <summary>
        /// Adds go straight into the loaded set; PrepareCommonActorAssets fills it once.
        /// </summary>
        public void AddCommonActorAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _commonActorAssets.Add(assetPathKey);
        }

        /// <summary>
        /// Keeps the keys as well, so PrepareCommonActorAssets stays a no-op and the next common,
        /// arena or boss-raid load requests them again.
        /// </summary>
        public void UnloadCommonActorAssets(System.Action completeAction = null) {
            StartCoroutine(UnloadAssets(_commonActorAssets, completeAction, false));
        }

        #endregion


        #region method: operator: common stage&actor & sharing load

        /// <summary>
        /// Starts the combined load; completeAction runs after every request has been yielded.
        /// </summary>
        public void LoadCommonAssets(System.Action completeAction) {
            StartCoroutine(LoadCommonAssetsAsync(completeAction));
        }

        /// <summary>
        /// Under _lock, requests the common actor keys, then the common stage keys, then the
        /// pending sharing-combat keys, which join the loaded sharing set once all are requested.
        /// </summary>
        private IEnumerator LoadCommonAssetsAsync(System.Action completeAction) {
            while (_lock) {
                yield return null;
            }
            _lock = true;

            {
                var enumerator = _commonActorAssets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }
            }
            {
                var enumerator = _commonStageAssets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }
            }
           {
                // 전투 5성 펫 추가 에셋 전투전 load.
                var tempSets = new HashSet<int>();
                // Copied and cleared before the loop's first yield, so sharing keys added while
                // this runs stay pending for a later load.
                tempSets.UnionWith(_reserveSharingCombatAssets);
                _reserveSharingCombatAssets.Clear();

                var enumerator = tempSets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }

                _sharingCombatAssets.UnionWith(tempSets);
            }

            _lock = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method: Sharing Combat Assets load & unload

        /// <summary>
        /// Pending until one of the loads that drains the sharing reserve runs.
        /// </summary>
        public void AddSharingCombatAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _reserveSharingCombatAssets.Add(assetPathKey);
        }

        public void LoadSharingCombatAssets(System.Action completeAction) {
            StartCoroutine(LoadSharingCombatAssetsAsync(completeAction));
        }

        /// <summary>
        /// Drops pending keys first so a later load does not bring them back, then unloads and
        /// clears the loaded sharing set.
        /// </summary>
        public void UnloadSharingCombatAssets(System.Action completeAction = null) {
            _reserveSharingCombatAssets.Clear();
            StartCoroutine(UnloadAssets(_sharingCombatAssets, completeAction));
        }

        /// <summary>
        /// Requests the pending sharing-combat keys under _lock with a progress callback each;
        /// _lock is released right after the requests, and completeAction runs from
        /// AssetLoadedDelegateProgress when the last callback arrives.
        /// </summary>
        private IEnumerator LoadSharingCombatAssetsAsync(System.Action completeAction) {
            // The ID is taken before waiting, so IDs follow call order even if the coroutines get
            // _lock in another order.
            var myLockID = CreateLockID();
            
            while (_lock) {
                yield return null;
            }
            _lock = true;
            
            var lockID = myLockID;
            
            if (null != completeAction) {
                dicActions[lockID] = completeAction;
            }
            // Counted before the reserve is cleared; example: 4 pending keys mean the action runs
            // on the fourth callback.
            dicTotalLoaded[lockID] = _reserveSharingCombatAssets.Count;
            dicCurrLoaded[lockID] = 0;
            
            var flag = false;

            var tempSets = new HashSet<int>();
            tempSets.UnionWith(_reserveSharingCombatAssets);
            _reserveSharingCombatAssets.Clear();

            var enumerator = tempSets.GetEnumerator();
            while (enumerator.MoveNext()) {
                flag = true;
                AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current, () => AssetLoadedDelegateProgress(lockID));
            }

            _sharingCombatAssets.UnionWith(tempSets);

            // Empty reserve: no callback will come, so the action runs here and the counters are
            // dropped.
            if (!flag) {
                if (dicActions.ContainsKey(lockID)) {
                    dicActions[lockID]();
                    dicActions.Remove(lockID);
                }
                
                dicCurrLoaded.Remove(lockID);
                dicTotalLoaded.Remove(lockID);
            }

            _lock = false;
        }

        #endregion


        #region method: character_select load & unload

        public void AddCharacterSelectAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _characterSelectAssets.Add(assetPathKey);
        }

        public void RemoveCharacterSelectAsset(int assetPathKey) {
            if (_characterSelectAssets.Contains(assetPathKey)) {
                _characterSelectAssets.Remove(assetPathKey);
            }
        }

        public void LoadCharacterSelectAssets(System.Action completeAction) {
            StartCoroutine(LoadCharacterSelectAssetsAsync(completeAction));
        }

		/// <summary>
		/// Clears the character-select set after unloading.
		/// </summary>
		public void UnloadCharacterSelectAssets(System.Action completeAction = null) {
            StartCoroutine(UnloadAssets(_characterSelectAssets, completeAction));
        }

        private IEnumerator LoadCharacterSelectAssetsAsync(System.Action completeAction) {
            while (_lockCharacterSelectAssets) {
                yield return null;
            }
            _lockCharacterSelectAssets = true;

            var enumerator = _characterSelectAssets.GetEnumerator();

            while (enumerator.MoveNext()) {
                yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
            }

            _lockCharacterSelectAssets = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method: village load & unload

        public void AddVillageAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _villageAssets.Add(assetPathKey);
        }

        public void LoadVillageAssets(System.Action completeAction) {
            StartCoroutine(LoadVillageAssetsAsync(completeAction));
        }

        /// <summary>
        /// The key 566904 is dropped from the village set first, so this unload leaves that bundle
        /// loaded; PrepareCommonStageAssets also lists it and PrepareVillageAssets adds it back
        /// when its tutorial check passes. The other keys are unloaded but kept in the set.
        /// </summary>
        public void UnloadVillageAssets(System.Action completeAction = null) {
            _villageAssets.Remove(566904);
            StartCoroutine(UnloadAssets(_villageAssets, completeAction, false));
        }

        /// <summary>
        /// Same sequential pattern as the pet load, under the village flag.
        /// </summary>
        private IEnumerator LoadVillageAssetsAsync(System.Action completeAction) {
            while (_lockVillageAssets) {
                yield return null;
            }
            _lockVillageAssets = true;

            var enumerator = _villageAssets.GetEnumerator();

            while (enumerator.MoveNext()) {
                yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
            }

            _lockVillageAssets = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion

		
        #region method: square load & unload

        public void AddSquareAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _squareAssets.Add(assetPathKey);
        }

        public void LoadSquareAssets(System.Action completeAction) {
            StartCoroutine(LoadSquareAssetsAsync(completeAction));
        }

        /// <summary>
        /// Keeps the keys because clear is false, which also keeps PrepareSquareAssets a no-op on
        /// later calls.
        /// </summary>
        public void UnloadSquareAssets(System.Action completeAction = null) {
            StartCoroutine(UnloadAssets(_squareAssets, completeAction, false));
        }

        private IEnumerator LoadSquareAssetsAsync(System.Action completeAction) {
            while (_lockSquareAssets) {
                yield return null;
            }
            _lockSquareAssets = true;

            var enumerator = _squareAssets.GetEnumerator();

            while (enumerator.MoveNext()) {
                yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
            }

            _lockSquareAssets = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method: Arena load & unload

        public void AddArenaAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _arenaAssets.Add(assetPathKey);
        }

        public void LoadArenaAssets(System.Action completeAction) {
            StartCoroutine(LoadArenaAssetsAsync(completeAction));
        }

        /// <summary>
        /// Clears the arena set, so PrepareArenaAssets must run again before the next arena load.
        /// </summary>
        public void UnloadArenaAssets(System.Action completeAction = null) {
            StartCoroutine(UnloadAssets(_arenaAssets, completeAction));
        }

        /// <summary>
        /// Under _lock, requests arena keys, common actor keys, the already requested
        /// dynamic-stage-zone keys and the pending sharing-combat keys, in that order, each request
        /// yielded before the next.
        /// </summary>
        private IEnumerator LoadArenaAssetsAsync(System.Action completeAction) {
            while (_lock) {
                yield return null;
            }
            _lock = true;

            {
                var enumerator = _arenaAssets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }
            }
            {
                var enumerator = _commonActorAssets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }
            }
            {
                // Only the loaded dynamic set is requested; keys still waiting in
                // _reserveDynamicStageZoneAssets are left for LoadDynamicStageZoneAssets.
                var enumerator = _dynamicStageZoneAssets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }
            }
            {
                // 전투 5성 펫 추가 에셋 전투전 load.
                var tempSets = new HashSet<int>();
                tempSets.UnionWith(_reserveSharingCombatAssets);
                _reserveSharingCombatAssets.Clear();

                var enumerator = tempSets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }

                _sharingCombatAssets.UnionWith(tempSets);
            }

            _lock = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method: Boss Raid load & unload

        public void AddBossRaidAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _bossRaidAssets.Add(assetPathKey);
        }

        public void LoadBossRaidAssets(System.Action completeAction) {
            StartCoroutine(LoadBossRaidAssetsAsync(completeAction));
        }

        /// <summary>
        /// Clears the boss-raid set, so PrepareBossRaidAssets must run again for the next raid.
        /// </summary>
        public void UnloadBossRaidAssets(System.Action completeAction = null) {
            StartCoroutine(UnloadAssets(_bossRaidAssets, completeAction));
        }

        /// <summary>
        /// Same four-part sequence as the arena load, with the boss-raid keys first.
        /// </summary>
        private IEnumerator LoadBossRaidAssetsAsync(System.Action completeAction) {
            while (_lock) {
                yield return null;
            }
            _lock = true;

            {
                var enumerator = _bossRaidAssets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }
            }
            {
                var enumerator = _commonActorAssets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }
            }
            {
                var enumerator = _dynamicStageZoneAssets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }
            }
            {
                // 전투 5성 펫 추가 에셋 전투전 load.
                var tempSets = new HashSet<int>();
                tempSets.UnionWith(_reserveSharingCombatAssets);
                _reserveSharingCombatAssets.Clear();

                var enumerator = tempSets.GetEnumerator();
                while (enumerator.MoveNext()) {
                    yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }

                _sharingCombatAssets.UnionWith(tempSets);
            }

            _lock = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method: static stage zone load & unload

        /// <summary>
        /// Pending until LoadStaticStageZoneAssets; PrepareStaticMonsterAssets and
        /// PrepareTutorialAssets feed it.
        /// </summary>
        public void AddStaticStageZoneAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _reserveStaticStageZoneAssets.Add(assetPathKey);
        }

        public void LoadStaticStageZoneAssets(System.Action completeAction) {
            StartCoroutine(LoadStaticStageZoneAssetsAsync(completeAction));
        }

        /// <summary>
        /// Clears the loaded static set after unloading.
        /// </summary>
        public void UnloadStaticStageZoneAssets(System.Action completeAction = null) {
            StartCoroutine(UnloadAssets(_staticStageZoneAssets, completeAction));
        }

        /// <summary>
        /// Under its own flag, moves the pending keys into the loaded set. With a completeAction
        /// each request gets a progress callback; without one the requests carry no callback and no
        /// progress is tracked.
        /// </summary>
        private IEnumerator LoadStaticStageZoneAssetsAsync(System.Action completeAction) {
            var myLockID = CreateLockID();
            
            while (_lockStaticStageZoneAssets) {
                yield return null;
            }

            var lockID = myLockID;
            _lockStaticStageZoneAssets = true;

            var flag = false;
            
            if (null != completeAction) {
                dicActions[lockID] = completeAction;
            }
            // Example: 6 pending keys and an action give a total of 6, so the action runs on the
            // sixth callback.
            dicTotalLoaded[lockID] = _reserveStaticStageZoneAssets.Count;
            dicCurrLoaded[lockID] = 0;

            var tempSets = new HashSet<int>();
            tempSets.UnionWith(_reserveStaticStageZoneAssets);
            _reserveStaticStageZoneAssets.Clear();

            var enumerator = tempSets.GetEnumerator();
            while (enumerator.MoveNext()) {
                if (null != completeAction) {
                    flag = true;
                    AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current, () => AssetLoadedDelegateProgress(lockID));
                }
                else {
                    AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
                }
            }

            _staticStageZoneAssets.UnionWith(tempSets);

            // Reached with flag false either when no action was given or when the reserve was
            // empty; only the second case has a stored action to run.
            if (!flag) {
                if (dicActions.ContainsKey(lockID)) {
                    dicActions[lockID]();
                    dicActions.Remove(lockID);
                }
                
                dicCurrLoaded.Remove(lockID);
                dicTotalLoaded.Remove(lockID);
            }

            // Released as soon as the requests are issued, not when they finish.
            _lockStaticStageZoneAssets = false;
        }

        #endregion


        #region method: dynamic stage zone load & unload

        /// <summary>
        /// Pending until LoadDynamicStageZoneAssets; PrepareDynamicMonsterAssets feeds it.
        /// </summary>
        public void AddDynamicStageZoneAsset(int assetPathKey) {
            if (assetPathKey == 0) return;
            _reserveDynamicStageZoneAssets.Add(assetPathKey);
        }

        public void LoadDynamicStageZoneAssets(System.Action completeAction) {
            StartCoroutine(LoadDynamicStageZoneAssetsAsync(completeAction));
        }

        /// <summary>
        /// Moves the loaded keys into a private copy and clears the field at once, so keys loaded
        /// after this call are not touched by it. When the set is empty no coroutine starts and
        /// completeAction is not invoked.
        /// </summary>
        public void UnloadDynamicStageZoneAssets(System.Action completeAction = null) {
            if (_dynamicStageZoneAssets.Count > 0) {
                var assets = new HashSet<int>();
                assets.UnionWith(_dynamicStageZoneAssets);
                _dynamicStageZoneAssets.Clear();

                StartCoroutine(UnloadAssets(assets, completeAction));
            }
        }

        /// <summary>
        /// Under _lock, requests each pending key in turn and merges them into the loaded set once
        /// all have been yielded.
        /// </summary>
        private IEnumerator LoadDynamicStageZoneAssetsAsync(System.Action completeAction) {
            while (_lock) {
                yield return null;
            }
            _lock = true;

            var tempSets = new HashSet<int>();
            tempSets.UnionWith(_reserveDynamicStageZoneAssets);
            _reserveDynamicStageZoneAssets.Clear();

            var enumerator = tempSets.GetEnumerator();
            while (enumerator.MoveNext()) {
                yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
            }

            _dynamicStageZoneAssets.UnionWith(tempSets);

            _lock = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region method: dynamic map object load & unload

        /// <summary>
        /// Queues a key for the next LoadDynamicMapObjectAssets.
        /// </summary>
        public void AddDynamicMapObjectAsset(int assetPathKey) {
            _loadReserveDynamicMapObjectAssets.Add(assetPathKey);
        }

        /// <summary>
        /// Queues a key for the next UnloadDynamicMapObjectAssets.
        /// </summary>
        public void AddUnloadDynamicMapObjectAsset(int assetPathKey) {
            _unloadReserveDynamicMapObjectAssets.Add(assetPathKey);
        }

        public void LoadDynamicMapObjectAssets(System.Action completeAction) {
            StartCoroutine(LoadDynamicMapObjectAssetsAsync(completeAction));
        }

        /// <summary>
        /// Unloads only the keys queued for unloading. The queue is copied and cleared right away,
        /// and the keys leave _dynamicMapObjectAssets during this call, while the unload coroutine
        /// itself may still be waiting for _lock.
        /// </summary>
        public void UnloadDynamicMapObjectAssets(System.Action completeAction = null) {
            var assets = new HashSet<int>();
            assets.UnionWith(_unloadReserveDynamicMapObjectAssets);

            _unloadReserveDynamicMapObjectAssets.Clear();

            StartCoroutine(UnloadAssets(assets, completeAction));

            var enumerator = assets.GetEnumerator();
            while (enumerator.MoveNext()) {
                _dynamicMapObjectAssets.Remove(enumerator.Current);
            }
        }

        /// <summary>
        /// Unloads every loaded map object key through a copy; with none loaded nothing starts and
        /// completeAction is not invoked.
        /// </summary>
        public void UnloadAllDynamicMapObjectAssets(System.Action completeAction = null) {
            if (_dynamicMapObjectAssets.Count > 0) {
                var assets = new HashSet<int>();
                assets.UnionWith(_dynamicMapObjectAssets);
                _dynamicMapObjectAssets.Clear();

                StartCoroutine(UnloadAssets(assets, completeAction));
            }
        }

        /// <summary>
        /// Under its own flag, drains the load queue, requests each key in turn and then merges
        /// them into the loaded set.
        /// </summary>
        private IEnumerator LoadDynamicMapObjectAssetsAsync(System.Action completeAction) {
            while (_lockDynamicMapObjectAssets) {
                yield return null;
            }
            _lockDynamicMapObjectAssets = true;

            var tempSets = new HashSet<int>();
            tempSets.UnionWith(_loadReserveDynamicMapObjectAssets);
            _loadReserveDynamicMapObjectAssets.Clear();

            var enumerator = tempSets.GetEnumerator();
            while (enumerator.MoveNext()) {
                yield return AssetBundleManager.Instance.LoadAssetBundle(enumerator.Current);
            }

            _dynamicMapObjectAssets.UnionWith(tempSets);

            _lockDynamicMapObjectAssets = false;

            if (completeAction != null) {
                completeAction();
            }
        }

        #endregion


        #region GameObject : cache & caching

        /// <summary>
        /// Runs every frame: counts down delayed objects, then ages the object cache and destroys a
        /// key's objects once its first entry is older than the lifetime.
        /// </summary>
        public void Update() {
            // Delay Destroy GameObject Update Cached Time
            for (var index = 0; index < _delayDestroyCacheGameObjects.Count; ) {
                // The index only advances when the entry stays, because RemoveAt shifts the next
                // entry into the current slot.
                var go = _delayDestroyCacheGameObjects[index];
                go._Time -= Time.deltaTime;
                if (go._Time < 0) {
                    // A time of 0 makes CachingGameObject cache the object now; if it refuses, the
                    // entry is still removed from this list.
                    CachingGameObject(go._GameObject, 0f);
                    _delayDestroyCacheGameObjects.RemoveAt(index);
                }
                else {
                    _delayDestroyCacheGameObjects[index] = go;
                    ++index;
                }
            }

            // Update Cached Time
            var keys = _cacheGameObjects.GetKeyEnumerator();
            while (keys.MoveNext()) {
                var values = _cacheGameObjects[keys.Current];
                var first = (GameObjectInfo)values[0];
                // A destroyed first object drops the whole key, including its other entries.
                if (first._GameObject == null) {
                    _cacheGameObjects.Delete(keys.Current);
                    // Each Delete ends the scan for this frame, so at most one key is removed per
                    // frame and the keys after it are not aged this frame.
                    break;
                }

                // A key whose first object carries the no-delete tag never ages, so Update never
                // expires it.
                if (first._GameObject.CompareTag("AssetBundleCacheNoDelete")) {
                    continue;
                }

                // Only the first entry's timer advances, and CachingGameObject resets it to 0 each
                // time another object joins the key. Example: caching at 0 s and again at 20 s
                // makes the key expire about 30 s after the second caching.
                first._Time += Time.deltaTime;
                if (first._Time > _CachGameObjectLiftTime) {
                    var list = values.GetEnumerator();
                    while (list.MoveNext()) {
                        var item = (GameObjectInfo)list.Current;
                        GameObject.Destroy(item._GameObject);
                    }

                    _cacheGameObjects.Delete(keys.Current);
                    break;
                }
                else {
                    values[0] = first;
                }
            }
        }

        /// <summary>
        /// Only objects with either cache tag are accepted by CachingGameObject.
        /// </summary>
        private bool CategorizeCacheGameObject(GameObject go) {
            return go.CompareTag("AssetBundleCacheAutoDelete") || go.CompareTag("AssetBundleCacheNoDelete");
        }

        /// <summary>
        /// Returns true only when the object went into the cache now. With a positive time it goes
        /// to the delayed list and the result is false; null or untagged objects, names that do not
        /// parse as an integer and full keys are refused and left as they are.
        /// </summary>
        public bool CachingGameObject(GameObject go, float time) {
            if (go != null && CategorizeCacheGameObject(go)) {
                if (time > 0f) {
                    _delayDestroyCacheGameObjects.Add(new GameObjectInfo(go, time));
                }
                else {
                    int assetPathKey = 0;
                    // The object's name is its path key, so an instance must keep a name that
                    // parses as an integer to be cached.
                    if (int.TryParse(go.name, out assetPathKey)) {
                        if (_cacheGameObjects.Contains(assetPathKey) && _cacheGameObjects[assetPathKey].Count > _CachGameObjectCount) {
                            return false;
                        }

                        // Detached from its parent and deactivated while it waits in the cache.
                        go.transform.parent = null;
                        go.SetActive(false);

                        _cacheGameObjects.Add(assetPathKey, new GameObjectInfo(go, 0));

                        // Resets the key's shared age, so adding any object keeps all of that
                        // key's objects for another full lifetime.
                        var values = _cacheGameObjects[assetPathKey];
                        var first = (GameObjectInfo)values[0];
                        first._Time = 0;
                        values[0] = first;

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Destroys the cached objects of one key. Without relations every entry is destroyed and
        /// the key removed; with relations, entries holding one of those objects are kept and only
        /// the others are destroyed and deleted. Returns true when the key has no cache entries
        /// left, including when it had none to begin with.
        /// </summary>
        public bool DestroyManagedGameObjects(int pathKey, GameObject[] relations = null) {
            if (_cacheGameObjects.Contains(pathKey)) {
                var lists = _cacheGameObjects[pathKey];
                ArrayList rist = null;
                
                var enumerator = lists.GetEnumerator();
                while (enumerator.MoveNext()) {
                    var item = (GameObjectInfo)enumerator.Current;
                    var flag = true;
                    // Linear scan of the relation objects by reference.
                    if ( relations != null) {
                        var maxLoop = relations.GetLength(0);
                        for (int i = 0; i < maxLoop; i++) {
                            if (relations[i] == item._GameObject) {
                                flag = false;
                                break;
                            }
                        }
                    }
                    if (flag) {
                        UnityEngine.Object.DestroyObject(item._GameObject);

                        // Entries are collected and deleted after the loop, so the list being
                        // enumerated is not changed during the scan.
                        if (relations != null) {
                            if (rist == null) rist = new ArrayList();
                            rist.Add(enumerator.Current);
                        }
                    }
                }

                if (relations == null) {
                    _cacheGameObjects.Delete(pathKey);
                }else if (rist != null && rist.Count > 0) {
                    var islet = rist.GetEnumerator();
                    while (islet.MoveNext()) {
                        _cacheGameObjects.Delete(pathKey, (GameObjectInfo)islet.Current);
                    }
                }
            }

            // Still present means relation objects kept at least one entry, so the caller keeps
            // the bundle loaded.
            if (_cacheGameObjects.Contains(pathKey)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Destroys one object and drops any bookkeeping for it: first a matching cache entry, then
        /// a matching delayed entry; when neither matches it is destroyed directly, so the object
        /// is destroyed on all three paths.
        /// </summary>
        public void DestroyManagedGameObjects(GameObject destroyGameObject) {
            var keys = _cacheGameObjects.GetKeyEnumerator();

            while (keys.MoveNext()) {
                var list = _cacheGameObjects[keys.Current];
                
                if (list != null) {
                    var values = list.GetEnumerator();
                    while (values.MoveNext()) {
                        var item = (GameObjectInfo)values.Current;
                        if (item._GameObject == destroyGameObject) {
                            UnityEngine.Object.DestroyObject(item._GameObject);
                            _cacheGameObjects.Delete(keys.Current, item);
                            // Returning right after Delete ends both loops, so the changed list is
                            // not enumerated further.
                            return;
                        }
                    }
                }
            }

            var enumerator = _delayDestroyCacheGameObjects.GetEnumerator();
            while (enumerator.MoveNext()) {
                var switcher = enumerator.Current;
                if (switcher._GameObject == destroyGameObject) {
                    UnityEngine.Object.DestroyObject(switcher._GameObject);
                    _delayDestroyCacheGameObjects.Remove(switcher);
                    return;
                }
            }

            UnityEngine.Object.DestroyObject(destroyGameObject);
        }

        /// <summary>
        /// Destroys every cached and delayed object except those tagged AssetBundleCacheNoDelete,
        /// which are kept under their keys with their existing timers; entries whose object is
        /// already gone are dropped.
        /// </summary>
        public void DestroyAllManagedGameObjects() {
           var noDeleteList = new List<GameObjectInfo>();

            var enumerator = _delayDestroyCacheGameObjects.GetEnumerator();
            while (enumerator.MoveNext()) {
                if (enumerator.Current._GameObject != null) {
                    if (!enumerator.Current._GameObject.CompareTag("AssetBundleCacheNoDelete")) {
                        UnityEngine.Object.DestroyObject(enumerator.Current._GameObject);
                    }
                    else {
                        noDeleteList.Add(enumerator.Current);
                    }
                }
            }

            // The delayed list is rebuilt from the kept entries after the loop, since the loop
            // only reads the list.
            _delayDestroyCacheGameObjects.Clear();
            _delayDestroyCacheGameObjects.AddRange(noDeleteList);

            // The cache is rebuilt the same way, under the same keys as before.
            var nodeleteMultiDictionary = new MultiDictionary<int, GameObjectInfo>();

            var keys = _cacheGameObjects.GetKeyEnumerator();
            while (keys.MoveNext()) {
                var lists = _cacheGameObjects[keys.Current];
                if (lists != null) {
                    var list = lists.GetEnumerator();
                    while (list.MoveNext()) {
                        var item = (GameObjectInfo)list.Current;
                        if (item._GameObject != null) {
                            if (!item._GameObject.CompareTag("AssetBundleCacheNoDelete")) {
                                UnityEngine.Object.DestroyObject(item._GameObject);
                            }
                            else {
                                nodeleteMultiDictionary.Add(keys.Current, item);
                            }
                        }
                    }
                }
            }

            _cacheGameObjects.Clear();
            _cacheGameObjects.AddAll(nodeleteMultiDictionary);
        }
        #endregion


        /// <summary>
        /// Finds a static GetEffectPaths method by type name and passes each returned key to func.
        /// It tries the type named scriptName plus Effect; failing that, it looks up the scriptName
        /// type itself and tries its base class name plus Effect. Example: for Foo_Elite it tries
        /// Foo_EliteEffect, then, if Foo_Elite exists with base class Foo, FooEffect.
        /// </summary>
        public void PrepareEffectAssets(string scriptName, System.Action<int> func) {
            var typeName = new StringBuilder();
            typeName.Append(scriptName);
            typeName.Append("Effect");
            var type = TypesConstants.GetType(typeName.ToString());
            if (null == type) {
                type = TypesConstants.GetType(scriptName);
                if (null != type) {
                    typeName.Length = 0;
                    typeName.Append(type.BaseType.Name);
                    typeName.Append("Effect");
                    type = TypesConstants.GetType(typeName.ToString());
                }
            }
            // No matching type: nothing is passed to func.
            if (null == type) {
                return;
            }

            var method = type.GetMethod("GetEffectPaths");
            
            if (null != method) {
                object result;
                var parameters = method.GetParameters();
                // A method with parameters receives one bool that is true when scriptName contains
                // _Elite; example: Foo_Elite passes true and Foo passes false. Invoking with a
                // null target requires the method to be static.
                if (0 < parameters.Length) {
                    result = method.Invoke(null, new object[] { scriptName.Contains("_Elite") });
                }
                else {
                    result = method.Invoke(null, null);
                }

                // Any other return type, including null, adds nothing.
                if (result is int[]) {
                    var effectPaths = result as int[];
                    var enumerator = effectPaths.GetEnumerator();
                    while (enumerator.MoveNext()) {
                        func((int)enumerator.Current);
                    }
                }
            }
        }
        
        /// <summary>
        /// Like PrepareEffectAssets for sounds, but the type name is scriptName cut at _Elite plus
        /// Sound, with no base-class fallback and no argument passed to GetSoundPaths.
        /// </summary>
        public void PrepareSoundEffectAssets(string scriptName, System.Action<int> func) {
            // Example: Foo_Elite is cut to Foo and looks up FooSound; a name that starts with
            // _Elite gives index 0 and is not cut.
            var spellIndex = scriptName.IndexOf("_Elite");
            if (0 < spellIndex) {
                scriptName = scriptName.Substring(0, spellIndex);
            }
            var typeName = new StringBuilder();
            typeName.Append(scriptName);
            typeName.Append("Sound");
            var type = TypesConstants.GetType(typeName.ToString());
            if (null == type) {
                return;
            }

            var method = type.GetMethod("GetSoundPaths");
            
            if (null != method) {
                var result = method.Invoke(null, null);

                if (result is int[]) {
                    var effectPaths = result as int[];
                    var enumerator = effectPaths.GetEnumerator();
                    while (enumerator.MoveNext()) {
                        func((int)enumerator.Current);
                    }
                }
            }
        }
        
        /// <summary>
        /// Reports every key a monster needs through func: its prefab, its effects and sounds, and
        /// the same again for monsters reached through the buffs of its skill3 and skill0 entries.
        /// A code without prefab_key adds nothing and is not followed further.
        /// </summary>
        public void PrepareMonsterAssets(int code, System.Action<int> func) {
            // prefab
            if (SingletonGameObjectBase<DataTable>.Instance.HasData(code, "prefab_key")) {
                var prefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "prefab_key");

                func(prefabKey);

                // effect
                var scriptName = SingletonGameObjectBase<DataTable>.Instance.GetData(code, "script_name").ToString();
                PrepareEffectAssets(scriptName, func);
                // sound effect
                PrepareSoundEffectAssets(scriptName, func);

                // The skill3 entry is followed before skill0; func decides where the collected
                // keys go, and a set target collapses repeats.
                PrepareSummonMonsterAssets(code, "monster_skill3_code", func);
                PrepareSummonMonsterAssets(code, "monster_skill0_code", func);
            }
        }

        /// <summary>
        /// Reads the skill code stored under skillName and walks its buff1_code, buff2_code and so
        /// on until the first missing column; each non-zero buff code is prepared as a monster code
        /// in turn. A skill code of 0 stops here.
        /// </summary>
        private void PrepareSummonMonsterAssets(int code, string skillName, System.Action<int> func) {
            if (SingletonGameObjectBase<DataTable>.Instance.HasData(code, skillName)) {
                var skillCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, skillName);
                if (skillCode != 0) {
                    var buffIndex = 1;
                    var buffKey = new StringBuilder();
                    buffKey.Append("buff");
                    buffKey.Append(buffIndex);
                    buffKey.Append("_code");
                    while (SingletonGameObjectBase<DataTable>.Instance.HasData(skillCode, buffKey.ToString())) {
                        var buffCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, buffKey.ToString());
                        if (buffCode != 0) {
                            PrepareMonsterAssets(buffCode, func);
                        }

                        ++buffIndex;
                        // Length 4 trims the builder back to buff, so buff1_code becomes buff and
                        // then buff2_code.
                        buffKey.Length = 4;
                        buffKey.Append(buffIndex);
                        buffKey.Append("_code");
                    }
                }
            }
        }
        
        /// <summary>
        /// Monster keys go to the pending dynamic-stage-zone set.
        /// </summary>
        public void PrepareDynamicMonsterAssets(int code) {
            PrepareMonsterAssets(code, AddDynamicStageZoneAsset);
        }
        
        /// <summary>
        /// Monster keys go to the pending static-stage-zone set.
        /// </summary>
        public void PrepareStaticMonsterAssets(int code) {
            PrepareMonsterAssets(code, AddStaticStageZoneAsset);
        }

        /// <summary>
        /// The pet prefab goes to the player-pet set, while its effect and sound keys go to the
        /// pending player set, so they load with LoadPlayerAssets rather than LoadPlayerPetAssets.
        /// </summary>
        public void PreparePlayerPetAssets(int code) {
            {
                var petPrefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "prefab_key");
                AddPlayerPetAsset(petPrefabKey);
            }
            {
                var scriptName = SingletonGameObjectBase<DataTable>.Instance.GetData(code, "script_name").ToString();

                #region pet effect
                PrepareEffectAssets(scriptName, AddPlayerAsset);
                #endregion
            }
            
            #region pet sound effect
            {
                var scriptName = SingletonGameObjectBase<DataTable>.Instance.GetData(code, "script_name").ToString();

                PrepareSoundEffectAssets(scriptName, AddPlayerAsset);
            }
            #endregion
        }

        #region method: pet load

        /// <summary>
        /// For each equipped pet, adds its prefab and, when positive, its idle effect to
        /// _petAssets; null slots are skipped and a null pet list adds nothing.
        /// </summary>
        public void PreparePetAssets() {
            var pets = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets();
            if( null != pets) {
                for (int i = 0; i < pets.Count; i++) {
                    if (pets[i] == null) continue;

                    int petPrefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(pets[i]._petCode, "prefab_key");
                    AddPetAsset(petPrefabKey);
                    int petIdleEffect = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(pets[i]._petCode, "idle_effect");
                    if (petIdleEffect > 0) {
                        AddPetAsset(petIdleEffect);
                    }
                }
            }
        }
            
        /// <summary>
        /// Collects the equipped pets' effect and sound keys plus the shared pet effects into the
        /// pending sharing-combat set, which the next common, arena, boss-raid, sharing-combat or
        /// don't-destroy load requests.
        /// </summary>
        public void PreparePetSkillAssets() {
            var pets = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets();
            if (null != pets) {
                for (int i = 0; i < pets.Count; i++) {
                    if (pets[i] == null) continue;

                    var scriptName = SingletonGameObjectBase<DataTable>.Instance.GetData(pets[i]._petCode, "script_name").ToString();
                    
                    #region pet effect
                    PrepareEffectAssets(scriptName, AddSharingCombatAsset);
                    #endregion

                    #region pet sound effect
                    PrepareSoundEffectAssets(scriptName, AddSharingCombatAsset);
                    #endregion
                }
            }
            
            #region pet common effect
            {
                var commonEffectEnumerator = PetCommonEffect.GetEffectPaths();
                if (0 < commonEffectEnumerator.Length) {
                    var enumerator = commonEffectEnumerator.GetEnumerator();
                    while (enumerator.MoveNext()) {
                        AddSharingCombatAsset((int)enumerator.Current);
                    }
                }
            }
            #endregion
        }
        #endregion


        /// <summary>
        /// Fills the common stage set only when it is empty; the unload for this set keeps its
        /// keys, so after the first call this returns at once.
        /// </summary>
        public void PrepareCommonStageAssets() {
			if (_commonStageAssets.Count > 0) {
                return;
            }

            AddCommonStageAsset(200784);    // fx_Difference_level_2.prefab
            AddCommonStageAsset(567403);    // fx_Difference_level_3.prefab
            AddCommonStageAsset(567402);    // fx_Difference_level_4.prefab
            AddCommonStageAsset(567401);    // fx_Difference_level_5.prefab
            AddCommonStageAsset(550137);    // BlockRed.prefab
            AddCommonStageAsset(550138);    // BlockBlue.prefab
            AddCommonStageAsset(200966);    // NextPortal_Effect.prefab
            AddCommonStageAsset(200965);    // BeforePortal_Effect.prefab
            AddCommonStageAsset(567100);    // LevelButton_LV20.prefab
            AddCommonStageAsset(567101);    // LevelButton_LV30.prefab
            AddCommonStageAsset(567102);    // LevelButton_LV40.prefab
            AddCommonStageAsset(566901);    // UseVitPotion.prefab
            AddCommonStageAsset(567215);    // Stele_AllLock.prefab
            AddCommonStageAsset(567216);    // Stele_Unlock_EffectNew.prefab
            AddCommonStageAsset(567201);    // winter_star.prefab				 
            AddCommonStageAsset(567202);    // autumn_forest_leaf.prefab        
            AddCommonStageAsset(567203);    // autumn_forest_ball.prefab        
            AddCommonStageAsset(567204);    // autumn_forest_dandelion.prefab   
            AddCommonStageAsset(567205);    // skyTown_Firefly.prefab           
            AddCommonStageAsset(567206);    // skyTown_snow.prefab              
            AddCommonStageAsset(567207);    // witchLair_firefly.prefab         
            AddCommonStageAsset(567208);    // witchLair_Candle.prefab          
            AddCommonStageAsset(567209);    // gasSector_underLine.prefab       
            AddCommonStageAsset(567210);    // waterfall_firefly.prefab         
            AddCommonStageAsset(567211);    // waterfall_raindrop.prefab        
            AddCommonStageAsset(567212);    // dessert_ruins_shining.prefab     
            AddCommonStageAsset(567213);    // dessert_ruins_Sandstorm.prefab   
            AddCommonStageAsset(567214);    // bomb_star.prefab                 
            AddCommonStageAsset(567217);    // fx_map_env_soulstruct.prefab
            AddCommonStageAsset(550200);    // Sigi_Away.prefab

            // 비동기 로딩 예외처리
            AddCommonStageAsset(566904);    // DialogueScrollCanvas.prefab : 스토리 다이얼로그

            AddCommonStageAsset(454205);    // dmg_1.prefab
            AddCommonStageAsset(454207);    // dmg_2.prefab
            AddCommonStageAsset(454204);    // dmg_3.prefab
            AddCommonStageAsset(454206);    // dmg_4.prefab
            AddCommonStageAsset(454208);    // dmg_5.prefab
            AddCommonStageAsset(567720);    // Damage_1.prefab
            AddCommonStageAsset(567721);    // Damage_2.prefab
            AddCommonStageAsset(567722);    // Damage_3.prefab
            AddCommonStageAsset(567723);    // Damage_4.prefab
            AddCommonStageAsset(567732);    // Damage_Clean.prefab
            AddCommonStageAsset(567733);    // Damage_Cri.prefab
            AddCommonStageAsset(454531);    // ChangeSceneText.prefab
            AddCommonStageAsset(567603);    // LevelUpReset.prefab
            AddCommonStageAsset(567617);    // GetBackgroundEffect.prefab
            AddCommonStageAsset(567618);    // Photo_SignatureEffect.prefab
            AddCommonStageAsset(567742);    // fx_dash_slow.prefab
            AddCommonStageAsset(567743);    // dash_effect.prefab
            AddCommonStageAsset(567744);    // highLight_effect.prefab
            AddCommonStageAsset(568300);    // Cheat1.prefab
            AddCommonStageAsset(568301);    // Cheat2.prefab
            AddCommonStageAsset(568302);    // Cheat3.prefab
            AddCommonStageAsset(568303);    // Cheat4.prefab
            AddCommonStageAsset(568304);    // Cheat5.prefab

			AddCommonStageAsset(550153);	// 0_Magician_Effect
			AddCommonStageAsset(550161);	// 0_Assasin_Effect
			AddCommonStageAsset(550162);	// 0_Holy_Effect

			AddCommonStageAsset(550158);	// 0_UnitDie
			AddCommonStageAsset(550156);	// 0_UnitSpawn
            AddCommonStageAsset(964100);    // Boss.prefab
            AddCommonStageAsset(964101);    // ROTree.prefab
            AddCommonStageAsset(964102);    // HGOrc.prefab
        }

        /// <summary>
        /// Same fill-once rule as the common stage set; the table-driven effect keys come first,
        /// then the fixed keys below.
        /// </summary>
        public void PrepareCommonActorAssets() {
			if (_commonActorAssets.Count > 0) {
                return;
            }

            // Each entry's Value is cast to int and added as a key.
            var effectEnumerator = CommonActorEffectPath.GetEffectPaths();
            var enumerator = effectEnumerator.GetEnumerator();
            while (enumerator.MoveNext()) {
                AddCommonActorAsset((int)enumerator.Current.Value);
            }
            
            AddCommonActorAsset(351083);    // unit_effect_summon
            AddCommonActorAsset(351259);    // evasion_shield_effect.prefab
            AddCommonActorAsset(351084);    // unit_effect_summonattack
            AddCommonActorAsset(351098);    // heal_beam_noline.prefab
            AddCommonActorAsset(351101);    // heal_warm_green.prefab
            AddCommonActorAsset(351102);    // heal_up.prefab
            AddCommonActorAsset(351086);    // unit_effect_cloakingIn
            AddCommonActorAsset(351088);    // unit_effect_cloakingOut
            AddCommonActorAsset(351202);    // poisonEffect.prefab
            AddCommonActorAsset(351251);    // recovery_effect.prefab
            AddCommonActorAsset(567731);    // ChangeBackground_Effect.prefab
            AddCommonActorAsset(550405);    // Lightning_Blue.prefab
        }

        /// <summary>
        /// Adds the fixed arena keys, then extra keys for the current scene type; other scene types
        /// add only the fixed three. Repeated keys collapse in the set.
        /// </summary>
        public void PrepareArenaAssets() {
            AddArenaAsset(200812);        // vs.prefab
            AddArenaAsset(200695);        // rank_1.prefab
            AddArenaAsset(200696);        // rank_2.prefab

            var sceneType = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
            if (sceneType == SceneType.ModeInfinity) {
                AddArenaAsset(567777);    // InfinityWait.prefab
                AddArenaAsset(567778);    // InfinityClear.prefab
                AddArenaAsset(567732);    // Damage_Clean.prefab
                AddArenaAsset(567733);    // Damage_Cri.prefab
                AddArenaAsset(454531);    // ChangeSceneText.prefab
                AddArenaAsset(454559);    // mode_infinity_result_damage2dot.prefab
            }
            else if (sceneType == SceneType.ModeBossRelay) {
                AddArenaAsset(567720);    // Damage_1.prefab
                AddArenaAsset(567721);    // Damage_2.prefab
                AddArenaAsset(567732);    // Damage_Clean.prefab
                AddArenaAsset(567733);    // Damage_Cri.prefab
                AddArenaAsset(454531);    // ChangeSceneText.prefab
                AddArenaAsset(567602);    // FineImage.prefab
                AddArenaAsset(567738);    // success_text.prefab
            } else if (sceneType == SceneType.PvpField) {
                AddArenaAsset(550139);    // BlockRed_Blow.prefab
                AddArenaAsset(550140);    // BlockBlue_Blow.prefab
                AddArenaAsset(567726);    // pvp_die.prefab
            } else if (sceneType == SceneType.AsyncPvp) {
                AddArenaAsset(567726);    // pvp_die.prefab
            }
        }

        /// <summary>
        /// Adds tutorial keys to the pending static-stage-zone set, to be requested by the next
        /// LoadStaticStageZoneAssets.
        /// </summary>
        public void PrepareTutorialAssets() {
            AddStaticStageZoneAsset(454601);
            AddStaticStageZoneAsset(454602);
            AddStaticStageZoneAsset(454603);
            AddStaticStageZoneAsset(454604);
            AddStaticStageZoneAsset(454551);
            AddStaticStageZoneAsset(454539);
            AddStaticStageZoneAsset(567791);     // Skill_Cast_effect.prefab
        }

        /// <summary>
        /// The fixed village keys are added only while the set is empty, but the tutorial and
        /// class-specific keys below are checked on every call. A hero must exist, since its class
        /// code is read at the end.
        /// </summary>
        public void PrepareVillageAssets() {
            if (_villageAssets.Count == 0) {
                AddVillageAsset(250000);
                AddVillageAsset(874);
                AddVillageAsset(351210);
                AddVillageAsset(351211);
                AddVillageAsset(351212);
                AddVillageAsset(454500);
                AddVillageAsset(454501);
                AddVillageAsset(454502);
                AddVillageAsset(454504);
                AddVillageAsset(454505);
                AddVillageAsset(454546);
                AddVillageAsset(454547);
                AddVillageAsset(454548);
                AddVillageAsset(567704);
                AddVillageAsset(567705);
                AddVillageAsset(567709);
                AddVillageAsset(567710);
                AddVillageAsset(567711);
                AddVillageAsset(567712);
                AddVillageAsset(567713);
                AddVillageAsset(567714);
                AddVillageAsset(567715);
                AddVillageAsset(567716);
                AddVillageAsset(567717);
                AddVillageAsset(567718);
                AddVillageAsset(567719);
                AddVillageAsset(567724);
                AddVillageAsset(567727);
                AddVillageAsset(567728);
                AddVillageAsset(567729);
                AddVillageAsset(567730);
                AddVillageAsset(567734);
                AddVillageAsset(567735);
                AddVillageAsset(567736);
                AddVillageAsset(567737);
                AddVillageAsset(567738);
                AddVillageAsset(4013);
                AddVillageAsset(4014);
                AddVillageAsset(4015);
                AddVillageAsset(4016);
                AddVillageAsset(4005);
                AddVillageAsset(454550);
                AddVillageAsset(454542);
                AddVillageAsset(4262);
                AddVillageAsset(4263);
                AddVillageAsset(4264);
                AddVillageAsset(567916);     // friendmode.prefab
                AddVillageAsset(567915);     // friendmode2.prefab
            }

			// The key 566904 is added here only while a compulsory tutorial entry exists;
			// otherwise it is removed from the character-select set.
			if (QuestManager.Instance.IsExistCompulsionEnterTutorial()) {
				AddVillageAsset(566904);
			}
			else {
				RemoveCharacterSelectAsset(566904);
			}

			// Classes not listed add no class keys.
			switch ((HeroClassCode)CharacterManager.Instance._Hero._Info._CharacterClassCode) {
			case HeroClassCode.Knight:
				AddVillageAsset(567943);    // LA.prefab
				AddVillageAsset(567944);    // RA.prefab
				AddVillageAsset(567945);    // Skill.prefab
				break;
			case HeroClassCode.Archer:
				AddVillageAsset(567940);    // LA.prefab
				AddVillageAsset(567941);    // RA.prefab
				AddVillageAsset(567942);    // Skill.prefab
				break;
			case HeroClassCode.Wizard:
				AddVillageAsset(567946);    // LA.prefab
				AddVillageAsset(567947);    // [21051_Wize_Effect]B_Fx_NormalFire.prefab
				AddVillageAsset(567948);    // RA.prefab
				AddVillageAsset(567949);    // [21051_Wize_Effect]B_Fx_NormalIce.prefab
				AddVillageAsset(567950);    // Skill.prefab
				AddVillageAsset(567951);    // [21051_Wize_Effect]B_Fx_NormalThunder.prefab
				break;

			case HeroClassCode.Hammerlin:
				AddVillageAsset(568088);    // [21041_JadeEffect] LA.prefab
                AddVillageAsset(568089);    // [21041_JadeEffect] Sub.prefab
                AddVillageAsset(568090);    // [21041_JadeEffect] RA2.prefab
                AddVillageAsset(568091);    // [21041_JadeEffect] Skill2.prefab
                AddVillageAsset(568092);    // [21041_JadeEffect] Skill3.prefab
                AddVillageAsset(568093);    // [21041_JadeEffect] Skill4.prefab
                break;
			}
        }

        /// <summary>
        /// Fill-once: the square unload keeps the keys, so later calls return at once.
        /// </summary>
        public void PrepareSquareAssets() {
			if (_squareAssets.Count > 0) {
                return;
            }

            AddSquareAsset(250000);
            AddSquareAsset(875);
            AddSquareAsset(200004);    // 031_Npc_event_effect.prefab
            AddSquareAsset(200005);    // 056_Npc_event_effect.prefab
            AddSquareAsset(200007);    // 093_Npc_event_effect.prefab
            AddSquareAsset(200006);    // 094_Npc_event_effect.prefab
            AddSquareAsset(200012);    // 136_Npc_Event_effect.prefab
            AddSquareAsset(351210);    // model_npm_cashshop_rotate_effect.prefab
            AddSquareAsset(351211);    // model_npm_exchange_rotate_effect.prefab
            AddSquareAsset(351212);    // model_npm_exchange_up_rotate_effect.prefab
            AddSquareAsset(454500);    // model_npm_arena_rotate_effect.prefab
            AddSquareAsset(454501);    // model_npm_exchange_new_rotate_effect.prefab
            AddSquareAsset(454502);    // model_npm_infinity_rotate_effect.prefab
            AddSquareAsset(454504);    // model_npm_asyncPvp_rotate_effect.prefab
            AddSquareAsset(454505);    // model_npm_squarevote_rotate.prefab
            AddSquareAsset(454546);    // model_npm_cashshop_rotate_effect2.prefab
            AddSquareAsset(454547);    // model_npm_exchange_rotate_effect2.prefab
            AddSquareAsset(454548);    // model_npm_arena_rotate_effect2.prefab
            AddSquareAsset(567704);    // model_npm_normalDungeon_rotate_effect.prefab
            AddSquareAsset(567705);    // model_npc_normalDungeon_rotate_effect2.prefab
            AddSquareAsset(567709);    // model_npm_gearUpgrade_rotate_effect.prefab
            AddSquareAsset(567710);    // model_npm_bossRaid_rotate_effect.prefab
            AddSquareAsset(567711);    // model_npc_artifact_rotate_effect2.prefab
            AddSquareAsset(567712);    // model_npm_artifact_rotate_effect.prefab
            AddSquareAsset(567713);    // model_npc_guardian_rotate_effect2.prefab
            AddSquareAsset(567714);    // model_npm_guardian_rotate_effect.prefab
            AddSquareAsset(567715);    // model_npc_premiumBox_rotate_effect2.prefab
            AddSquareAsset(567716);    // model_npm_premiumBox_rotate_effect.prefab
            AddSquareAsset(567717);    // model_npc_bbs_rotate_effect2.prefab
            AddSquareAsset(567718);    // model_npc_bbs_rotate_effect.prefab
            AddSquareAsset(567719);    // model_npc_mainQuest_rotate_effect.prefab
            AddSquareAsset(567724);    // star_twinkle.prefab
            AddSquareAsset(567727);    // model_npm_exchange_up_rotate_effect2.prefab
            AddSquareAsset(567728);    // model_npm_cashshop_rotate_effect3.prefab
            AddSquareAsset(567729);    // model_npm_referral_rotate_effect2.prefab
            AddSquareAsset(567730);    // model_npm_referral_rotate_effect.prefab
            AddSquareAsset(567734);    // model_npc_normalDungeon_rotate_effect3.prefab
            AddSquareAsset(567735);    // model_npc_gearUpgrade_rotate_effect2.prefab
            AddSquareAsset(567736);    // model_npc_bossRaid_rotate_effect2.prefab
            AddSquareAsset(567737);    // model_npc_shop_rotate_effect2.prefab
            AddSquareAsset(567738);    // model_npm_shop_rotate_effect.prefab
            AddSquareAsset(4013);      // fx_ui_props_shining1.prefab
            AddSquareAsset(4014);      // fx_ui_props_shining2.prefab
            AddSquareAsset(4015);      // fx_ui_props_shining3.prefab
            AddSquareAsset(4016);      // fx_ui_props_shining4.prefab
            AddSquareAsset(454351);    // model_npm_mainQuest_rotate_effect.prefab

            AddSquareAsset(4005);      // almost.prefab
        }

        /// <summary>
        /// Adds to the loaded character-select set directly, with no empty check; repeated keys
        /// collapse in the set.
        /// </summary>
        public void PrepareCharacterSelectAssets() {
            AddCharacterSelectAsset(565516);    // 571 character select running effect bundle
            AddCharacterSelectAsset(565221);    // UI_Billing_kakao
            AddCharacterSelectAsset(565926);    // UI_Billing_onestore
            AddCharacterSelectAsset(567725);    // balllet_effect.prefab
            AddCharacterSelectAsset(567748);    // EventCanvas.prefab
            AddCharacterSelectAsset(567791);    // Skill_Cast_effect.prefab
            AddCharacterSelectAsset(550090);    // ClassAwakeningRewardItem.prefab
        }

        public void PrepareHeroAssets() {
        }

        /// <summary>
        /// Fills the boss-raid set with fixed keys and the keys of the raid monster, its
        /// sub-monsters and any extra listed monsters, each traced through PrepareMonsterAssets;
        /// null or empty lists add nothing.
        /// </summary>
        public void PrepareBossRaidAssets() {
            AddBossRaidAsset(4488);     // time_limit.prefab
            AddBossRaidAsset(454551);   // BossRaidDamageText.prefab
            AddBossRaidAsset(567732);   // Damage_Clean.prefab
            AddBossRaidAsset(567733);   // Damage_Cri.prefab
            
            PrepareMonsterAssets(SingletonGameObjectBase<BossRaidManager>.Instance._MonsterCode, AddBossRaidAsset);
            
            {
                var subMonsterCodeList = SingletonGameObjectBase<BossRaidManager>.Instance.GetSubMonsterCodeList();
                if (null != subMonsterCodeList && subMonsterCodeList.Count > 0) {
                    for (int i = 0, n = subMonsterCodeList.Count; i < n; ++i) {
                        PrepareMonsterAssets(subMonsterCodeList[i], AddBossRaidAsset);
                    }
                }

                var prepareMonsterCodeList = SingletonGameObjectBase<BossRaidManager>.Instance.GetPrepareAssetMonsterCodeList();
                if (null != prepareMonsterCodeList && prepareMonsterCodeList.Count > 0) {
                    for (int i = 0, n = prepareMonsterCodeList.Count; i < n; ++i) {
                        PrepareMonsterAssets(prepareMonsterCodeList[i], AddBossRaidAsset);
                    }
                }
            }
        }

        #region class:  GmaeObjectInfo
        
        /// <summary>
        /// Pairs a game object with a time. In the delayed list _Time is the remaining countdown in
        /// seconds; in the cache only the first entry of a key uses it, as that key's age.
        /// </summary>
        public class GameObjectInfo {
            public GameObjectInfo(GameObject go, float time) {
                _GameObject = go;
                _Time = time;
            }

            public GameObject _GameObject { get; set; }
            public float _Time { get; set; }

        }
        
        #endregion
    }
}
