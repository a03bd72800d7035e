// Stand-ins for third-party Unity assets (not the assets themselves): the tween, camera and map
// members the scripts call, doing the plain work without animation.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        public float delay;
    }

    public class Tweener : Tween
    {
    }

    public static class ShortcutExtensions
    {
        /// <summary>Puts the end value in place at once: nothing is animated here.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            Vector3 local = target.localPosition;
            target.localPosition = new Vector3(local.x, endValue, local.z);
            return new Tweener();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }
    }
}

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    /// <summary>The camera follows its targets; the stand-in only keeps the list.</summary>
    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
    }
}

namespace Mkey
{
    public class MapController : MonoBehaviour
    {
        public static int topPassedLevel;
    }
}

namespace Com.ExaGames.Sample
{
}
