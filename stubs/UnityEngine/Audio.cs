// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: audio. No sound is made; a source plays from Play until Stop, or until its clip's length has run
// (game time) when it does not loop.
namespace UnityEngine
{
    public class AudioClip : Object { public float length; public int samples, channels, frequency; public bool isReadyToPlay = true; }
    public class AudioSource : Behaviour {
        bool m_playing; float m_start;
        public AudioClip clip; public float volume = 1, pitch = 1, time, minDistance = 1, maxDistance = 500, panLevel = 1, pan, spread, dopplerLevel = 1; public bool loop, mute, playOnAwake = true, bypassEffects, ignoreListenerVolume, ignoreListenerPause; public int priority = 128; public AudioRolloffMode rolloffMode;
        public bool isPlaying => m_playing && clip != null && (loop || clip.length <= 0 || (Time.time - m_start) * Mathf.Abs(pitch) < clip.length);
        public void Play() { m_playing = clip != null; m_start = Time.time - time; } public void Play(ulong d) { Play(); } public void Stop() { m_playing = false; time = 0; } public void Pause() { if (isPlaying) time = Time.time - m_start; m_playing = false; }
        public void PlayOneShot(AudioClip c) {} public void PlayOneShot(AudioClip c, float v) {} public void PlayDelayed(float d) { Play(); m_start += d; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) {} public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) {}
    }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public class AudioListener : Behaviour { public static float volume = 1; public static bool pause; }
}
