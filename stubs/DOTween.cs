// Stand-in for DOTween (DG.Tweening): DOVirtual.EasedValue with Ease.OutCirc or an AnimationCurve.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutCirc }

    public static class DOVirtual
    {
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            float t = Mathf.Clamp01(lifetimePercentage);
            if (easeType == Ease.OutCirc) t = (float)Math.Sqrt(1 - (t - 1) * (t - 1));
            return from + (to - from) * t;
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, AnimationCurve easeCurve) =>
            from + (to - from) * easeCurve.Evaluate(lifetimePercentage);
    }
}

// The scripts name these namespaces in using lines and use nothing from them.
namespace DG.Tweening.Core { static class Namespace { } }
namespace DG.Tweening.Plugins.Options { static class Namespace { } }
