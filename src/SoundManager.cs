using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kept across scenes. Each clip name gets its own AudioSource; BGM and looping sounds have one
/// channel per BGMType so a new one replaces the old. Sound files are not shipped, so a clip is a
/// blank placeholder carrying its name.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	public enum BGMType
	{
		Primary,
	}

	private Dictionary<string, AudioSource> mSources = new Dictionary<string, AudioSource>();
	private AudioSource[] mBGMChannel = new AudioSource[System.Enum.GetValues(typeof(BGMType)).Length];
	private AudioSource[] mLoopSEChannel = new AudioSource[System.Enum.GetValues(typeof(BGMType)).Length];
	private float mBGMVolume = 1f;
	private float mSEVolume = 1f;

	void Awake()
	{
		if( this != Instance )
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		BGMVolume = Singleton<GameManager>.Instance.BGMVolume;
		SEVolume = Singleton<GameManager>.Instance.SEVolume;
	}

	public float BGMVolume
	{
		set
		{
			mBGMVolume = value;
			foreach(AudioSource source in mBGMChannel)
			{
				if(source != null) source.volume = value;
			}
		}
	}

	public float SEVolume
	{
		set
		{
			mSEVolume = value;
			foreach(AudioSource source in mSources.Values)
			{
				if(System.Array.IndexOf(mBGMChannel, source) < 0) source.volume = value;
			}
		}
	}

	public void PlayBGM(string name, BGMType type)
	{
		PlayOnChannel(mBGMChannel, name, type, mBGMVolume);
	}

	/// <summary>
	/// A looping sound effect (ambience) on the given channel, at the SE volume.
	/// </summary>
	public void PlaySE(string name, BGMType type)
	{
		PlayOnChannel(mLoopSEChannel, name, type, mSEVolume);
	}

	public void PlaySE(string name)
	{
		AudioSource source = GetSource(name);
		source.loop = false;
		source.volume = mSEVolume;
		source.Play();
	}

	private void PlayOnChannel(AudioSource[] channel, string name, BGMType type, float volume)
	{
		AudioSource source = GetSource(name);
		if(channel[(int)type] != null && channel[(int)type] != source)
		{
			channel[(int)type].Stop();
		}
		channel[(int)type] = source;
		source.loop = true;
		source.volume = volume;
		source.Play();
	}

	private AudioSource GetSource(string name)
	{
		AudioSource source;
		if(!mSources.TryGetValue(name, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.clip = AudioClip.Create(name, 1, 1, 44100, false);
			mSources.Add(name, source);
		}
		return source;
	}
}
