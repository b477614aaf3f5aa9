// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: the scene and the frame loop that the start (player/) and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
namespace UnityEngine
{
    public static class EngineLoop {
        internal enum Phase { Fixed, Update, EndOfFrame }
        internal class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Stopwatch s_frameClock = new Stopwatch();

        // The scene's GameObjects and their components (only those on active objects unless asked).
        internal static Object[] SceneObjects(bool inactive) {
            var r = new List<Object>();
            foreach (GameObject g in s_objects.ToArray())
                if (inactive || g.activeInHierarchy) { r.Add(g); r.AddRange(g.m_components); }
            return r.ToArray();
        }
        static List<MonoBehaviour> Live() {
            var r = new List<MonoBehaviour>();
            foreach (Object o in SceneObjects(false)) if (o is MonoBehaviour m && m.m_enabled && m.m_onEnabled) r.Add(m);
            return r;
        }
        // The message to each live, started component that has it; before runs ahead of each receiver, after behind it.
        static void Each(string message, Action before = null, Action after = null) {
            foreach (MonoBehaviour m in Live()) {
                if (!m.m_started || !m.m_onEnabled || m.m_destroyed) continue;
                MethodInfo method = Messages.Find(m.GetType(), message, 0);
                if (method == null) continue;
                before?.Invoke();
                Messages.Invoke(m, method, null, out _);
                after?.Invoke();
            }
        }
        internal static void SendToAll(string message, object v) {
            foreach (MonoBehaviour m in Live()) Messages.CallWith(m, message, v, out _);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator r, string method) {
            if (r == null) { Debug.LogError("StartCoroutine: the routine is null"); return null; }
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return null; }
            var c = new Coroutine { m_owner = owner, m_routine = r, m_method = method };
            c.m_stack.Push(r);
            s_coroutines.Add(c);
            c.Step();
            return c;
        }
        static void StepCoroutines(Phase phase) {
            foreach (Coroutine c in s_coroutines.ToArray()) {
                if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy) c.m_done = true;
                if (!c.m_done && c.Ready(phase)) c.Step();
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        /// <summary>Runs one frame: Start (for components not yet started), FixedUpdate, physics, Update, coroutines, invokes,
        /// LateUpdate, OnGUI, end-of-frame coroutines, pending destroys; then Time advances by one step.</summary>
        public static void Frame() {
            s_frameClock.Restart();
            Time.frameCount++;
            TouchScreenKeyboard.Feed(Input.inputString);
            Event.NewFrame();
            foreach (MonoBehaviour m in Live()) if (!m.m_started && m.m_onEnabled && !m.m_destroyed) {
                m.m_started = true;
                if (Messages.Invoke(m, Messages.Find(m.GetType(), "Start", 0), null, out object r) && r is IEnumerator e) StartCoroutine(m, e, null);
            }
            Each("FixedUpdate");
            Physics.Step(Time.deltaTime);
            StepCoroutines(Phase.Fixed);
            Each("Update");
            StepCoroutines(Phase.Update);
            foreach (Invocation i in s_invokes.ToArray()) {
                if (i.target.m_destroyed) { s_invokes.Remove(i); continue; }
                if (Time.time + 1e-4f < i.at) continue;
                if (i.repeat > 0) i.at += i.repeat; else s_invokes.Remove(i);
                Messages.Call(i.target, i.method);
            }
            Each("LateUpdate");
            Each("OnGUI", GUIState.BeginOnGUI, GUIState.EndOnGUI);
            StepCoroutines(Phase.EndOfFrame);
            foreach (var d in s_destroys.ToArray())
                if (d.Value <= Time.time + 1e-4f) { s_destroys.Remove(d); Object.DestroyImmediate(d.Key); }
            Input.EndFrame();
            Time.Advance();
            // While a download is under way the game's clock keeps to real time, so its time-outs stay honest.
            if (WWW.s_pending > 0) { int left = (int)(Time.step * 1000 - s_frameClock.ElapsedMilliseconds); if (left > 0) System.Threading.Thread.Sleep(left); }
        }
        /// <summary>Runs as many frames as fit in the given game seconds.</summary>
        public static void Run(float seconds) {
            for (int n = (int)Math.Ceiling(seconds / Time.step - 1e-3); n > 0; n--) Frame();
        }
        /// <summary>Destroys the whole scene and puts Time, Input, Resources, PlayerPrefs' cache and Application back
        /// to their starting state, so that a test starts clean.</summary>
        public static void Reset() {
            // What an OnDestroy creates (a singleton made again on demand) goes in the next round.
            for (int round = 0; round < 10 && s_objects.Count > 0; round++)
                foreach (GameObject g in s_objects.ToArray()) if (g.transform.parent is null) Object.DestroyImmediate(g);
            s_objects.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroys.Clear();
            Time.Reset(); Physics.Reset(); Input.Reset(); Resources.Reset(); PlayerPrefs.Reset(); Application.Reset();
        }
    }
}
