// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener. Nothing is heard: a source keeps its settings
// and reports isPlaying from Play (with a clip) until Stop, while it is enabled on an active object. A clip made with `new AudioClip()`
// has no data behind it and compares equal to null, as in Unity; clips from Resources are real.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// What the game gets from `new AudioClip()`: no data, so == null.
		public AudioClip() { m_NoNative = true; }

	}

	public class AudioSource : Behaviour
	{
		[System.NonSerialized] bool m_Playing;

		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioClip clip { get; set; }

		public bool isPlaying { get { return m_Playing && clip != null && isActiveAndEnabled; } }

		public void Play() { m_Playing = clip != null; }

		public void Stop() { m_Playing = false; }
	}

	public static class AudioListener
	{
		static AudioListener() { Engine.Resetting += () => pause = false; }

		public static bool pause { get; set; }
	}
}
