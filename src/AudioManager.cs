/*
 * Plays sound effects and two looping beds, heartbeat and crowd, through AudioSource children of
 * one scene object reached by a static instance. init fills a clip table and reads the stored mute
 * flag before any sound is played. One-shot sounds from play wait in newSources, move to sources
 * once seen playing, and Update returns them to a stack for reuse when they stop. The two looping
 * sources stay in their own fields and are never pooled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
	private static AudioManager _instance;

	public AudioClip ballBounce;
	public AudioClip buttonPress;
	public AudioClip dominated;
	public AudioClip crowdBackground;
	public AudioClip crowdBoo;
	public AudioClip crowdGoal;
	public AudioClip crowdGoal2;
	public AudioClip crowdNearMiss;
	public AudioClip crowdSpecial;
	public AudioClip heartbeat;
	public AudioClip ballHitPost;
	public AudioClip ballHitNet;
	public AudioClip ballKick;
	public AudioClip ballAirSwing;
	public AudioClip ballPass;
	public AudioClip ballHitDefender;
	public AudioClip refereeWhistle;
	
	/// <summary>
	/// Indexed by the integer value of an AudioIds member; init gives every entry a clip and a base
	/// volume of 1.
	/// </summary>
	private AudioObject[] audioList;
	
	private List<AudioSource> sources = new List<AudioSource>();
	/// <summary>
	/// Sources started by play; Update checks a source for having finished only after it has
	/// reported playing and moved to sources, so a source is not recycled before it starts.
	/// </summary>
	private List<AudioSource> newSources = new List<AudioSource>();
	private Stack<AudioSource> cache = new Stack<AudioSource>();

	private AudioSource heartbeatSource;
	private AudioSource crowdSource;

	private bool isMuted;
	
	private struct AudioObject {
		public AudioClip clip;
		public float volume;
		
		public AudioObject(AudioClip clip, float volume) {
			this.clip = clip;
			this.volume = volume;
		}
	}

	public static AudioManager instance {
		get {
			// Covers callers that arrive before Awake has set the instance; the lookup is by the
			// object name AudioManager, so the scene object must carry that name and this
			// component.
			if (_instance == null) {
				_instance = GameObject.Find("AudioManager").GetComponent<AudioManager>();
				_instance.init();
			}
			return _instance;
		}
	}

	void Awake() {
		_instance = this;
		_instance.init();
	}

	void OnDestroy() {
		if (_instance == this) {
			_instance = null;
		}
	}
	
	public void init() {
		this.isMuted = SettingsStore.retrieveSetting<int>(SettingsIds.isMuted) == 1;

		audioList = new AudioObject[17];
		audioList[(int)AudioIds.ballBounce] = new AudioObject(ballBounce, 1f);
		audioList[(int)AudioIds.buttonPress] = new AudioObject(buttonPress, 1f);
		audioList[(int)AudioIds.crowdBackground] = new AudioObject(crowdBackground, 1f);
		audioList[(int)AudioIds.crowdBoo] = new AudioObject(crowdBoo, 1f);
		audioList[(int)AudioIds.crowdGoal] = new AudioObject(crowdGoal, 1f);
		audioList[(int)AudioIds.crowdGoal2] = new AudioObject(crowdGoal2, 1f);
		audioList[(int)AudioIds.crowdSpecial] = new AudioObject(crowdSpecial, 1f);
		audioList[(int)AudioIds.crowdNearMiss] = new AudioObject(crowdNearMiss, 1f);
		audioList[(int)AudioIds.dominated] = new AudioObject(dominated, 1f);
		audioList[(int)AudioIds.heartbeat] = new AudioObject(heartbeat, 1f);
		audioList[(int)AudioIds.ballHitPost] = new AudioObject(ballHitPost, 1f);
		audioList[(int)AudioIds.ballHitNet] = new AudioObject(ballHitNet, 1f);
		audioList[(int)AudioIds.ballKick] = new AudioObject(ballKick, 1f);
		audioList[(int)AudioIds.ballAirSwing] = new AudioObject(ballAirSwing, 1f);
		audioList[(int)AudioIds.ballPass] = new AudioObject(ballPass, 1f);
		audioList[(int)AudioIds.ballHitDefender] = new AudioObject(ballHitDefender, 1f);
		audioList[(int)AudioIds.refereeWhistle] = new AudioObject(refereeWhistle, 1f);
	}

	public void toggleMute() {
		isMuted = !isMuted;
		SettingsStore.storeSetting(SettingsIds.isMuted, isMuted ? 1 : 0);

		// The looping sources are only set to zero volume here, not stopped, so unmuting brings
		// their sound back without restarting them.
		if (heartbeatSource != null) {
			heartbeatSource.volume = isMuted ? 0f : audioList[(int)AudioIds.heartbeat].volume;
		}

		if (crowdSource != null) {
			crowdSource.volume = isMuted ? 0f : audioList[(int)AudioIds.crowdBackground].volume;
		}

		// Muting stops every one-shot sound, pending or playing, and pools it; unmuting restarts
		// none of them.
		if (isMuted) {
			foreach (AudioSource source in sources) {
				source.Stop();
				cacheSource(source);
			}

			sources.Clear();

			foreach (AudioSource source in newSources) {
				source.Stop();
				cacheSource(source);
			}

			newSources.Clear();
		}

		// Reports the new state as an analytics event, with soundToggle set to on or off.
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("soundToggle", isMuted ? "off" : "on");
		FlurryAnalytics.logEventWithParameters("Sound toggle", parameters, false);
	}
	
	public void play(AudioIds audioId) {
		if (isMuted) {
			return;
		}

		play(audioId, 1f);
	}
	
	public void play(AudioIds audioId, float volume) {
		if (isMuted) {
			return;
		}

		AudioObject audioObject = audioList[(int)audioId];

		AudioSource source = getNewSource();
		source.loop = false;
		// The request is scaled by the clip's base volume, so play(id, 0.5f) with a base of 1
		// gives a source volume of 0.5.
		source.volume = volume * audioObject.volume;
		source.clip = audioObject.clip;
		source.Play();

		newSources.Add(source);
	}

	public void startHeartbeat() {
		if (heartbeatSource == null) {
			AudioObject audioObject = audioList[(int)AudioIds.heartbeat];

			heartbeatSource = getNewSource();
			heartbeatSource.loop = true;
			heartbeatSource.clip = audioObject.clip;
			// Created even while muted, at zero volume, so toggleMute can raise it later; repeat
			// calls reuse this source and only call Play again.
			heartbeatSource.volume = isMuted ? 0f : audioObject.volume;
		}

		heartbeatSource.Play();
	}

	public void stopHeartbeat() {
		if (heartbeatSource != null) {
			heartbeatSource.Stop();
		}
	}

	public void startCrowd() {
		if (crowdSource == null) {
			AudioObject audioObject = audioList[(int)AudioIds.crowdBackground];

			crowdSource = getNewSource();
			crowdSource.loop = true;
			crowdSource.clip = audioObject.clip;
			crowdSource.volume = isMuted ? 0f : audioObject.volume;
		}

		crowdSource.Play();
	}

	public void stopCrowd() {
		if (crowdSource != null) {
			crowdSource.Stop();
		}
	}
	
	void Update() {
		for (int i = sources.Count - 1;i >= 0;i --) {
			AudioSource source = sources[i];
			if (! source.isPlaying) {
				source.Stop();
				cacheSource(source);
				
				sources.RemoveAt(i);
			}
		}

		for (int i = newSources.Count - 1;i >= 0;i --) {
			AudioSource source = newSources[i];
			if (source.isPlaying) {
				sources.Add(source);
				newSources.RemoveAt(i);
			}
		}
	}

	#region Helper
	private AudioSource getNewSource() {
		if (cache.Count > 0) {
			return cache.Pop();
		}

		GameObject obj = new GameObject("audioSource");
		obj.transform.parent = transform;
		AudioSource source = obj.AddComponent<AudioSource>();
		return source;
	}

	private void cacheSource(AudioSource audioSource) {
		// Clearing loop and clip means a reused source carries nothing over from its last sound.
		audioSource.loop = false;
		audioSource.clip = null;
		cache.Push(audioSource);
	}
	#endregion
}
