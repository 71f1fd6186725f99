/*
 * Plays effect sounds from a fixed pool of AudioSource components and crossfades background music
 * between two more sources, loading clips by asset bundle path key. Init must run first: it
 * creates the pool that Play searches for a free slot (no clip and no pending bundle load), while
 * Stop and Update free slots by clearing their clip. Each Audio wraps one pooled source with its
 * base volume and magnify flags. While a Magnify sound plays, the other sounds are scaled down
 * until the last Magnify sound ends. Per-key counts cap how many copies of one sound overlap.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Constants;

namespace OBTARIX
{
	//하나의 오디오 컨트롤을 위한 클래스. 
	public class Audio 
	{
		/// <summary>
		/// Flag values are powers of two so they can be combined with |=, as SetIgnoreMagnifyType
		/// does.
		/// </summary>
		public enum MagnifyType
		{
			None			= 0,
			Magnify			= 1 << 0,	// 볼륨 증폭 대상이다.
			IgnoreMagnify	= 1 << 1,	// 볼륨 증폭 대상에서 제외된다.
		}

		/// <summary>
		/// The pooled source this sound plays on; it is reused by later sounds once its clip is
		/// cleared.
		/// </summary>
		public AudioSource _audioSource;
		public int _pathKey;
		/// <summary>
		/// Base volume, before the manager's effect volume and magnify ratio are multiplied in.
		/// </summary>
		public float _volume = 1.0f;
		/// <summary>
		/// True while the bundle for _pathKey is loading; Stop then defers to Update instead of
		/// stopping at once.
		/// </summary>
		public bool _isLoadingAssetBundle;
		public MagnifyType _magnifyType;
		
		/// <summary>
		/// ratio already includes the effect volume. Sounds flagged Magnify or IgnoreMagnify keep
		/// their volume, so a Magnify sound is never dimmed by its own effect. Example: _volume 0.5
		/// and ratio 0.4 give 0.2.
		/// </summary>
		public void SetMagnify(float ratio)
		{
			if (GameUtil.IsMarked((int)_magnifyType, (int)MagnifyType.Magnify) == true)
				return;
			if (GameUtil.IsMarked((int)_magnifyType, (int)MagnifyType.IgnoreMagnify) == true)
				return;
			
			_audioSource.volume = _volume * ratio;
		}

		public bool IsMagnify()
		{
			return GameUtil.IsMarked((int)_magnifyType, (int)MagnifyType.Magnify);
		}
	}

	public class SoundManager : SingletonGameObjectBase<SoundManager> 
	{
		/// <summary>
		/// Play refuses new sounds once _playAudioList reaches this count.
		/// </summary>
		const int 						_maxAudioSource = 20;	//임의의 수치. 게임진행 중 재생중 도달할수있는 최대한의 값을 임의로 선언해 놓은 것이다.
		/// <summary>
		/// Used by AddAudioCount; three path keys there are exempt.
		/// </summary>
		const int						_maxOverlapAudio = 2;	//몇개까지 중복으로 재생가능한지의 값.

		bool							_isInit = false;		//init를 한번 했는지 체크
		AudioListener					_audioListener = null; 	//오디오 리스너

		AudioSource 					_bgm1 = null;			//배경음for크로스훼이드 1
		AudioSource 					_bgm2 = null;			//배경음for크로스훼이드 2
		bool							_fadeBGM = false;		//크로스훼이드 여부 체크
		int 							_bgm1PathKey = 0;
		int 							_bgm2PathKey = 0;
		float 							_bgmVolume = 1.0f;
		float							_effectVolume = 1.0f;
		float							_audioPitch = 1.0f;
		
		/// <summary>
		/// Filled once by Init; in this class sources are never destroyed, only cleared of their
		/// clip to mark them free.
		/// </summary>
		List<AudioSource>				_audioList = new List<AudioSource>(); 					//재생시키기 위한 보관창고
		/// <summary>
		/// Sounds whose clip has been assigned and started; sounds still waiting on a bundle are
		/// not in it.
		/// </summary>
		List<Audio>						_playAudioList = new List<Audio>();
		/// <summary>
		/// Sounds stopped while their bundle was still loading; Update stops them once the load has
		/// finished.
		/// </summary>
		HashSet<Audio>					_reserveStopAudioList = new HashSet<Audio>();
		Dictionary<int, int>			_audioCountMap = new Dictionary<int, int>();			//중복으로 재생되는 값을 체크하기 위한 저장소
		/// <summary>
		/// Path keys whose bundles Play had to load; Clear unloads each of them.
		/// </summary>
		List<int>						_assetbundles = new List<int>();
		/// <summary>
		/// Marks a slot as taken while its clip is still null during a bundle load, so Play does
		/// not hand the same source to a second sound.
		/// </summary>
		HashSet<AudioSource>			_loadingAudioSources = new HashSet<AudioSource>();		//어셋번들 로딩중인 소스
		
		SmoothCalculator 				_smoothCalcucatorBgm1 = new SmoothCalculator(); 		//오디오 볼륨 크로스훼이드
		SmoothCalculator 				_smoothCalcucatorBgm2 = new SmoothCalculator(); 		//오디오 볼륨 크로스훼이드

		/// <summary>
		/// While set, every sound started also re-applies the 0.8 ratio in PlayAudioSource.
		/// </summary>
		bool							_isMagnify = false;


		///// private functions /////	
		//개별 무시할 어사치 목록.
		protected Audio.MagnifyType SetIgnoreMagnifyType(int pathKey)
		{
			var magnifyType = Audio.MagnifyType.None;
			// Keys listed here get IgnoreMagnify and keep their volume while a Magnify sound
			// plays; any other key returns None.
			switch (pathKey)
			{
			case 454608: case 454611: case 454612: case 454614:	// If_C_003 ~ If_C_006
			case 454205:	// SBW_apc0010_E_000
			case 454206:	// SBW_apc0020_E_000
			case 454207:	// SBW_apc0030_E_000
			case 454208:	// SBW_apc0040_E_000
			case 454210:	// SBW_apc0060_E_000
			case 454509:	// S_BWipe_011
			case 454511:	// S_BWipe_013
			case 454556:	// S_QWipe_011
			case 454558:	// S_QWipe_013
			case 453827:	// PTeam_pa000_02
			case 453924:	// PTeam_wb000_04
			case 454028:	// VPT_pa000_003
			case 454225:	// SBW_wbc0020_E_001
			case 454515:	// S_BWipe_011
			case 454522:	// S_TAWipe_011
			case 454529:	// S_TAWipe_013
			case 454838:	// Cmp_da_012_Ba
				magnifyType |= Audio.MagnifyType.IgnoreMagnify;
				break;
			}
			return magnifyType;
		}

		///// public functions /////
		public void Init()
		{
			// Stops music before the one-time setup, so calling Init again halts BGM without
			// adding components.
			StopBGM();

			if (_isInit == false)
			{
				if (_audioListener == null)
					_audioListener = gameObject.AddComponent<AudioListener>();
				
				_bgm1 = gameObject.AddComponent<AudioSource>();
				_bgm1.loop = true;
				
				_bgm2 = gameObject.AddComponent<AudioSource>();
				_bgm2.loop = true;
				
				// The sources have no clip yet, so this only stores _bgmVolume.
				SetBGMVolume(GameInfo.Instance._userInfo._Bgm);
				
				//효과음을 재생시키기 위한 리스트들을 미리 담아놓고 있다.
				_audioList.Clear();
				for (int i=0; i<_maxAudioSource; ++i)
				{
					_audioList.Add(gameObject.AddComponent<AudioSource>());
				}
				
				_isInit = true;
			}
		}

		/// <summary>
		/// Returns null when the key is not positive, when 20 sounds are already playing, when no
		/// slot is free, or when the key is at its overlap limit; otherwise returns the handle to
		/// pass to Stop. The overlap count is taken only after a free slot is found.
		/// </summary>
		public Audio Play(int pathKey, float volume = 1.0f, bool isRepeat = false, Audio.MagnifyType magnifyType = Audio.MagnifyType.None)
		{
			if (pathKey > 0 && _playAudioList.Count < _maxAudioSource)
			{
				//미리 담아놓은 공간들을 추적한다.
				foreach (AudioSource audio in _audioList)
				{
					//비어있는 공간 확인. 비어있다 = clip = null
					if (audio.clip == null && _loadingAudioSources.Contains(audio) == false)
					{
						//중복 확인
						if (AddAudioCount(pathKey) == false)
							return null;

						var newAudio = new Audio();
						
						newAudio._audioSource = audio;
						newAudio._audioSource.loop = isRepeat;
						newAudio._pathKey = pathKey;
						newAudio._volume = volume;
						// Example: volume 0.5 with effect volume 0.8 starts at 0.4.
						newAudio._audioSource.volume = newAudio._volume * _effectVolume;
						newAudio._audioSource.pitch = _audioPitch;
						// Only a caller-given None falls back to the path-key table, so an
						// explicit flag wins.
						if (magnifyType == Audio.MagnifyType.None)
							magnifyType = SetIgnoreMagnifyType(pathKey);
						newAudio._magnifyType = magnifyType;
						
						// With the bundle present the clip starts at once; otherwise the slot is
						// reserved and playback starts in the load callback.
						if (SingletonGameObjectBase<AssetBundleManager>.Instance.HasAssetBundle(pathKey))
						{
							PlayAudioSource(newAudio);
						}
						else
						{
							//어셋번들 요청
							newAudio._isLoadingAssetBundle = true;
							_loadingAudioSources.Add(audio);
							SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(pathKey, delegate {
								
								// Clearing the flag first lets Update's finish check and
								// reserved-stop handling treat the sound as ready.
								newAudio._isLoadingAssetBundle = false;
								_loadingAudioSources.Remove(newAudio._audioSource);
								PlayAudioSource(newAudio);
								_assetbundles.Add(pathKey);
								
							});
						}
						
						return newAudio;
					}
				}
			}
			
			return null;
		}
		private void PlayAudioSource(Audio audio)
		{
			//어셋번들 리소스 가져오기
			audio._audioSource.clip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(audio._pathKey, "AssetBundleNoCache") as AudioClip;
			audio._audioSource.Play();
			
			_playAudioList.Add(audio);
			// A Magnify sound, or any sound started while magnify is on, re-applies the 0.8 ratio
			// to every playing sound, including this one.
			if (_isMagnify || audio.IsMagnify())
				SetMagnify(true, 0.8f);
		}
		public void Stop(Audio audio)
		{
			if (audio != null)
			{
				// A sound still loading has no clip to stop; it is queued, and Update stops it
				// after the load callback has started it.
				if (audio._isLoadingAssetBundle)
				{
					_reserveStopAudioList.Add(audio);
				}
				else
				{
					StopAudioSource(audio);
				}
			}
		}
		private void StopAudioSource(Audio audio)
		{
			// A sound already removed returns here, so a second Stop or a stale handle cannot free
			// a slot now used by another sound or decrement the count twice.
			if (_playAudioList.Remove(audio) == false)
				return;
			audio._audioSource.Stop();
			audio._audioSource.clip = null;
			audio._audioSource.loop = false;
			SubtractAudioCount(audio._pathKey);
			// Only the end of a Magnify sound can lift the reduced volume.
			if (audio.IsMagnify())
				CheckRecoveryVolume();
		}
		/// <summary>
		/// Restores ratio 1.0 only when no Magnify sound is left; one remaining keeps the reduced
		/// volume.
		/// </summary>
		private void CheckRecoveryVolume()
		{
			//사운드 볼륨 증폭 대상이 무엇보다 우선한다.
			for (int i=0, icnt=_playAudioList.Count; i<icnt; ++i)
			{
				if (_playAudioList[i].IsMagnify())
					return;
			}
			SetMagnify(false, 1.0f);
		}
		/// <summary>
		/// Example: effect volume 0.5, ratio 0.8 and base 1.0 give 0.4; ratio 1.0 gives 0.5 back.
		/// </summary>
		private void SetMagnify(bool onoff, float ratio)
		{
			_isMagnify = onoff;
			for (int i=0, icnt=_playAudioList.Count; i<icnt; ++i)
			{
				_playAudioList[i].SetMagnify(_effectVolume * ratio);
			}
		}
		
		//BGM
		public void PlayBGM(uint pathKey, float fadeTime = 4f, bool isLoop = true)
		{
			PlayBGM((int)pathKey, fadeTime, isLoop);
		}

		/// <summary>
		/// Loads the new track into _bgm2 and fades it in while _bgm1 fades out; Update swaps the
		/// two when both fades finish. Requesting the key already on _bgm1 does nothing.
		/// </summary>
		public void PlayBGM(int pathKey, float fadeTime = 4f, bool isLoop = true)
		{
			if (_bgm1PathKey == pathKey)
				return;

			// A track still fading in on _bgm2 is stopped so the new request replaces it.
			if (_bgm2.clip != null)
				_bgm2.Stop();
            
            SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(pathKey, delegate() 
            {
                // Runs in the load callback, so the track starts only after its bundle is loaded;
                // a null clip changes nothing.
                _bgm2.clip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, "AssetBundleNoCache") as AudioClip;
                if( _bgm2.clip != null)
                {
                    _bgm2.volume = 0f;
                    _bgm2.Play();
                    _bgm2.loop = isLoop;

                    _bgm2PathKey = pathKey;

                    _fadeBGM = true;
                    // _bgm1 fades from the BGM volume to 0 while _bgm2 rises from 0 to it.
                    _smoothCalcucatorBgm1.Init(_bgmVolume, 0f, 1f);
                    _smoothCalcucatorBgm2.Init( 0f, _bgmVolume, 1f);
                }
            });
		
		}
		/// <summary>
		/// Stops both music sources but keeps their clips and path keys.
		/// </summary>
		private void StopBGM()
		{
			if( _bgm1 != null )
			{
				if( _bgm1.clip != null )
				{
					_bgm1.Stop();
				}
			}

            if( _bgm2 != null )
            {
				if( _bgm2.clip != null )
				{
					_bgm2.Stop();
				}
            }
		}

		/// <summary>
		/// Sounds started later take _audioPitch in Play; only current sounds with a clip change
		/// here.
		/// </summary>
		public void SetPitch( float pitch = 1.0f )
		{
			_audioPitch = pitch;
			
			foreach (Audio audio in _playAudioList)
			{
				if(audio._audioSource.clip != null)
				{
					audio._audioSource.pitch = pitch;
				}
			}
		}

		/// <summary>
		/// Returns false once a key has _maxOverlapAudio copies playing or loading; three listed
		/// keys are exempt. Example: a key at count 2 is refused, one at count 1 rises to 2.
		/// </summary>
		private bool AddAudioCount(int pathKey)
		{
			if (_audioCountMap.ContainsKey(pathKey))
			{
				int count = _audioCountMap[pathKey];
				if (count < _maxOverlapAudio || pathKey == 454550	// Sound_BraveTile_SelectAddSe
				 || pathKey == 454528	// Se_MoveNumberSound
				 || pathKey == 454530)	// Se_StopNumberSound
				{
					_audioCountMap[pathKey] = ++count; 
				}
				else
				{
					return false;	// 계속추가할 경우 사운드 겹침현상 발생. 최대횟수로 제한해서 막는다.
				}
			}
			else
			{
				_audioCountMap.Add(pathKey, 1);
			}
			return true;
		}
		/// <summary>
		/// Removes the entry when the last copy stops, so the map holds only keys with at least one
		/// copy.
		/// </summary>
		private void SubtractAudioCount(int pathKey)
		{
			if (_audioCountMap.ContainsKey(pathKey))
			{
				int count = _audioCountMap[pathKey];
				if (count == 1)
				{
					_audioCountMap.Remove(pathKey);
				}
				else
				{
					_audioCountMap[pathKey] = --count;
				}
			}
		}
		private void Update()
		{	
			//bgm크로스훼이드
			if (_fadeBGM)
			{
				_smoothCalcucatorBgm1.Update(Time.deltaTime, 0.01f);
				_smoothCalcucatorBgm2.Update(Time.deltaTime, 0.01f);
				
				// When _bgm1 has no clip, only _bgm2 is faded.
				if (_bgm1.clip != null)
					_bgm1.volume = _smoothCalcucatorBgm1.currentValue;
				_bgm2.volume = _smoothCalcucatorBgm2.currentValue;
				
				// 계산식에서의 오차가 있을 수 있으니 williCount를 살짝 남겨둔다.
				if (_smoothCalcucatorBgm1.finishSmooth && _smoothCalcucatorBgm2.finishSmooth)
				{
					//bgm1의 곡을 끝낸다.
					_bgm1.Stop();
					// After the swap this cleared source becomes _bgm2, ready for the next
					// PlayBGM.
					_bgm1.clip = null;
					
					//bgm1과 2를 변경해준다.
					var swapBgm = _bgm1;
					_bgm1 = _bgm2;
					_bgm2 = swapBgm;

					// Runs before the keys shift, so the unloaded bundle is the track just faded
					// out; 0 means there was none.
					if (_bgm1PathKey != 0)
						SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(_bgm1PathKey, true);

					//trueid또한 변경해준다
					_bgm1PathKey = _bgm2PathKey;
					_bgm2PathKey = 0;
					
					_fadeBGM = false;
				}
			}
			
			//음악 다끝났는지 체크
			foreach (Audio audio in _playAudioList)
			{
				if (audio._isLoadingAssetBundle)
					continue;
				
				// Handles one finished sound per frame and breaks, since removing from the list
				// inside the foreach would invalidate its enumerator.
				if (audio._audioSource.isPlaying == false)
				{
					StopAudioSource(audio);
					break;
				}
			}

			//delayPlay
			foreach (Audio audio in _reserveStopAudioList)
			{
				// Stops one ready sound per frame and breaks for the same enumerator reason.
				if (audio._isLoadingAssetBundle)
					continue;
				
				StopAudioSource(audio);
				_reserveStopAudioList.Remove(audio);
				break;
			}
		}
		/// <summary>
		/// Stops every pooled source, unloads each bundle recorded by Play and resets the
		/// bookkeeping; BGM sources are untouched.
		/// </summary>
		public void Clear()
		{
			int count = _audioList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (_audioList[i].clip != null)
				{
					_audioList[i].Stop();
					_audioList[i].clip = null;
					_audioList[i].loop = false;
				}
			}

			count = _assetbundles.Count;
			for (int i = 0; i < count; ++i)
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(_assetbundles[i], true);
			}
			
			_playAudioList.Clear();
			_audioCountMap.Clear();
			_reserveStopAudioList.Clear();
		}
		/// <summary>
		/// Counts started sounds only, not those still loading.
		/// </summary>
		public int GetPlayingCount()
		{
			return _playAudioList.Count;
		}
		/// <summary>
		/// Only sources holding a clip take the value at once; later crossfades start from
		/// _bgmVolume.
		/// </summary>
		public void SetBGMVolume(float volume)
		{
			_bgmVolume = volume;
			if (_bgm1 != null && _bgm1.clip != null)
				_bgm1.volume = _bgmVolume;
			if (_bgm2 != null && _bgm2.clip != null)
				_bgm2.volume = _bgmVolume;
		}
		/// <summary>
		/// Sets each started sound to its base volume times the new effect volume.
		/// </summary>
		public void SetEffectSoundVolume(float volume)
		{
			_effectVolume = volume;
			
			foreach (Audio audio in _playAudioList)
			{
				if(audio._audioSource.clip != null)
				{
					audio._audioSource.volume = audio._volume * _effectVolume;
				}
			}
		}
	}    
}
