// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: MonoBehaviour: coroutines, Invoke, print.
using System;
using System.Collections;
using System.Reflection;
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour {
        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator r) { return EngineLoop.StartCoroutine(this, r, null); }
        public Coroutine StartCoroutine(string m) { return StartCoroutine(m, null); }
        public Coroutine StartCoroutine(string m, object v) {
            MethodInfo mi = Messages.Find(GetType(), m, v == null ? 0 : 1) ?? Messages.Find(GetType(), m, 0);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType)) { Debug.LogError("Coroutine '" + m + "' couldn't be started!"); return null; }
            Messages.Invoke(this, mi, mi.GetParameters().Length == 1 ? new[] { v } : null, out object r);
            return r is IEnumerator e ? EngineLoop.StartCoroutine(this, e, m) : null;
        }
        // By name, only the coroutines started by that name stop (as in the engine).
        public void StopCoroutine(string m) { EngineLoop.s_coroutines.ForEach(c => { if (c.m_owner == this && c.m_method == m) c.m_done = true; }); }
        public void StopCoroutine(IEnumerator r) { EngineLoop.s_coroutines.ForEach(c => { if (c.m_owner == this && c.m_routine == r) c.m_done = true; }); }
        public void StopAllCoroutines() { EngineLoop.s_coroutines.ForEach(c => { if (c.m_owner == this) c.m_done = true; }); }

        public void Invoke(string m, float t) { EngineLoop.s_invokes.Add(new EngineLoop.Invocation { target = this, method = m, at = Time.time + t, repeat = -1 }); }
        public void InvokeRepeating(string m, float t, float r) { EngineLoop.s_invokes.Add(new EngineLoop.Invocation { target = this, method = m, at = Time.time + t, repeat = r }); }
        public void CancelInvoke() { EngineLoop.s_invokes.RemoveAll(i => i.target == this); }
        public void CancelInvoke(string m) { EngineLoop.s_invokes.RemoveAll(i => i.target == this && i.method == m); }
        public bool IsInvoking(string m) { return EngineLoop.s_invokes.Exists(i => i.target == this && i.method == m); }

        public static void print(object o) { Debug.Log(o); }
    }
}
