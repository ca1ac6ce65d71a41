// Stand-in for DOTween (DG.Tweening): tweens that the player loop advances to their end value over their duration,
// calling their update with the value on each frame and OnComplete at the end. Only the members the client calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }

    public abstract class Tween { }

    public sealed class Tweener : Tween
    {
        readonly float duration;
        readonly Action<float> apply;   // sets the value for an eased position 0..1
        readonly Action init;           // takes the start value on the first frame (or ForceInit)
        float elapsed;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;
        bool started, paused, killed;

        internal Tweener(float duration, Action<float> apply, Action init)
        {
            this.duration = duration;
            this.apply = apply;
            this.init = init;
            TweenRunner.Add(this);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener Play() { paused = false; return this; }
        public Tweener Pause() { paused = true; return this; }
        public void ForceInit() { Init(); }

        // Stops the tween; with complete it first ends at once, as Complete does.
        public void Kill(bool complete = false)
        {
            if (complete) Complete();
            killed = true;
        }

        // Sets the end value and calls OnComplete at once; the tween is then over.
        public void Complete()
        {
            if (killed) return;
            Init();
            killed = true;
            apply(1f);
            if (onComplete != null) onComplete();
        }

        // One frame of the player loop; false once the tween is over.
        internal bool Advance(float deltaTime)
        {
            if (killed) return false;
            if (paused) return true;
            Init();
            elapsed += deltaTime;
            if (elapsed >= duration) { Complete(); return false; }
            apply(Eased(elapsed / duration));
            return true;
        }

        void Init()
        {
            if (started) return;
            started = true;
            if (init != null) init();
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                default: return t * (2f - t);
            }
        }

        internal static float Lerp(float from, float to, float t) { return t >= 1f ? to : from + (to - from) * t; }
        internal static Vector3 Lerp(Vector3 from, Vector3 to, float t) { return t >= 1f ? to : from + (to - from) * t; }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tweener(duration, t => onVirtualUpdate(Tweener.Lerp(from, to, t)), null);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(duration, t => target.position = Tweener.Lerp(from, endValue, t), () => from = target.position);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(duration, t => target.localPosition = Tweener.Lerp(from, endValue, t), () => from = target.localPosition);
        }

        // Goes through the waypoints in straight lines, an equal share of the duration each.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(duration, t =>
            {
                float s = t * path.Length;
                int i = Math.Min((int)s, path.Length - 1);
                target.localPosition = Tweener.Lerp(i == 0 ? from : path[i - 1], path[i], s - i);
            }, () => from = target.localPosition);
        }
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public bool autoPlay = true;
        public bool autoKill = true;
    }

    // Hidden object whose Update advances the running tweens, as DOTween's own [DOTween] object does.
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                // An error in a tween's callback ends that tween only, as in DOTween's safe mode.
                bool running;
                try { running = tween.Advance(Time.deltaTime); }
                catch (Exception e) { Debug.LogWarning(e); running = false; }
                if (!running) tweens.Remove(tween);
            }
        }
    }
}
