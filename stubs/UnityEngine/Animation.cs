// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: animation. Nothing moves; an animation's state keeps its clock (game time times speed), so a clip
// that does not loop stops playing once its length has run.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        public AnimationClip clip; public bool playAutomatically = true, animatePhysics; public WrapMode wrapMode;
        public bool isPlaying { get { foreach (AnimationState s in m_states) if (s.Playing(wrapMode)) return true; return false; } }
        public AnimationState this[string n] { get { return m_states.Find(s => s.name == n); } }
        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(string n) { return Play(n, PlayMode.StopSameLayer); }
        public bool Play(PlayMode m) { if (clip == null) return false; if (this[clip.name] == null) AddClip(clip, clip.name); return Play(clip.name, m); }
        // As in the engine, playing a state that already plays does not rewind it.
        public bool Play(string n, PlayMode m) {
            AnimationState st = this[n]; if (st == null) return false;
            foreach (AnimationState s in m_states) if (s != st && (m == PlayMode.StopAll || s.layer == st.layer)) s.Stop();
            if (!st.Playing(wrapMode)) { st.enabled = false; st.time = 0; } st.enabled = true; st.weight = 1; return true;
        }
        public void Stop() { foreach (AnimationState s in m_states) s.Stop(); } public void Stop(string n) { this[n]?.Stop(); }
        /// <summary>
        /// CrossFade here switches to the clip at once, whatever fade length is given, and Blend
        /// only enables the state at its current weight; in the engine CrossFade fades in over the
        /// fade length (0.3 seconds by default) and Blend moves the state's weight toward a target
        /// over time.
        /// </summary>
        public void CrossFade(string n) { Play(n); } public void CrossFade(string n, float f) { Play(n); } public void Blend(string n) { AnimationState st = this[n]; if (st != null) st.enabled = true; }
        public bool IsPlaying(string n) { AnimationState st = this[n]; return st != null && st.Playing(wrapMode); }
        /// <summary>
        /// Sample does nothing in this stub, unlike the engine, which applies the animated values
        /// of the enabled states to the objects at once.
        /// </summary>
        public void Sample() {}
        public void AddClip(AnimationClip c, string n) { AnimationState st = this[n]; if (st == null) m_states.Add(st = new AnimationState()); st.name = n; st.clip = c; st.length = c != null ? c.length : 0; st.wrapMode = c != null ? c.wrapMode : WrapMode.Default; }
        public void Rewind() { foreach (AnimationState s in m_states) s.time = 0; } public void Rewind(string n) { AnimationState st = this[n]; if (st != null) st.time = 0; }
        public int GetClipCount() { return m_states.Count; }
        /// <summary>
        /// PlayQueued here starts the clip only when nothing is playing and otherwise drops the
        /// request, returning the existing state; the engine instead queues a new copy of the state
        /// to start when the current ones end, and returns that copy.
        /// </summary>
        public AnimationState PlayQueued(string n) { AnimationState st = this[n]; if (st != null && !isPlaying) Play(n); return st; }
        // The default clip is one of the states, also in a copy made by Instantiate (which copies the clip only).
        public IEnumerator GetEnumerator() { if (clip != null && this[clip.name] == null) AddClip(clip, clip.name); return m_states.ToArray().GetEnumerator(); }
    }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public class AnimationState : TrackedReference {
        bool m_on; float m_time, m_start;
        public bool enabled { get { return m_on; } set { if (value == m_on) return; float t = time; m_on = value; time = t; } }
        public float time { get { return m_on ? (Time.time - m_start) * speed : m_time; } set { m_time = value; m_start = Time.time - (speed != 0 ? value / speed : 0); } }
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
        public float weight, speed = 1, normalizedSpeed, length; public WrapMode wrapMode; public int layer; public string name; public AnimationClip clip; public AnimationBlendMode blendMode;
        internal void Stop() { m_on = false; time = 0; }
        internal bool Playing(WrapMode fallback) {
            if (!m_on) return false; WrapMode w = wrapMode != WrapMode.Default ? wrapMode : fallback;
            return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || (speed >= 0 ? time < length : time > 0);
        }
    }
    public enum AnimationBlendMode { Blend, Additive }
    public class TrackedReference {}
    public class AnimationClip : Object {
        public float length, frameRate = 60; public WrapMode wrapMode; public Bounds localBounds;
        internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
        // The clip lasts as long as its longest curve.
        public void SetCurve(string p, Type t, string n, AnimationCurve c) { if (c != null && c.length > 0) length = Mathf.Max(length, c[c.length - 1].time); }
        public void AddEvent(AnimationEvent e) { m_events.Add(e); }
    }
    public class AnimationEvent { public string functionName = "", stringParameter = ""; public float time, floatParameter; public int intParameter; public Object objectReferenceParameter; }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    // Keys sorted by time; between two keys a cubic Hermite curve through their tangents.
    public class AnimationCurve {
        Keyframe[] m_keys = new Keyframe[0];
        public AnimationCurve() {} public AnimationCurve(params Keyframe[] k) { keys = k; }
        public Keyframe[] keys { get { return (Keyframe[])m_keys.Clone(); } set { m_keys = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time)); } }
        public int length => m_keys.Length; public WrapMode preWrapMode = WrapMode.ClampForever, postWrapMode = WrapMode.ClampForever;
        public float Evaluate(float t) {
            int n = m_keys.Length; if (n == 0) return 0; if (n == 1) return m_keys[0].value;
            float t0 = m_keys[0].time, t1 = m_keys[n - 1].time, span = t1 - t0; WrapMode w = t < t0 ? preWrapMode : postWrapMode;
            if ((t < t0 || t > t1) && span > 0) { if (w == WrapMode.Loop) t = t0 + Mathf.Repeat(t - t0, span); else if (w == WrapMode.PingPong) t = t0 + Mathf.PingPong(t - t0, span); }
            if (t <= t0) return m_keys[0].value; if (t >= t1) return m_keys[n - 1].value;
            int i = 0; while (m_keys[i + 1].time < t) i++;
            Keyframe a = m_keys[i], b = m_keys[i + 1]; float dt = b.time - a.time; if (dt <= 0) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float u = (t - a.time) / dt, u2 = u * u, u3 = u2 * u;
            return (2 * u3 - 3 * u2 + 1) * a.value + (u3 - 2 * u2 + u) * dt * a.outTangent + (-2 * u3 + 3 * u2) * b.value + (u3 - u2) * dt * b.inTangent;
        }
        public int AddKey(float t, float v) { return AddKey(new Keyframe(t, v)); }
        public int AddKey(Keyframe k) { foreach (Keyframe x in m_keys) if (x.time == k.time) return -1; List<Keyframe> l = new List<Keyframe>(m_keys) { k }; keys = l.ToArray(); return Array.FindIndex(m_keys, x => x.time == k.time); }
        public void RemoveKey(int i) { List<Keyframe> l = new List<Keyframe>(m_keys); l.RemoveAt(i); m_keys = l.ToArray(); }
        public int MoveKey(int i, Keyframe k) { RemoveKey(i); return AddKey(k); }
        public void SmoothTangents(int i, float w) {
            Keyframe k = m_keys[i]; float s = 0;
            if (i > 0 && i < m_keys.Length - 1) { Keyframe a = m_keys[i - 1], b = m_keys[i + 1]; s = (b.value - a.value) / (b.time - a.time); }
            k.inTangent = k.outTangent = s * (1 - w); m_keys[i] = k;
        }
        public Keyframe this[int i] { get { return m_keys[i]; } }
        public static AnimationCurve Linear(float a, float b, float c, float d) { float s = c != a ? (d - b) / (c - a) : 0; return new AnimationCurve(new Keyframe(a, b, 0, s), new Keyframe(c, d, s, 0)); }
        public static AnimationCurve EaseInOut(float a, float b, float c, float d) { return new AnimationCurve(new Keyframe(a, b, 0, 0), new Keyframe(c, d, 0, 0)); }
    }
    public struct Keyframe { public Keyframe(float t, float v) { time = t; value = v; inTangent = outTangent = 0; tangentMode = 0; } public Keyframe(float t, float v, float i, float o) { time = t; value = v; inTangent = i; outTangent = o; tangentMode = 0; } public float time, value, inTangent, outTangent; public int tangentMode; }
}
