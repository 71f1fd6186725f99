/*
 * Downloads a fixed data file plus each resource pack whose version check fails, one file at a
 * time through a native download call, then unpacks every pack into the persistent data folder and
 * records the new versions. Setup builds the ordered file list with the data file first, _Start
 * stores the final callback and resets the enumerator and loading UI, and _Update, which must be
 * called repeatedly, starts the next file whenever the first DownloadInfo slot is idle. The native
 * side reports back through ProgressChanged1 and Completed1, and the stored completion delegate
 * bumps the file counter and marks the slot Done so the next _Update moves on. When the list runs
 * out, a coroutine unpacks the packs entry by entry, invokes the stored callback and writes the
 * versions to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System;
using System.Text;

/// <summary>
/// Setup must run before _Start, and _Start before the _Update calls, because Setup creates the
/// DownloadInfo slots and the path builders that every later step truncates and reuses.
/// </summary>
public class PackDownLoadManager : SingletonGameObjectBase<PackDownLoadManager>
{
    public PackDownLoadManager()
    {

    }

    /// <summary>
    /// State for one download slot: where it is in the cycle, the last percent string the native
    /// side reported, and the delegate that Completed1 or Completed2 runs on success.
    /// </summary>
    public class DownloadInfo
    {
        public DownloadState downloadState = DownloadState.None;
        public WebClient webClient = new WebClient();
        public string progressPercentage = null;
        public System.Action downloadCompleteAction = null;

        /// <summary>
        /// The field initializer runs before this body, so the WebClient it creates is replaced by
        /// the argument; Setup passes null, so webClient ends up null.
        /// </summary>
        public DownloadInfo(WebClient paramWebClient)
        {
            webClient = paramWebClient;
        }
    }

    /// <summary>
    /// None is the starting state, Doing means a file is in flight, Done means the last file
    /// finished and the slot may take the next one, and Finish means the list is exhausted.
    /// </summary>
    public enum DownloadState
    {
        None,
        Doing,
        Done,
        Finish,
    }

    public bool _IsStart { get; protected set; }
    public bool _IsDataSetOnly{ get; protected set; }//data resource만 설치여부

    /// <summary>
    /// Ordered file names to fetch; index 0 is always "1.dat" and the rest are pack files, which
    /// UnpackFiles relies on when it skips the first entry.
    /// </summary>
    List<string> _parcks = new List<string>();
    /// <summary>
    /// List&lt;T&gt;.Enumerator is a struct, so it must stay in this field to keep its position
    /// between frames; changing _parcks after _Start makes its MoveNext throw.
    /// </summary>
    List<string>.Enumerator _enumParcks;

    public DownloadInfo _DownloadInfo1 = null;
    public DownloadInfo _DownloadInfo2 = null;

    /// <summary>
    /// Both builders keep a fixed prefix (the data URL, or the persistent path plus "/") and are
    /// cut back to that length before each file name is appended.
    /// </summary>
    StringBuilder _sbURL = null;
    StringBuilder _sbLocalPath = null;

    /// <summary>
    /// Caller's callback for the whole run; it is cleared after UnpackFiles invokes it, which lets
    /// the next _Start store a new one.
    /// </summary>
    System.Action _finishAllDownloadAction = null;

    /// <summary>
    /// Returns true only when the file existed and was deleted; a missing file or an IOException
    /// gives false, while other exceptions propagate.
    /// </summary>
    bool DeleteFile(string filePath)
    {
        if (File.Exists(filePath) == true)
        {
            try
            {
                // The forced collection and wait let finalizers of unreachable objects run first,
                // so any that still hold the file open release it before the delete.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                File.Delete(filePath);
                return true;
            }
            catch (IOException)
            {

            }
        }
        return false;
    }

    public void Setup()
    {
        // Each slot starts in None, so the first UpdateNextFile call can start a download at once.
        _DownloadInfo1 = new DownloadInfo(null);
        _DownloadInfo2 = new DownloadInfo(null);

        _sbURL = new StringBuilder();
        _sbURL.Append(WebCommunicator.DataURL());

        _sbLocalPath = new StringBuilder();
        _sbLocalPath.Append(Application.persistentDataPath);
        _sbLocalPath.Append("/");

        string datPath = _sbLocalPath.ToString() + "1.dat";
        // data 파일은 따로 지운다
        DeleteFile(datPath);
        // Having just been deleted, "1.dat" is always fetched, and as the first entry it drives
        // the progress counters below.
        _parcks.Add("1.dat");

        // Each pack is queued only when CheckVersion returns false for its name and the current
        // version number; the same names are later used as the PlayerPrefs keys in UnpackFiles.
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_animation", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_animation, null))
        {
            _parcks.Add("sp0_animation.pack");
        }

        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_background", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_background, null))
        {
            _parcks.Add("sp0_background.pack");
        }

        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_building", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_building, null))
        {
            _parcks.Add("sp0_building.pack");
        }

        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_camera", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_camera, null))
        {
            _parcks.Add("sp0_camera.pack");
        }

        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_effect", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_effect, null))
        {
            _parcks.Add("sp0_effect.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_monster", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_monster, null))
        {
            _parcks.Add("sp0_monster.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_npc", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_npc, null))
        {
            _parcks.Add("sp0_npc.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_pet", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_pet, null))
        {
            _parcks.Add("sp0_pet.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_player", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_player, null))
        {
            _parcks.Add("sp0_player.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_quest", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_quest, null))
        {
            _parcks.Add("sp0_quest.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_scene", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_scene, null))
        {
            _parcks.Add("sp0_scene.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_sound", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_sound, null))
        {
            _parcks.Add("sp0_sound.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_stage", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_stage, null))
        {
            _parcks.Add("sp0_stage.pack");
        }
        
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_tactic", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_tactic, null))
        {
            _parcks.Add("sp0_tactic.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp0_texture", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_texture, null))
        {
            _parcks.Add("sp0_texture.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp1", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp1, null))
        {
            _parcks.Add("sp1.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp2", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp2, null))
        {
            _parcks.Add("sp2.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp3", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp3, null))
        {
            _parcks.Add("sp3.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp4", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp4, null))
        {
            _parcks.Add("sp4.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp5", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp5, null))
        {
            _parcks.Add("sp5.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp6", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp6, null))
        {
            _parcks.Add("sp6.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp7", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp7, null))
        {
            _parcks.Add("sp7.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp8", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp8, null))
        {
            _parcks.Add("sp8.pack");
        }
        if (!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.CheckVersion("sp9", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp9, null))
        {
            _parcks.Add("sp9.pack");
        }

        // When every pack passes its check, only "1.dat" is listed, the count is 1, and the run
        // counts as data-only.
        _IsDataSetOnly = (_parcks.Count == 1);
    }

    public void _Start(System.Action completeAction)
    {
        // A callback given while one is already stored is ignored; the first one wins until
        // UnpackFiles clears it.
        if(null == _finishAllDownloadAction)
        {
	        _finishAllDownloadAction = completeAction;
        }
        // Restarts at the front of the list, before "1.dat", so the first MoveNext yields it.
        _enumParcks = _parcks.GetEnumerator();

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UILoadingState.GetDefaultName()))
        {
            _uiLoading = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UILoadingState.GetDefaultName()) as UILoadingState;
            _uiLoading.gameObject.SetActive(true);

            // Data-only runs show a 0-of-1 bar; the counter starts at its field value 0, so
            // progress for "1.dat" is shown and its completion moves the bar to 1.
            if (true == _IsDataSetOnly)//First가 시작될 경우
            {
                _uiLoading.SetMent(StringConstants.StringConst.CheckForDownLoad);
                _uiLoading.SetLoading(0, 1);
            }
            else
            {
                // Starting at -1 hides the progress for "1.dat": its completion lifts the counter
                // to 0, and each pack then adds one; with "1.dat" plus 3 packs the maximum is 3
                // and the counter runs -1, 0, 1, 2, 3.
                _currParcksIndex = -1;
                _uiLoading.SetMent(StringConstants.StringConst.DownLoading);
                _uiLoading.SetLoading(0, _parcks.Count - 1);
            }
        }

        _IsStart = true;
    }

    string _lastDownLoadPercent = string.Empty;

    int _currParcksIndex = 0;
    UILoadingState _uiLoading;

    public void _Update()
    {
        if (false == _IsStart)
            return;

        // A negative counter skips the UI, which is how the "1.dat" download stays off the bar in
        // a full run.
        if (null != _uiLoading && 0 <= _currParcksIndex)
        {
            // The percent arrives as a string; empty maps to 0, otherwise it is parsed as an
            // integer.
            _uiLoading.SetDownloading(string.IsNullOrEmpty(_lastDownLoadPercent) ? 0 : Convert.ToInt32(_lastDownLoadPercent));
            _uiLoading.SetLoading(_currParcksIndex);
        }

        // Only the first slot is driven here; once it reaches Finish, FinishDownload is reached on
        // every later frame, which is why it guards itself.
        if (DownloadState.Finish == _DownloadInfo1.downloadState)
        {
            FinishDownload();
        }
        else
        {
            UpdateNextFile(_DownloadInfo1);
        }
    }

    void UpdateNextFile(DownloadInfo downloadInfo)
    {
        // Only None or Done start a new file, so while a download is in flight or a retry popup is
        // open the enumerator does not advance.
        if (DownloadState.Finish != downloadInfo.downloadState && DownloadState.Doing != downloadInfo.downloadState)
        {
            if (true == _enumParcks.MoveNext())
            {
                DownLoadFile(downloadInfo,
                delegate
                {
                    // Runs from Completed1 on success, so the counter counts finished files and
                    // Done lets the next _Update start the following one.
                    ++_currParcksIndex;
                    downloadInfo.downloadState = DownloadState.Done;
                });

            }
            else
            {
                // No more names, so the slot becomes terminal and _Update switches to unpacking.
                downloadInfo.downloadState = DownloadState.Finish;
            }
        }
    }

    void DownLoadFile(DownloadInfo downloadInfo, System.Action completeAction)
    {
        // Trims the URL back to the base, which assumes DataURL returns a string of the same
        // length as in Setup, then appends the current name.
        _sbURL.Length = WebCommunicator.DataURL().Length;
        _sbURL.Append(_enumParcks.Current);

        // The +1 keeps the "/" added in Setup; with a 20-character persistent path the length is
        // cut to 21 before the name is appended.
        _sbLocalPath.Length = Application.persistentDataPath.Length + 1;
        _sbLocalPath.Append(_enumParcks.Current);

        downloadInfo.downloadState = DownloadState.Doing;
        // The slot is told to the native side as "1" or "2", matching the Completed1/Completed2
        // and ProgressChanged1/ProgressChanged2 entry points.
        if (downloadInfo == _DownloadInfo1)
        {
            SingletonGameObjectBase<NativeManager>.Instance.DownloadThread(_sbURL.ToString(), _sbLocalPath.ToString(),"1");

        }
        else
        {
            SingletonGameObjectBase<NativeManager>.Instance.DownloadThread(_sbURL.ToString(), _sbLocalPath.ToString(),"2");
        }

        // Stored so the native result handler, and a retry, can find it; a retry passes it back in
        // here.
        downloadInfo.downloadCompleteAction = completeAction;
    }

    void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
    }
	public void ProgressChanged1(string progressPercentage)
	{
		_DownloadInfo1.progressPercentage = progressPercentage;
		
		// Percent is kept for the UI only once the counter is non-negative, so "1.dat" progress is
		// dropped in a full run.
		if (0 <= _currParcksIndex)
		{
			_lastDownLoadPercent = progressPercentage;
		}
	}

	/// <summary>
	/// Second-slot progress is stored on the slot only; nothing here feeds it to the loading UI.
	/// </summary>
	public void ProgressChanged2(string progressPercentage)
	{
		_DownloadInfo2.progressPercentage = progressPercentage;
	}
    void Completed(object sender, AsyncCompletedEventArgs e)
    {
    }

	public void Completed1(string result)
	{
		// Only the exact string "failure" is an error; any other result counts as success.
		if ("failure" == result)
		{
			// Retry calls DownLoadFile again with the same delegate; the enumerator has not moved,
			// so the same file is fetched, and the slot stays Doing until a later success.
			UISystemPopUp.Show(new SystemPopupInfo(StringConstants.StringConst.NetworkError, StringConstants.StringConst.WWWRtry, () => DownLoadFile(_DownloadInfo1, _DownloadInfo1.downloadCompleteAction), null, StringConstants.StringConst.Retry));
			return;
		}

		if (null != _DownloadInfo1.downloadCompleteAction)
		{
			_DownloadInfo1.downloadCompleteAction.Invoke();
		}
		
		// Cleared so a repeated success report for the same file cannot advance the counter twice.
		_DownloadInfo1.downloadCompleteAction = null;
	}

	/// <summary>
	/// Same handling as Completed1, applied to the second slot.
	/// </summary>
	public void Completed2(string result)
	{
		if ("failure" == result)
		{
			UISystemPopUp.Show(new SystemPopupInfo(StringConstants.StringConst.NetworkError, StringConstants.StringConst.WWWRtry, () => DownLoadFile(_DownloadInfo2, _DownloadInfo2.downloadCompleteAction), null, StringConstants.StringConst.Retry));
			return;
		}

		if (null != _DownloadInfo2.downloadCompleteAction)
		{
			_DownloadInfo2.downloadCompleteAction.Invoke();
		}
		
		_DownloadInfo2.downloadCompleteAction = null;
	}

    bool bCallFinishDownload = false;

    void FinishDownload()
    {
        // Ensures the unpack coroutine starts once even though _Update calls this on every frame
        // after Finish.
        if (false == bCallFinishDownload)
        {
            // The coroutine is started by its method name, so renaming UnpackFiles without
            // changing this string stops unpacking from starting.
            StartCoroutine("UnpackFiles");

            bCallFinishDownload = true;
        }
    }

    IEnumerator UnpackFiles()
    {
        // In a full run the bar is reused for unpacking: counter reset to 0 and the range set to
        // the number of packs.
        if (false == _IsDataSetOnly)
        {
            _uiLoading.SetDownloading(0);
            _uiLoading.SetMent(StringConstants.StringConst.UnpackLoading);
            _currParcksIndex = 0;
            _uiLoading.SetLoading(0, _parcks.Count - 1);
        }

        List<string>.Enumerator enumPack = _parcks.GetEnumerator();
        // Skips "1.dat", which is downloaded but not unpacked.
        enumPack.MoveNext();
        while (enumPack.MoveNext())
        {
            _sbLocalPath.Length = Application.persistentDataPath.Length + 1;
            _sbLocalPath.Append(enumPack.Current);

            // Pack layout: an Int32 entry count, then per entry a BinaryReader string
            // (length-prefixed) holding the relative path, an Int32 byte length, and that many
            // bytes.
            using (BinaryReader br = new BinaryReader((Stream)File.Open(_sbLocalPath.ToString(), FileMode.Open)))
            {
                int fileCount = br.ReadInt32();
                for (int idx = 0; idx < fileCount; ++idx)
                {
                    _sbLocalPath.Length = Application.persistentDataPath.Length + 1;
                    _sbLocalPath.Append(br.ReadString());

                    string entryPath = _sbLocalPath.ToString();
                    int fileLength = br.ReadInt32();
                    byte[] fileBytes = br.ReadBytes((int)fileLength);

                    // Entries whose resolved path falls outside the persistent folder are skipped,
                    // but their bytes were already read, so the reader stays aligned for the next
                    // entry.
                    if (IsInsideFolder(Application.persistentDataPath, entryPath))
                    {
                        using (BinaryWriter bw = new BinaryWriter((Stream)File.Open(entryPath, FileMode.Create)))
                        {
                            bw.Write(fileBytes, 0, (int)fileLength);
                        }
                    }

                    if (false == _IsDataSetOnly && 0 <= _currParcksIndex)
                    {
                        // Measures entries started, not finished: with 50 entries, idx 25 gives
                        // 0.5 and shows 50, and the last entry shows 98, not 100.
                        float ratio = (float)idx / (float)fileCount;
                        _lastDownLoadPercent = Convert.ToInt32(ratio * 100).ToString();
                        _uiLoading.SetDownloading(Convert.ToInt32(_lastDownLoadPercent));
                    }

                    // Yields a frame per entry so the UI keeps updating while a large pack is
                    // written.
                    yield return null;
                }
            }

            if (false == _IsDataSetOnly)
            {
                // One step per finished pack, so the bar ends at the pack count set above.
                _uiLoading.SetLoading(++_currParcksIndex);
            }
            yield return null;
        }

        yield return null;

        // The callback runs before the versions are saved, and only after every pack is unpacked,
        // so a failure during unpacking leaves both undone.
        if (null != _finishAllDownloadAction)
        {
            _finishAllDownloadAction.Invoke();
            _finishAllDownloadAction = null;
        }

        // Records the server versions under the same names CheckVersion was given; these are
        // written for all packs, including those skipped as up to date and in data-only runs.
        PlayerPrefs.SetInt("sp0_animation", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_animation);
        PlayerPrefs.SetInt("sp0_background", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_background);
        PlayerPrefs.SetInt("sp0_building", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_building);
        PlayerPrefs.SetInt("sp0_camera", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_camera);
        PlayerPrefs.SetInt("sp0_effect", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_effect);
        PlayerPrefs.SetInt("sp0_monster", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_monster);
        PlayerPrefs.SetInt("sp0_npc", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_npc);
        PlayerPrefs.SetInt("sp0_pet", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_pet);
        PlayerPrefs.SetInt("sp0_player", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_player);
        PlayerPrefs.SetInt("sp0_quest", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_quest);
        PlayerPrefs.SetInt("sp0_scene", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_scene);
        PlayerPrefs.SetInt("sp0_sound", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_sound);
        PlayerPrefs.SetInt("sp0_stage", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_stage);
        PlayerPrefs.SetInt("sp0_tactic", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_tactic);
        PlayerPrefs.SetInt("sp0_texture", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp0_texture);
        PlayerPrefs.SetInt("sp1", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp1);
        PlayerPrefs.SetInt("sp2", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp2);
        PlayerPrefs.SetInt("sp3", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp3);
        PlayerPrefs.SetInt("sp4", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp4);
        PlayerPrefs.SetInt("sp5", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp5);
        PlayerPrefs.SetInt("sp6", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp6);
        PlayerPrefs.SetInt("sp7", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp7);
        PlayerPrefs.SetInt("sp8", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp8);
        PlayerPrefs.SetInt("sp9", SingletonBase<GameInfo>.Instance._versionInfo._ResourceVerionsInfo.sp9);
    }

    private static bool IsInsideFolder(string baseFolder, string path)
    {
        // Normalizes the base and forces exactly one trailing separator, so a base of "data" does
        // not match a sibling "data2" folder.
        string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // GetFullPath resolves ".." segments, so an entry like "../x" is judged by where it really
        // lands.
        string fullPath = Path.GetFullPath(path);
        // Ordinal comparison makes the check case-sensitive.
        return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
    }

    public void DeletePacks()
    {
        // Deletes every listed file, "1.dat" included, reusing the local path builder, so Setup
        // must have run first.
        List<string>.Enumerator enumFile = _parcks.GetEnumerator();
        while (enumFile.MoveNext())
        {
            _sbLocalPath.Length = Application.persistentDataPath.Length + 1;
            _sbLocalPath.Append(enumFile.Current);
            DeleteFile(_sbLocalPath.ToString());
        }
    }
}
