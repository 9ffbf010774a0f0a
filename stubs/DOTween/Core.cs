// Stand-in for DOTween's core types (DG.Tweening.Core, .Core.Enums, .Plugins.Options): plain, not the library.
using System;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    // Named by the project's xLua wrapper list; nothing in the project calls into it.
    public static class Extensions
    {
    }

    // What a tweener needs from its plugin: read the start value, set the change and apply a time.
    internal interface ITweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
        T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> t, T1 value);

        void SetChangeValue(TweenerCore<T1, T2, TPlugOptions> t);

        void EvaluateAndApply(TPlugOptions options, Tween t, bool isRelative, DOGetter<T1> getter, DOSetter<T1> setter, float elapsed, T2 startValue, T2 changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice);
    }

    public class TweenerCore<T1, T2, TPlugOptions> : Tween where TPlugOptions : struct
    {
        internal T2 startValue;
        internal T2 endValue;
        internal T2 changeValue;
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal TPlugOptions plugOptions;
        private readonly ITweenPlugin<T1, T2, TPlugOptions> plugin;

        internal TweenerCore(ITweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
        {
            this.plugin = plugin;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override void Startup()
        {
            startValue = plugin.ConvertToStartValue(this, getter());
            plugin.SetChangeValue(this);
        }

        internal override void Apply(float time)
        {
            // At its end a tween sets its end value itself, so no rounding is left.
            if (time >= duration && (object)endValue is T1 end)
            {
                setter(end);
                return;
            }
            plugin.EvaluateAndApply(plugOptions, this, false, getter, setter, time, startValue, changeValue, duration, false, UpdateNotice.None);
        }
    }

    /// <summary>
    /// Float tweens here take NoOptions, while DOTween's own float plugin uses FloatOptions, which
    /// carries a snapping option, so no snapping can be set here.
    /// </summary>
    internal class FloatPlugin : ITweenPlugin<float, float, NoOptions>
    {
        internal static readonly FloatPlugin Instance = new FloatPlugin();

        public float ConvertToStartValue(TweenerCore<float, float, NoOptions> t, float value)
        {
            return value;
        }

        public void SetChangeValue(TweenerCore<float, float, NoOptions> t)
        {
            t.changeValue = t.endValue - t.startValue;
        }

        public void EvaluateAndApply(NoOptions options, Tween t, bool isRelative, DOGetter<float> getter, DOSetter<float> setter, float elapsed, float startValue, float changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
        {
            // The value moves linearly from start to end. DOTween applies the tween's ease here,
            // OutQuad by default, so the values partway through differ from the library's.
            setter(startValue + changeValue * Tween.Fraction(elapsed, duration));
        }
    }
}

namespace DG.Tweening.Core.Enums
{
    public enum UpdateNotice
    {
        None
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions
    {
    }
}
