// Stand-in for DOTween's PureQuaternionPlugin: plain, not the library. It tweens the four components of a quaternion.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.CustomPlugins
{
    public class PureQuaternionPlugin : ITweenPlugin<Quaternion, Quaternion, NoOptions>
    {
        private static PureQuaternionPlugin plug;

        public static PureQuaternionPlugin Plug()
        {
            if (plug == null)
            {
                plug = new PureQuaternionPlugin();
            }
            return plug;
        }

        // The plugin keeps no state of its own per tween.
        public void Reset(TweenerCore<Quaternion, Quaternion, NoOptions> t)
        {
        }

        // Plays backwards from the end value (or the current value times it, when relative) to the current value.
        public void SetFrom(TweenerCore<Quaternion, Quaternion, NoOptions> t, bool isRelative)
        {
            Quaternion from = t.endValue;
            t.endValue = t.getter();
            t.startValue = isRelative ? t.endValue * from : from;
            t.setter(t.startValue);
        }

        public void SetFrom(TweenerCore<Quaternion, Quaternion, NoOptions> t, Quaternion fromValue, bool setImmediately)
        {
            t.startValue = fromValue;
            if (setImmediately)
            {
                t.setter(fromValue);
            }
        }

        public Quaternion ConvertToStartValue(TweenerCore<Quaternion, Quaternion, NoOptions> t, Quaternion value)
        {
            return value;
        }

        // A relative end value is a further rotation applied after the start.
        public void SetRelativeEndValue(TweenerCore<Quaternion, Quaternion, NoOptions> t)
        {
            t.endValue = t.startValue * t.endValue;
        }

        public void SetChangeValue(TweenerCore<Quaternion, Quaternion, NoOptions> t)
        {
            Quaternion s = t.startValue;
            Quaternion e = t.endValue;
            t.changeValue = new Quaternion(e.x - s.x, e.y - s.y, e.z - s.z, e.w - s.w);
        }

        // Seconds needed to cover the change (its length in the four components) at the given speed.
        public float GetSpeedBasedDuration(NoOptions options, float unitsXSecond, Quaternion changeValue)
        {
            Quaternion c = changeValue;
            return (float)Math.Sqrt(c.x * c.x + c.y * c.y + c.z * c.z + c.w * c.w) / unitsXSecond;
        }

        public void EvaluateAndApply(NoOptions options, Tween t, bool isRelative, DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, float elapsed, Quaternion startValue, Quaternion changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
        {
            float f = Tween.Fraction(elapsed, duration);
            Quaternion s = startValue;
            Quaternion c = changeValue;
            setter(new Quaternion(s.x + c.x * f, s.y + c.y * f, s.z + c.z * f, s.w + c.w * f));
        }
    }
}
