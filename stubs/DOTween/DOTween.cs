// Stand-in for DOTween (DG.Tweening): plain, not the library. Tweens advance by Time.deltaTime at the start of each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        public static TweenerCore<float, float, NoOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, NoOptions>(FloatPlugin.Instance, getter, setter, endValue, duration);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public abstract class Tween
    {
        private static readonly List<Tween> running = new List<Tween>();

        internal Sequence owner;
        internal float duration;
        internal bool finished;
        private float position;
        private bool started;

        // A new tween plays on its own from the next frame, unless a sequence takes it.
        internal Tween()
        {
            running.Add(this);
            Player.EarlyFrame -= Update;
            Player.EarlyFrame += Update;
        }

        private static void Update()
        {
            foreach (Tween tween in running.ToArray())
            {
                if (tween.owner == null && !tween.finished)
                {
                    tween.Goto(tween.position + Time.deltaTime);
                }
            }
            running.RemoveAll(t => t.owner != null || t.finished);
            if (running.Count == 0)
            {
                Player.EarlyFrame -= Update;
            }
        }

        // Moves to a time (clamped to the duration) and applies it; the start value is read on the first move.
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            position = Math.Min(time, duration);
            Apply(position);
            if (position >= duration)
            {
                finished = true;
            }
        }

        internal abstract void Startup();

        internal abstract void Apply(float time);

        // Linear ease: the share of the change reached at elapsed.
        internal static float Fraction(float elapsed, float duration)
        {
            return duration <= 0 || elapsed >= duration ? 1 : Math.Max(0, elapsed / duration);
        }
    }

    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> items = new List<Item>();

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            t.owner = this;
            items.Add(new Item { at = duration, tween = t });
            duration += t.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        internal override void Startup()
        {
        }

        // Items run in order; each tween starts when the sequence reaches its place and ends exactly at its end value.
        internal override void Apply(float time)
        {
            foreach (Item item in items)
            {
                if (time < item.at)
                {
                    break;
                }
                if (item.tween != null)
                {
                    if (!item.tween.finished)
                    {
                        item.tween.Goto(time - item.at);
                    }
                }
                else if (!item.fired)
                {
                    item.fired = true;
                    item.callback?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<float, float, NoOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration);
        }
    }

    // Named by the project's xLua wrapper list; nothing in the project calls into it.
    public static class DOTweenAnimationExtensions
    {
    }
}
