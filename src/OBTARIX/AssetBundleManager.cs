/*
 * Loads asset bundle files by numeric path key and caches them in _dictAssetBundles until they are
 * unloaded. Files come from the persistent data folder, falling back to streaming assets. Loads
 * run synchronously while the current scene is still loading and as coroutines once it has
 * finished. _reserveLoadAssets marks keys whose async load is running, so a second async load or a
 * coroutine unload waits for it. UI bundles unload after a one-second delay that reloading the
 * same key cancels, and keys that ResourcePathManager doesn't list as bundles are skipped.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

namespace OBTARIX
{
	public class AssetBundleManager : SingletonGameObjectBase<AssetBundleManager>
	{
		/// <summary>
		/// Path keys of the bundles that scenes load whole. Key 1 is the data table bundle, so
		/// these start at 2.
		/// </summary>
		public enum ABType
		{
			Stage = 2,
			Common,
			Pvp
		}

		private string _nativeBundleFilePath;

		/// <summary>
		/// Presence of a key means its bundle is loaded. Dictionary.Add throws on a duplicate key,
		/// so LoadAssetBundle and LoadUIAssetBundle check the cache before loading.
		/// </summary>
		private Dictionary<int , AssetBundleData> _dictAssetBundles = new Dictionary<int , AssetBundleData>();
		/// <summary>
		/// Keys whose async load has started but not finished. The sync loader returns without
		/// loading or calling completeAction when its key is here.
		/// </summary>
		private HashSet<int> _reserveLoadAssets = new HashSet<int>();
		/// <summary>
		/// Pending delayed UI unloads by key. LoadUIAssetBundle stops the coroutine and removes the
		/// entry.
		/// </summary>
		private Dictionary<int , Coroutine> _unloadingUIAssets = new Dictionary<int , Coroutine>();

		/// <summary>
		/// One builder serves every path string, and setting Length to 0 resets it before each use.
		/// </summary>
		private StringBuilder _sb = new StringBuilder();

		private string _prefixLocalDataPath1 = string.Empty;
		private string _prefixLocalDataPath2 = string.Empty;

		/// <summary>
		/// Creation requests still in flight. Release and IsClearedAssetbundle check this list, and
		/// UnLoadAllProccess waits for it to drain.
		/// </summary>
		private List<AssetBundleCreateRequest> _assetBundleCreateRequestList = new List<AssetBundleCreateRequest>();

		private AssetBundleManager( ) : base()
		{
			_sb.Append( Application.persistentDataPath );
			_sb.Append( "/" );

			_prefixLocalDataPath1 = _sb.ToString();

			_sb.Length = 0;

			_sb.Append( Application.streamingAssetsPath );
			_sb.Append( "/" );

			_prefixLocalDataPath2 = _sb.ToString();
		}

		/// <summary>
		/// A version of 0 always passes. Otherwise the int stored under key must be at least
		/// version, and a non-null confirm file under the persistent path must exist and be
		/// non-empty. For example, a stored 3 against version 4 fails.
		/// </summary>
		public bool CheckVersion( string key , int version , string confirm = null )
		{
			if ( version == 0 )
			{
				return(true);
			}

			bool result = true;

			// An empty key skips the stored check. A missing key reads as 0 from PlayerPrefs, so
			// any positive version fails.
			if ( key != string.Empty && PlayerPrefs.GetInt( key ) < version )
			{
				result = false;
			}

			if ( result == true && confirm != null )
			{
				_sb.Length = 0;
				_sb.Append( _prefixLocalDataPath1 );
				_sb.Append( confirm );

				FileInfo fileInfo = new FileInfo( _sb.ToString() );

				if ( fileInfo.Exists == false || fileInfo.Length == 0 )
				{
					result = false;
				}
			}

			return(result);
		}

		public Dictionary<int , AssetBundleData> GetList( )
		{
			return(_dictAssetBundles);
		}

		/// <summary>
		/// Keys that aren't bundles count as loaded, so waiting on them finishes at once.
		/// </summary>
		public bool IsLoadedCompleteAssetBundle( int pathKey )
		{
			if ( SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle( pathKey ) == false )
			{
				return(true);
			}

			return(_dictAssetBundles.ContainsKey( pathKey ));
		}

		/// <summary>
		/// Returns null for keys that aren't bundles and for bundles not yet loaded; only the
		/// second case is logged.
		/// </summary>
		public AssetBundleData GetAssetBundle( int pathKey )
		{
			if ( SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle( pathKey ) == false )
			{
				return(null);
			}

			if ( _dictAssetBundles.ContainsKey( pathKey ) == true )
			{
				return _dictAssetBundles[ pathKey ];
			}

			Debug.LogError( "Was not AssetBundle loaded : " + pathKey );

			return (null);
		}

		public bool HasAssetBundle( int pathKey )
		{
			return _dictAssetBundles.ContainsKey( pathKey );
		}
		
		/// <summary>
		/// Key 5 gives persistentDataPath/5.dat, and the streaming path is returned without an
		/// existence check.
		/// </summary>
		private string GetAssetBundlePath( int pathKey)
		{
			_sb.Length = 0;
			_sb.Append( _prefixLocalDataPath1 );
			_sb.Append( pathKey.ToString() );
			_sb.Append( ".dat" );
			string path = _sb.ToString();
			// A bundle not yet downloaded is read from the ones the app ships.
			return File.Exists( path ) ? path : _prefixLocalDataPath2 + pathKey.ToString() + ".dat";
		}

		/// <summary>
		/// Reads the whole file and builds the bundle in the same frame. If the read returns
		/// nothing, nothing is cached, but completeAction still runs. Unlike the async loader, an
		/// exception from opening or reading the file is not caught here.
		/// </summary>
		private void LoadAssetBundleSync( int pathKey , Action completeAction )
		{
			if ( _reserveLoadAssets.Contains( pathKey ) == true )
			{
				return;
			}

			AssetBundle assetBundle = null;

			using ( FileStream fileStream = File.OpenRead( GetAssetBundlePath( pathKey) ) )
			{
				byte[] fileByte = new byte[ fileStream.Length ];

				if ( fileStream.Read( fileByte , 0 , fileByte.Length ) != 0 )
				{
					assetBundle = AssetBundle.CreateFromMemoryImmediate( fileByte );
				}
			}

			if ( assetBundle != null )
			{
				AssetBundleData assetBundleData = new AssetBundleData();

				assetBundleData._ab = assetBundle;
				assetBundleData._ob = assetBundle.mainAsset;

				if ( assetBundleData._ab != null )
				{
					GameObject assetBundleGameObject = assetBundleData._ob as GameObject;
					if ( assetBundleGameObject != null )
					{
						assetBundleData._trans = assetBundleGameObject.transform;
					}
					else
					{
						assetBundleData._trans = null;
					}
				}

				_dictAssetBundles.Add( pathKey , assetBundleData );
			}

			if ( completeAction != null )
			{
				completeAction();
			}
		}

		private IEnumerator LoadAssetBundleAsync( int pathKey , Action completeAction )
		{
			bool isLoad = true;

			// If this coroutine waits even one frame, it skips loading and only runs
			// completeAction, since the earlier load has already handled the key.
			while ( _reserveLoadAssets.Contains( pathKey ) == true )
			{
				isLoad = false;
				yield return null;
			}

			if(isLoad == true)
			{
				_reserveLoadAssets.Add( pathKey );

				AssetBundle assetBundle = null;

				byte[] fileBytes = null;
				bool isRead = false;

				try
				{
					using ( FileStream fileStream = File.OpenRead( GetAssetBundlePath( pathKey ) ) )
					{
						fileBytes = new byte[ fileStream.Length ];

						isRead = ( fileStream.Read( fileBytes , 0 , fileBytes.Length ) != 0 );
					}
				}
				catch ( Exception e )
				{
					Debug.LogError( "Could not read AssetBundle : " + pathKey + " " + e.Message );
					isRead = false;
				}

				{
					if ( isRead == true )
					{
						AssetBundleCreateRequest assetBundleCreateRequest = null;
						assetBundleCreateRequest = AssetBundle.CreateFromMemory(fileBytes);
						// The request is tracked while pending, so UnLoadAllProccess can wait for
						// it.
						_assetBundleCreateRequestList.Add(assetBundleCreateRequest);

						// Yielding the request itself resumes the coroutine when the creation
						// finishes.
						while ( !assetBundleCreateRequest.isDone)
						{
							yield return assetBundleCreateRequest;
						}

						assetBundle = assetBundleCreateRequest.assetBundle;
						_assetBundleCreateRequestList.Remove(assetBundleCreateRequest);
					}
				}

				if ( assetBundle != null )
				{
					AssetBundleData assetBundleData = new AssetBundleData();

					assetBundleData._ab = assetBundle;
					assetBundleData._ob = assetBundle.mainAsset;

					if ( assetBundleData._ab != null )
					{
						GameObject assetBundleGameObject = assetBundleData._ob as GameObject;
						if ( assetBundleGameObject != null )
						{
							assetBundleData._trans = assetBundleGameObject.transform;
						}
						else
						{
							assetBundleData._trans = null;
						}
					}

					_dictAssetBundles.Add( pathKey , assetBundleData );
				}

				// The reservation is cleared even after a failed read or create, so waiting loads
				// and unloads resume; a failed load caches nothing.
				_reserveLoadAssets.Remove( pathKey );
			}

			if ( completeAction != null )
			{
				completeAction();
			}
		}

		/// <summary>
		/// completeAction runs at once for keys that aren't bundles and for cached bundles. The
		/// return value is null then and for sync loads. For async loads it is the started
		/// coroutine, which callers can yield on.
		/// </summary>
		public Coroutine LoadAssetBundle( int pathKey , Action completeAction = null )
		{
			if ( SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle( pathKey ) == false )
			{
				if ( completeAction != null )
				{
					completeAction();
				}

				return(null);
			}

			if ( _dictAssetBundles.ContainsKey( pathKey ) == true )
			{
				if ( completeAction != null )
				{
					completeAction();
				}

				return(null);
			}

			if(SingletonGameObjectBase< SceneManager>.Instance._IsLoadingCompleteCurrentScene == false )
			{
				LoadAssetBundleSync( pathKey , completeAction );

				return (null);
			}
			else
			{
				return(StartCoroutine( LoadAssetBundleAsync( pathKey , completeAction ) ));
			}
		}

		/// <summary>
		/// Key 0 is ignored. Unlike the coroutine unloads, this doesn't wait for a load in
		/// progress.
		/// </summary>
		public void Unload( int pathKey , bool unloadAllLoadedObjects )
		{
			if ( pathKey == 0 )
			{
				return;
			}

			if ( SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle( pathKey ) == false )
			{
				return;
			}

			if ( _dictAssetBundles.ContainsKey( pathKey ) == true )
			{
				AssetBundle ab = _dictAssetBundles[ pathKey ]._ab;

				if ( ab != null )
				{
					ab.Unload( unloadAllLoadedObjects );

					ab = null;
				}

				_dictAssetBundles.Remove( pathKey );
			}
		}

		/// <summary>
		/// Waits until any running load for the key ends, then unloads and removes it.
		/// </summary>
		private IEnumerator TryUnload( int pathKey , bool unloadAllLoadedObjects )
		{
			while ( _reserveLoadAssets.Contains( pathKey ) == true )
			{
				yield return null;
			}

			if ( _dictAssetBundles.ContainsKey( pathKey ) == true )
			{
				AssetBundle ab = _dictAssetBundles[ pathKey ]._ab;

				if ( ab != null )
				{
					ab.Unload( unloadAllLoadedObjects );

					ab = null;
				}

				_dictAssetBundles.Remove( pathKey );
			}
		}

		/// <summary>
		/// The data table always uses key 1 and loads synchronously without a cache check, so a
		/// second call while it is cached throws on Add.
		/// </summary>
		public void LoadDataTable( )
		{
			LoadAssetBundleSync( 1 , null );
		}

		public UnityEngine.Object GetDataTable( )
		{
			// Indexes the cache directly, so this throws KeyNotFoundException if the table isn't
			// loaded; UnloadDataTable behaves the same way.
			return _dictAssetBundles[ 1 ]._ob;
		}

		public void UnloadDataTable( )
		{
			AssetBundle ab = _dictAssetBundles[ 1 ]._ab;

			if ( ab != null )
			{
				ab.Unload( true );

				ab = null;
			}

			_dictAssetBundles.Remove( 1 );
		}

		public Coroutine LoadUIAssetBundle( int pathKey , Action completeAction = null )
		{
			if ( SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle( pathKey ) == false )
			{
				if ( completeAction != null )
				{
					completeAction();
				}

				return(null);
			}

			// Cancelling the pending unload before the cache check lets a bundle that is still
			// cached be reused. For example, a UI closed and reopened within a second keeps its
			// bundle.
			if ( _unloadingUIAssets.ContainsKey( pathKey ) == true )
			{
				if ( _unloadingUIAssets[ pathKey ] != null )
				{
					StopCoroutine( _unloadingUIAssets[ pathKey ] );
				}

				_unloadingUIAssets.Remove( pathKey );
			}

			if ( _dictAssetBundles.ContainsKey( pathKey ) == true )
			{
				if ( completeAction != null )
				{
					completeAction();
				}

				return(null);
			}

			if(SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false)
			{
				LoadAssetBundleSync( pathKey , completeAction );
				return(null);
			}
			else
			{
				return(StartCoroutine( LoadAssetBundleAsync( pathKey , completeAction ) ));
			}
		}

		public void UnloadUIAssetBundle( int pathKey , bool unloadAllLoadedObjects )
		{
			if ( pathKey == 0 )
			{
				return;
			}

			if ( SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle( pathKey ) == false )
			{
				return;
			}

			// While an unload is pending, later calls are ignored, so the first call's
			// unloadAllLoadedObjects flag stands.
			if ( _unloadingUIAssets.ContainsKey( pathKey ) == false )
			{
				Coroutine co = StartCoroutine( TryUnloadUIAssetBundle( pathKey , unloadAllLoadedObjects ) );

				_unloadingUIAssets.Add( pathKey , co );
			}
		}

		private IEnumerator TryUnloadUIAssetBundle( int pathKey , bool unloadAllLoadedObjects )
		{
			yield return new WaitForSeconds( 1.0f );

			while ( _reserveLoadAssets.Contains( pathKey ) == true )
			{
				yield return null;
			}

			if ( _dictAssetBundles.ContainsKey( pathKey ) == true )
			{
				AssetBundle ab = _dictAssetBundles[ pathKey ]._ab;

				if ( ab != null )
				{
					ab.Unload( unloadAllLoadedObjects );

					ab = null;
				}

				_dictAssetBundles.Remove( pathKey );
			}
		}


		/// <summary>
		/// Always loads synchronously, whatever the scene state, and doesn't check the cache first.
		/// </summary>
		public void LoadQuestAssetbundle( int pathKey )
		{
			if ( SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle( pathKey ) == false )
			{
				return;
			}
			LoadAssetBundleSync( pathKey , null );
		}

		public void SetNativeBundleFilePath( string filePath )
		{
			_nativeBundleFilePath = filePath;
		}


		/// <summary>
		/// The base release is skipped while any bundle is cached or any creation is pending;
		/// IsClearedAssetbundle reports exactly the state in which this goes ahead.
		/// </summary>
		public override void Release( )
		{
			if ( _dictAssetBundles.Count > 0 || _assetBundleCreateRequestList.Count > 0 )
			{
				return;
			}

			base.Release();
		}

		public void UnLoadAll()
		{
			StartCoroutine(UnLoadAllProccess());
		}

		/// <summary>
		/// Waits one frame at a time until no creation is pending, then unloads every cached bundle
		/// together with its loaded objects and empties the cache.
		/// </summary>
		private IEnumerator UnLoadAllProccess()
		{
			while(_assetBundleCreateRequestList.Count > 0)
			{
				yield return 0;
			}

			foreach(var item in _dictAssetBundles.Values)
			{
				item._ab.Unload(true);
			}

			_dictAssetBundles.Clear();
		}

		public bool IsClearedAssetbundle()
		{
			if(_dictAssetBundles.Count == 0 && _assetBundleCreateRequestList.Count == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
