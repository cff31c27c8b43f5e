/*
 * Loads audio clips by resource path through coroutines, caching loaded clips and remembering
 * paths that failed to load. It then plays them either as one looping background track or as short
 * effects on throwaway GameObjects. Volume and enable settings are clamped and pushed to the
 * background source and to sources registered with addSceneSound; effects created by playSound
 * read the settings only when they start. Callers that need a result pass a CoroutineParam, whose
 * param field the coroutine fills when it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.Utils;

public class SoundManager:Client.Utils.Singleton<SoundManager>
{
	private AudioSource _backgroundMusic; //背景音乐

	private float _soundVolume = 1.0f; //声音音效大小(不包括背景音乐)
	private float _musicVolume = 1.0f; //背景音乐大小

	private bool _soundEnable = true;
	private bool _musicEnable = true;

	/// <summary>关闭当前Scene之后删除这个数组</summary>
	private List<AudioSource> mSceneSounds = new List< AudioSource >();
	/// <summary>没有找到的资源</summary>
	private List<string> _emptySounds = new List<string>();
	/// <summary>通过路径加载存取的声音</summary>
	private Dictionary<string, AudioClip> _sounds = new Dictionary<string, AudioClip>();
	/// <summary>根据Sound加载的声音</summary>
	private Dictionary<SOUND, string> _uiSounds = new Dictionary<SOUND, string>();

	/// <summary>
	/// Only COLLECT and READY have paths; the SOUND overloads that check the map do nothing for any
	/// other value.
	/// </summary>
	public SoundManager()
	{
		_uiSounds.Clear ();
		_uiSounds.Add (SOUND.COLLECT, "Sound/CollectSound");
		_uiSounds.Add (SOUND.READY, "Sound/ReadySound");
	}

	/// <summary>
	/// 控制对象声音大小,可以敲到每次修改都改变场景中对象声音大小
	/// </summary>
	public float soundVolume
	{
		get
		{
			return this._soundVolume;
		}
		set
		{
			this._soundVolume = value;
			// Clamped to 0..1, so 1.5 becomes 1 and -0.2 becomes 0.
			if(_soundVolume>1.0f)
			{
				this._soundVolume = 1.0f;
			}
			else
			{
				if(_soundVolume<0.0f)
				{
					this._soundVolume = 0.0f;
				}
			};
			// Removes null entries one at a time until Remove returns false, so the loop below
			// never reads a null entry.
			while(mSceneSounds.Remove(null)){}
			foreach (AudioSource soundSource in mSceneSounds)
			{	             		
				soundSource.volume = this._soundVolume;
			}
		}
	}

	/// <summary>
	/// 控制背景音乐声音大小
	/// </summary>
	public float musicVolume
	{
		get
		{
			return this._musicVolume;
		}
		set
		{
			if(_musicVolume == value)
			{
				return;
			}
			
			this._musicVolume = value;
			if(_musicVolume>1.0f)
			{
				this._musicVolume = 1.0f;
			}else
			{
				if(_musicVolume<0.0f)
				{
					this._musicVolume = 0.0f;
				}
			}; 	
			
			if(this._backgroundMusic!=null)
			{
				this._backgroundMusic.volume = this._musicVolume;
			}
		}
	}

	public bool soundEnable
	{
		get
		{
			return _soundEnable;
		}
		set
		{
			// Muting only reaches registered scene sounds; while disabled, playSound_impl skips
			// new effects entirely instead of muting them.
			if(_soundEnable == value)
				return;
			
			this._soundEnable = value;
			while(mSceneSounds.Remove(null)){}
			foreach (AudioSource soundSource in mSceneSounds)
			{
				soundSource.mute = !this._soundEnable;
			}
		}
	}
	
	public bool musicEnable
	{
		get
		{
			return _musicEnable;
		}
		set
		{
			if(_musicEnable == value)
				return;
			
			this._musicEnable = value;
			if(this._backgroundMusic!=null)
			{
				this._backgroundMusic.mute = !this._musicEnable;
			}
		}
	}
	
	/// <summary>
	/// Emptying _emptySounds lets previously failed paths be loaded again; the background source
	/// and the SOUND map are left as they are.
	/// </summary>
	public void Clear()
	{
		mSceneSounds.Clear ();
		_sounds.Clear ();
		_emptySounds.Clear ();
	}
	
	/// <summary>
	/// 添加一个音效到场景音效列表中,当前Scene关闭,这些音效将会自动被删除
	/// </summary>
	/// <param name="sound">
	/// A <see cref="AudioSource"/>
	/// </param>
	public void addSceneSound(AudioSource sound)
	{
		if (sound == null) {
			return;
		}
		// Current settings are applied on registration so the source matches the others, and
		// Contains keeps a source from being listed twice.
		sound.mute = ! this._soundEnable;
		sound.volume = this._soundVolume;
		if (!mSceneSounds.Contains (sound)) {
			mSceneSounds.Add (sound);	
		}
	}
	
	private Coroutine getSound(string sound,CoroutineParam param)
	{
		return Common.StartCoroutine (getSound_impl (sound,param));
	}
	
	private IEnumerator getSound_impl(string sound,CoroutineParam param)
	{
		// param.param is only written on success, so an empty path, a path known to fail or a
		// failed load leaves it untouched.
		if(String.IsNullOrEmpty(sound))
			yield break;

		if(_emptySounds.Contains(sound))
		{
			LogManager.GetInstance().error("Sound [{0}] is null",sound);
			yield break;
		}
		AudioClip audio = null;
		if(_sounds.ContainsKey(sound))
		{
			audio = _sounds[sound];
		}else
		{
			CoroutineParam audioParam = new CoroutineParam();
			yield return ResourceManager.GetInstance().LoadResource(sound,audioParam);
			audio = (AudioClip)audioParam.param;
			if(audio == null)
			{
				_emptySounds.Add(sound);
				yield break;
			}

			// Checked again because another load of the same path may have cached it during the
			// yield, and Dictionary.Add throws on a duplicate key.
			if(!_sounds.ContainsKey(sound))
			{
				_sounds.Add(sound,audio);
			}
		}
		param.param = audio;
	}

	/// <summary>
	/// 设置场景背景音乐
	/// </summary>
	/// <param name="sound">背景音乐资源路径</param>
	public void SetBackgroundMusic(string sound)
	{
		Common.StartCoroutine (SetBackgroundMusic_impl (sound));
	}
	
	private IEnumerator SetBackgroundMusic_impl(string sound)
	{
		CoroutineParam param = new CoroutineParam ();
		yield return getSound (sound, param);
		AudioClip audio = (AudioClip)param.param;
		// When no clip loads, the current background music keeps playing.
		if(audio == null)
			yield break;

		if(this._backgroundMusic!=null)
		{
			// The old music GameObject is destroyed so only one background source exists.
			UnityEngine.Object.Destroy(this._backgroundMusic.gameObject);
		}
		
		GameObject myMusicObject  = new GameObject("BackgroundMusic");
		this._backgroundMusic = Common.AddComponent<AudioSource>(myMusicObject);
		this._backgroundMusic.rolloffMode = AudioRolloffMode.Linear;
		this._backgroundMusic.clip = audio;
		this._backgroundMusic.volume = musicVolume;
		this._backgroundMusic.loop = true;
		this._backgroundMusic.mute = !this._musicEnable;
		this._backgroundMusic.Play();
	}
	
	/// <summary>
	/// 播放声音 默认是不吸附2d音效
	/// </summary>
	/// <param name="sound">播放的声音</param>
	public void playSound(SOUND sound)
	{
		if (!_uiSounds.ContainsKey (sound)) {
			return;		
		}
		playSound (_uiSounds[sound], null);
	}
	
	/// <summary>
	/// 播放声音 根据对象位置播放声音
	/// </summary>
	/// <param name="sound">播放的声音</param>
	/// <param name="gameObject">对象</param>
	public void playSound(SOUND sound,GameObject gameObject)
	{
		if (!_uiSounds.ContainsKey (sound)) {
			return;		
		}
		playSound (_uiSounds[sound], gameObject);
	}
	
	/// <summary>
	/// 播放声音
	/// </summary>
	/// <param name="sound">播放的声音。口令音效</param>
	public void playSound(string sound,GameObject gameObject)
	{
		Common.StartCoroutine (playSound_impl (sound, gameObject, false, 0, null));
	}
	
	public Coroutine playSound(SOUND sound,GameObject gameObject,bool isLoop,float destoryTime,CoroutineParam param)
	{
		// Indexes the map directly, so a SOUND without a path throws KeyNotFoundException instead
		// of being ignored.
		return Common.StartCoroutine (playSound_impl (_uiSounds[sound], gameObject, isLoop, destoryTime, param));
	}
	
	private IEnumerator playSound_impl(string sound,GameObject gameObject,bool isLoop,float destoryTime,CoroutineParam param)
	{
		CoroutineParam soun_param = new CoroutineParam ();
		yield return getSound (sound, soun_param);
		AudioClip audio = (AudioClip)soun_param.param;
		if(audio == null || !this.soundEnable)
			yield break;

		GameObject soundObject = new GameObject("Sound");
		if(gameObject!=null)
		{
			Common.AddChild(gameObject, soundObject);
		}
		
		AudioSource audioSource = Common.AddComponent<AudioSource>(soundObject);
		audioSource.loop = isLoop;
		audioSource.clip = audio;
		audioSource.volume = soundVolume;
		audioSource.Play();
		
		// A clip 2.5 seconds long with destoryTime 0 is destroyed after 2.6 seconds; a positive
		// destoryTime overrides this, which also limits how long a looping clip plays.
		float playtime = destoryTime <= 0?(audio.length +0.1f):destoryTime;
		GameObject.Destroy(soundObject, playtime);
		// The created object is returned through param so the caller can destroy it earlier.
		if(param != null)
			param.param = soundObject;
	}
}
