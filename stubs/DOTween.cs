// Stand-in for DOTween (DG.Tweening): a plain replacement with only the members that src/ and host/ call,
// written from those callers. Tweens are stepped by World, once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutBack }

    public class Tweener
    {
        internal static readonly List<Tweener> all = new List<Tweener>();
        readonly Transform target;
        readonly Action<Vector3> setter;
        readonly Vector3 from, to;
        readonly float duration;
        float elapsed;
        Ease ease;
        TweenCallback onComplete;

        internal Tweener(Transform target, Vector3 from, Vector3 to, float duration, Action<Vector3> setter)
        {
            this.target = target;
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.setter = setter;
            all.Add(this);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        internal static void StepAll(float dt)
        {
            foreach (var t in all.ToArray())
            {
                if (!t.target)
                {
                    all.Remove(t);
                    continue;
                }
                t.elapsed += dt;
                var k = t.duration <= 0 ? 1 : Math.Min(t.elapsed / t.duration + 1e-5f, 1);
                if (k < 1) t.setter(t.from + (t.to - t.from) * Eval(t.ease, k));
                else
                {
                    t.setter(t.to);
                    all.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
            foreach (var path in World.Live<DOTweenPath>()) path.Step(dt);
        }

        static float Eval(Ease ease, float k)
        {
            if (ease != Ease.OutBack) return k;
            const float s = 1.70158f;
            k -= 1;
            return 1 + (s + 1) * k * k * k + s * k * k;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, target.position, endValue, duration, v => target.position = v);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, target.localScale, endValue, duration, v => target.localScale = v);
    }

    /// <summary>Moves its object along the waypoints, at an even speed, in duration seconds.</summary>
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps;
        public float duration = 1;
        public bool autoKill = true;
        public UnityEvent onComplete = new UnityEvent();
        float elapsed;
        bool playing, killed;

        public void DORestart()
        {
            elapsed = 0;
            transform.position = wps[0];
            DOPlay();
        }

        public void DOPause() => playing = false;

        public void DOPlay() => playing = !killed;

        internal void Step(float dt)
        {
            if (!playing) return;
            elapsed = Math.Min(elapsed + dt, duration);
            var length = 0f;
            for (var i = 1; i < wps.Count; i++) length += Vector3.Distance(wps[i - 1], wps[i]);
            var left = elapsed / duration * length;
            var p = wps[0];
            for (var i = 1; i < wps.Count; i++)
            {
                var d = Vector3.Distance(wps[i - 1], wps[i]);
                p = Vector3.MoveTowards(wps[i - 1], wps[i], left);
                if (left <= d) break;
                left -= d;
            }
            transform.position = p;
            if (elapsed < duration) return;
            playing = false;
            killed = autoKill;
            onComplete.Invoke();
        }
    }
}
