// Stand-in for DOTween's static DOTween class and DOTween Pro's DOTweenAnimation component (DOTween is not available here).
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit
    {
    }

    public static class DOTween
    {
        sealed class Init_ : IDOTweenInit
        {
        }

        // Settings are accepted and ignored: tweens are never recycled, and safe mode is always on.
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return new Init_();
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return ShortcutExtensions.V3(null, () => getter(), v => setter(v), endValue, duration);
        }
    }

    // DOTween Pro's inspector-built animation. Here the tween is not built from prefab data: the
    // host or a test sets `tween`, and the component's controls drive it.
    public class DOTweenAnimation : MonoBehaviour
    {
        public Tween tween;

        public void DOPlayForward()
        {
            if (tween != null)
            {
                tween.DoPlayForward();
            }
        }

        public void DORewind()
        {
            if (tween != null)
            {
                tween.DoRewind(true);
            }
        }

        public void DOPause()
        {
            if (tween != null)
            {
                tween.DoPause();
            }
        }
    }
}
