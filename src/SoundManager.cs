/*
 * Keeps one persistent audio object that plays looping background music on a single, lazily
 * created AudioSource and short effects on a small pool of AudioSources, looking up clips by their
 * asset name. The first instance to wake becomes the static singleton and survives scene loads.
 * Each later instance passes its clip lists and follow target to that singleton and then destroys
 * its own game object. Volumes and on/off flags are read from and written to PlayerPrefs only when
 * loadSoundSettings or saveSoundSettings is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	public Transform objectToFollow;
	
	/// <summary>
	/// The transform that Update actually follows; every Awake copies objectToFollow into the
	/// singleton's field.
	/// </summary>
	private Transform stockObjectToFollow;

	public List<AudioClip> musicSounds;
	public List<AudioClip> effectSounds;

	/// <summary>
	/// Name-keyed lookups rebuilt from the public lists on every Awake, so duplicate clip names
	/// make Add throw.
	/// </summary>
	private Dictionary<string, AudioClip> stockMusicSounds;
	private Dictionary<string, AudioClip> stockEffectSounds;

	private AudioSource musicSoundSource;
	/// <summary>
	/// Effect sources created on demand by getFirstAvailableEffectSource, never more than
	/// maxSoundEffectAudioSource of them.
	/// </summary>
	private List<AudioSource> effectSoundSources;

	private float backgroundMusicVolume;
	private float soundEffectVolume;
	private int maxSoundEffectAudioSource = 5;

	private bool enableBackgroundMusic = true;
	private bool enableSoundEffect = true;

	/// <summary>
	/// Set once by oneTimeInitialize; getSingleton returns null before any instance has woken.
	/// </summary>
	private static SoundManager soundManager = null;

	public SoundManager() {
	}

	public static SoundManager getSingleton() {
		return soundManager;
	}

	void Awake() {
		if (soundManager == null) {
			oneTimeInitialize();
		}

		soundManager.stockObjectToFollow = objectToFollow;
		soundManager.objectToFollow = objectToFollow;

		// Cleared before refilling so the singleton holds only the clips of the most recently
		// woken instance.
		soundManager.stockMusicSounds.Clear();
		foreach (AudioClip sound in musicSounds) {
			soundManager.stockMusicSounds.Add(sound.name, sound);
		}
		soundManager.musicSounds = musicSounds;

		soundManager.stockEffectSounds.Clear();
		foreach (AudioClip sound in effectSounds) {
			soundManager.stockEffectSounds.Add(sound.name, sound);
		}
		soundManager.effectSounds = effectSounds;

		// Duplicates are destroyed only after their clips and target have been copied across.
		if (soundManager != this) {
			Destroy(gameObject);
		}
	}

	public void Start () {
		// do nothing.
	}
	
	// Update is called once per frame
	public void Update () {
		// Moving this object also moves every AudioSource added to it, since they are components
		// of the same game object.
		if (stockObjectToFollow != null) {
			transform.position = stockObjectToFollow.position;
		}
	}

	void oneTimeInitialize() {
		// Assigned first so that the rest of Awake, which goes through soundManager, works on this
		// instance.
		soundManager = this;

		DontDestroyOnLoad(gameObject);

		stockMusicSounds = new Dictionary<string, AudioClip>();
		stockEffectSounds = new Dictionary<string, AudioClip>();

		effectSoundSources = new List<AudioSource>();
		
		// Runs before any AudioSource exists, so the setters only store values here.
		loadSoundSettings();
	}

	public void loadSoundSettings() {
		setBackgroundMusicVolume(PlayerPrefs.GetFloat("bgmVol", 1.0f));
		setSoundEffectVolume(PlayerPrefs.GetFloat("sfxVol", 1.0f));
		// A missing key reads as enabled, and any positive stored int counts as on.
		setEnableBackgroundMusic(PlayerPrefs.GetInt("bgmOn", 1) > 0 ? true : false);
		setEnableSoundEffect(PlayerPrefs.GetInt("sfxOn", 1) > 0 ? true : false);
	}
	
	public void saveSoundSettings() {
		PlayerPrefs.SetFloat("bgmVol", getBackgroundMusicVolume());
		PlayerPrefs.SetFloat("sfxVol", getSoundEffectVolume());
		PlayerPrefs.SetInt("bgmOn", isBackgroundMusicEnable() ? 1 : 0);
		PlayerPrefs.SetInt("sfxOn", isSoundEffectEnable() ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	// Background music.
	public void playDelayedBackgroundMusic(string musicName, float delayBeforePlay) {
		playBackgroundMusic(musicName, delayBeforePlay);
	}
	
	public void playBackgroundMusic(string musicName) {
		playBackgroundMusic(musicName, 0f);
	}

	void playBackgroundMusic(string musicName, float delayBeforePlay) {
		// Created on first use, so its volume is copied once here and afterwards updated only
		// through setBackgroundMusicVolume.
		if (musicSoundSource == null) {
			musicSoundSource = gameObject.AddComponent<AudioSource>();
			musicSoundSource.loop = true;
			musicSoundSource.volume = backgroundMusicVolume;
		}

		// An unknown name throws KeyNotFoundException here, unlike effects, which log a warning
		// and skip.
		if (musicSoundSource.clip == null || musicSoundSource.clip.name != musicName) {
			musicSoundSource.clip = stockMusicSounds[musicName];
		}

		// When music is disabled, the clip is still assigned but not started, so a later
		// setEnableBackgroundMusic(true) resumes it.
		if (isBackgroundMusicEnable() && !musicSoundSource.isPlaying) {
			if (delayBeforePlay > 0f) {
				musicSoundSource.PlayDelayed(delayBeforePlay);
			} else {
				musicSoundSource.Play();
			}
		}
	}

	public void pauseBackgroundMusic() {
		if (isBackgroundMusicEnable() && (musicSoundSource != null) && musicSoundSource.isPlaying) {
			musicSoundSource.Pause();
		}
	}

	public void resumeBackgroundMusic() {
		if (isBackgroundMusicEnable() && (musicSoundSource != null) && !musicSoundSource.isPlaying) {
			musicSoundSource.Play();
		}
	}

	public void stopBackgroundMusic() {
		if (isBackgroundMusicEnable() && musicSoundSource != null) {
			musicSoundSource.Stop();
		}
	}

	public void setBackgroundMusicVolume(float volume) {
		if (backgroundMusicVolume != volume) {
			backgroundMusicVolume = volume;
			if (musicSoundSource != null) {
				musicSoundSource.volume = volume;
			}
		}
	}

	public float getBackgroundMusicVolume() {
		return backgroundMusicVolume;
	}

	public void setEnableBackgroundMusic(bool enable) {
		// Order matters because pause and resume both check the flag: pause runs while the flag is
		// still true, and resume runs only after it is set true.
		if (isBackgroundMusicEnable() != enable) {
			if (!enable) {
				pauseBackgroundMusic();
				enableBackgroundMusic = enable;
			} else {
				enableBackgroundMusic = enable;
				resumeBackgroundMusic();
			}
		}
	}

	public bool isBackgroundMusicEnable() {
		return enableBackgroundMusic;
	}

	// Sound effects.
	public void playSoundEffect(string effectName) {
		playSoundEffect(effectName, false, 1.0f, 0f);
	}

	public void playSoundEffect(string effectName, bool loop) {
		playSoundEffect(effectName, loop, 1f, 0f);
	}

	public void playSoundEffect(string effectName, float volumeMultiplier) {
		playSoundEffect(effectName, false, volumeMultiplier, 0f);
	}

	public void playDelayedSoundEffect(string effectName, float delayBeforePlay) {
		playSoundEffect(effectName, false, 1f, delayBeforePlay);
	}
	
	/// <summary>
	/// The effective volume is the global effect volume times the multiplier, for example 0.8 × 0.5
	/// = 0.4. If the pool is full and every source is playing, the call does nothing.
	/// </summary>
	public void playSoundEffect(string effectName, bool loop, float volumeMultiplier, float delayBeforePlay) {
		if (isSoundEffectEnable()) {
			AudioSource tempSoundSource = getFirstAvailableEffectSource();
			if (tempSoundSource != null) {
				// Reuses the source's current clip when the name already matches, which avoids a
				// dictionary lookup.
				if (tempSoundSource.clip == null || tempSoundSource.clip.name != effectName) {
					if (stockEffectSounds.ContainsKey(effectName)) {
						tempSoundSource.clip = stockEffectSounds[effectName];
					} else {
						Debug.LogWarning("SoundManager.playSoundEffect: Not found sound effect name " + effectName + ", skip this sound.");
						return;
					}
				}
				
				tempSoundSource.loop = loop;
				tempSoundSource.volume = soundEffectVolume * volumeMultiplier;
				if (!tempSoundSource.isPlaying) {
					if (delayBeforePlay > 0f) {
						tempSoundSource.PlayDelayed(delayBeforePlay);
					} else {
						tempSoundSource.Play();
					}
				}
			}
		}
	}

	public void playSoundEffectIfNotExist(string effectName) {
		playSoundEffectIfNotExist(effectName, false);
	}

	public void playSoundEffectIfNotExist(string effectName, bool loop) {
		if (isSoundEffectEnable()) {
			AudioSource matchSoundSource = findFirstMatchEffectSource(effectName);
			// An effect already playing is not started twice; only its loop flag is updated.
			if (matchSoundSource != null) {
				matchSoundSource.loop = loop;
			} else {
				playSoundEffect(effectName, loop, 1.0f, 0f);
			}
		}
	}

	public void playSoundEffectIfNotExist(string effectName, float delayBeforePlay) {
		// There is no enabled check here, but playSoundEffect checks the flag itself.
		AudioSource matchSoundSource = findFirstMatchEffectSource(effectName);
		if (matchSoundSource == null) {
			playSoundEffect(effectName, false, 1f, delayBeforePlay);
		}
	}

	public void stopSoundEffect(string effectName) {
		if (isSoundEffectEnable()) {
			AudioSource matchSoundSource = findFirstMatchEffectSource(effectName);
			if (matchSoundSource != null) {
				matchSoundSource.Stop();
			}
		}
	}

	/// <summary>
	/// Stops every source playing this clip, whereas stopSoundEffect stops only the first match.
	/// </summary>
	public void stopAllSoundEffects(string effectName) {
		if (isSoundEffectEnable()) {
			foreach (AudioSource tempSoundSource in effectSoundSources) {
				if (tempSoundSource.isPlaying && tempSoundSource.clip != null && tempSoundSource.clip.name == effectName) {
					tempSoundSource.Stop();
				}
			}
		}
	}

	public void stopAllSoundEffects() {
		if (isSoundEffectEnable()) {
			foreach (AudioSource tempSoundSource in effectSoundSources) {
				if (tempSoundSource.isPlaying && tempSoundSource.clip != null) {
					tempSoundSource.Stop();
				}
			}
		}
	}

	public void stopAllLoopSoundEffects() {
		if (isSoundEffectEnable()) {
			foreach (AudioSource tempSoundSource in effectSoundSources) {
				if (tempSoundSource.isPlaying && tempSoundSource.loop == true) {
					tempSoundSource.Stop();
				}
			}
		}
	}

	public void setSoundEffectVolume(float volume) {
		if (soundEffectVolume != volume) {
			soundEffectVolume = volume;
			// Writes the raw volume to each pooled source, replacing any per-play multiplier
			// already applied.
			foreach (AudioSource tempSoundSource in effectSoundSources) {
				tempSoundSource.volume = volume;
			}
		}
	}

	public float getSoundEffectVolume() {
		return soundEffectVolume;
	}

	public void setEnableSoundEffect(bool enable) {
		if (isSoundEffectEnable() != enable) {
			// Sources are stopped while the flag is still true, because stopAllSoundEffects checks
			// it.
			if (!enable) {
				stopAllSoundEffects();
			}
			enableSoundEffect = enable;
		}
	}

	public bool isSoundEffectEnable() {
		return enableSoundEffect;
	}

	AudioSource getFirstAvailableEffectSource() {
		// An idle source is reused first, so the pool grows only when every existing source is
		// playing.
		foreach (AudioSource tempSoundSource in effectSoundSources) {
			if (!tempSoundSource.isPlaying) {
				return tempSoundSource;
			}
		}

		// With the default maximum of 5, a sixth simultaneous effect gets null.
		if (effectSoundSources.Count < maxSoundEffectAudioSource) {
			AudioSource tempSoundSource = gameObject.AddComponent<AudioSource>();
			tempSoundSource.playOnAwake = false;
			effectSoundSources.Add(tempSoundSource);
			return tempSoundSource;
		}

		return null;
	}

	AudioSource findFirstMatchEffectSource(string effectName) {
		foreach (AudioSource tempSoundSource in effectSoundSources) {
			if (tempSoundSource.isPlaying && tempSoundSource.clip != null && tempSoundSource.clip.name == effectName) {
				return tempSoundSource;
			}
		}
		return null;
	}

	// Properties.
	public void setMaxSoundEffectAudioSource(int value) {
		// Lowering the limit does not stop sources that are already playing, except those removed
		// below.
		maxSoundEffectAudioSource = value;

		// Remove the extra AudioSource if we reduce the value.
		if (effectSoundSources.Count > value) {
			int count = effectSoundSources.Count;
			// Removes from the end, using indices taken from the original count. For example,
			// count 7 and value 5 removes index 6 and then index 5. Destroy removes each component
			// at the end of the frame, but it leaves the pool at once.
			for (int i = 0; i < count - value; i ++) {
				AudioSource src = effectSoundSources[count - 1 - i];
				Destroy(src);
				effectSoundSources.Remove(src);
			}
		}
	}

	public int getMaxSoundEffectAudioSource() {
		return maxSoundEffectAudioSource;
	}
}
