// Stand-in for the Unity engine: AudioClip and AudioSource; a source plays for its clip's length of game time (a loop until stopped), silently.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; set; } = 1;
	}

	public class AudioSource : Behaviour {
		bool playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying => playing && isOn;

		public void Play() { if (clip != null && isOn) { playing = true; time = 0; } }
		public void Stop() { playing = false; time = 0; }

		internal override void tick(float dt) {
			if (!playing) return;
			if (clip == null) { Stop(); return; }
			time += dt * pitch;
			if (time < clip.length - 1e-4f) return;
			if (loop && clip.length > 0) time %= clip.length; else Stop();
		}
		internal override void onDisable() => Stop();
	}
}
