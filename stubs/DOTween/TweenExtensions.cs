// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DOTween is not available here).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// The settings methods here assign without any check, so a null tween throws
    /// NullReferenceException. DOTween's return a null or killed tween unchanged, and its
    /// SetAutoKill, SetLoops, SetDelay and SetRelative also leave a tween that has already started
    /// unchanged.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onRewind = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }

        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPause = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.DoAppend(t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.DoJoin(t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(Math.Max(0f, atPosition), t, null);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.duration, null, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.DoInterval(interval);
            return s;
        }
    }

    /// <summary>
    /// Play, Pause, PlayForward, PlayBackwards, Restart, Rewind and Duration throw here on a null
    /// tween, where DOTween's methods do not throw.
    /// </summary>
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t.DoPlay();
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.DoPause();
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            t.DoPlayForward();
        }

        public static void PlayBackwards(this Tween t)
        {
            t.DoPlayBackwards();
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            t.DoRestart(includeDelay, changeDelayTo);
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            t.DoRewind(includeDelay);
        }

        // As DOTween, Complete and Kill on a null tween (one never made) do nothing.
        public static void Complete(this Tween t)
        {
            t?.DoComplete(false);
        }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            t?.DoComplete(withCallbacks);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t?.DoKill(complete);
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (!includeLoops)
            {
                return t.duration;
            }
            return t.loops < 0 ? float.PositiveInfinity : t.Full;
        }
    }
}
