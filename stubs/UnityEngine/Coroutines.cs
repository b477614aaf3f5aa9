// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: coroutines and what they can wait for.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public class YieldInstruction {}
    // A running coroutine; nested IEnumerators run on its stack, so the caller goes on when they end.
    public class Coroutine : YieldInstruction {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_frame;
        internal float m_resumeAt;
        internal bool m_done;
        internal Coroutine() {}

        // Ready to go on in this phase of the frame?
        internal bool Ready(EngineLoop.Phase phase) {
            if (m_wait is WaitForEndOfFrame) return phase == EngineLoop.Phase.EndOfFrame;
            if (m_wait is WaitForFixedUpdate) return phase == EngineLoop.Phase.Fixed && Time.frameCount > m_frame;
            if (phase != EngineLoop.Phase.Update || Time.frameCount <= m_frame) return false;
            switch (m_wait) {
                case WaitForSeconds w: return Time.time + 1e-4f >= m_resumeAt;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                case Coroutine c: return c.m_done;
                default: return true;
            }
        }
        internal void Step() {
            while (!m_done) {
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e) { Debug.LogException(e); m_done = true; return; }
                if (!more) { m_stack.Pop(); if (m_stack.Count == 0) m_done = true; continue; }
                if (top.Current is IEnumerator nested) { m_stack.Push(nested); continue; }
                m_wait = top.Current;
                m_frame = Time.frameCount;
                if (m_wait is WaitForSeconds s) m_resumeAt = Time.time + s.m_seconds;
                return;
            }
        }
    }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_seconds; public WaitForSeconds(float s) { m_seconds = s; } }
    public sealed class WaitForEndOfFrame : YieldInstruction {}
    public sealed class WaitForFixedUpdate : YieldInstruction {}
    // Level loads and asset requests complete at once here.
    public class AsyncOperation : YieldInstruction { public bool isDone = true, allowSceneActivation = true; public float progress = 1f; public int priority; }
}
