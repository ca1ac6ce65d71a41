// Stand-in for Unity's player loop, Time, coroutines and yield instructions. Unity drives the scripts itself;
// here the start program (host/) and the tests drive them with PlayerLoop.RunFrames / RunUntil.
// Each frame: posted actions, Start, FixedUpdate, Update, coroutines, LateUpdate, WaitForEndOfFrame, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Unscaled;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get { return s_Unscaled; } }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class PlayerLoop
    {
        internal static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static readonly Queue<Action> s_Posted = new Queue<Action>();
        static double s_LastReal;

        // Length of a frame in the fixed mode (default 1/30 s).
        public static float FrameTime = 1f / 30f;
        // When true, a frame lasts as long as it really took (and RunUntil sleeps FrameTime between frames): for network waits.
        public static bool RealTime;

        // Runs an action on the loop's thread at the start of the next frame (for callbacks from other threads).
        public static void Post(Action action) { lock (s_Posted) s_Posted.Enqueue(action); }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }
        // Runs frames until the condition holds; false if it still doesn't after maxFrames.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                if (RealTime) Thread.Sleep((int)(FrameTime * 1000f));
                RunFrame();
            }
            return condition();
        }

        public static void RunFrame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            float dt = RealTime ? (float)(now - s_LastReal) : FrameTime;
            s_LastReal = now;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.s_Unscaled += dt;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            while (true)
            {
                Action a;
                lock (s_Posted) { if (s_Posted.Count == 0) break; a = s_Posted.Dequeue(); }
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
            foreach (var mb in Running())
                if (!mb.m_Started) { mb.m_Started = true; mb.CallMessage("Start"); }
            foreach (var mb in Running()) if (mb.m_Started) mb.CallMessage("FixedUpdate");
            foreach (var mb in Running()) if (mb.m_Started) mb.CallMessage("Update");
            Coroutine.Resume(false);
            foreach (var mb in Running()) if (mb.m_Started) mb.CallMessage("LateUpdate");
            Coroutine.Resume(true);
            World.RunPendingDestroys();
        }

        // Enabled scripts on active objects, in the order they were enabled.
        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (var mb in World.Behaviours.ToArray())
                if (mb.m_OnEnabled && !mb.m_Destroyed) yield return mb;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A yield instruction that waits while keepWaiting; the coroutine runs it as a nested routine.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        float m_WaitStart;
        int m_WaitFrame;
        internal bool m_Done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_All.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_All.ToArray())
                if (c.m_Owner == (object)owner && which(c)) c.Finish();
        }

        void Finish() { m_Done = true; s_All.Remove(this); }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested, its parent goes on when it ends.
        void Step()
        {
            while (!m_Done)
            {
                if (m_Stack.Count == 0) { Finish(); return; }
                var e = m_Stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(); return; }
                if (!moved) { m_Stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
                m_Wait = y;
                m_WaitStart = Time.time;
                m_WaitFrame = Time.frameCount;
                return;
            }
        }

        bool Ready(bool endOfFrame)
        {
            if (m_Wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            var co = m_Wait as Coroutine;
            if (co != null) return co.m_Done;
            var op = m_Wait as AsyncOperation;
            if (op != null) return op.isDone;
            if (Time.frameCount <= m_WaitFrame) return false;
            var ws = m_Wait as WaitForSeconds;
            return ws == null || Time.time >= m_WaitStart + ws.m_Seconds;
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (var c in s_All.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || c.m_Owner.gameObject == null || !c.m_Owner.gameObject.activeInHierarchy) { c.Finish(); continue; }
                if (c.Ready(endOfFrame)) c.Step();
            }
        }
    }
}
