// Stand-in for DOTween's Tween, Tweener and Sequence and its tween manager (DOTween is not available here).
using System;
using System.Collections.Generic;
using StandIn;

namespace DG.Tweening
{
    /// <summary>
    /// Imitates DOTween's tweens on the engine's frame clock. A Tween holds elapsed time and play
    /// state. A Tweener eases one value through a setup delegate that is called when it first
    /// moves. A Sequence drives nested tweens and callbacks from its own position. Each tween
    /// registers itself with TweenManager when it is constructed; the manager ticks root tweens
    /// each frame and keeps a target-to-tweens map for the shortcuts' counts. Nesting a tween
    /// removes it from the manager, and an engine reset kills the active tweens.
    /// </summary>
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// DOTween's Ease has many more curves, including sine, quad, expo, elastic and bounce in each
    /// direction, plus Unset and Flash kinds; this stub knows only these five.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutSine, OutBack, InOutBounce }
    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween's RotateMode also includes WorldAxisAdd, which is missing here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    /// <summary>
    /// DOTween's ScrambleMode also has Uppercase, Lowercase, Numerals and Custom.
    /// </summary>
    public enum ScrambleMode { None, All }
    /// <summary>
    /// DOTween's LogBehaviour also has Default and Verbose; only ErrorsOnly exists here.
    /// </summary>
    public enum LogBehaviour { ErrorsOnly }

    // A tween on the frame clock. Time is "elapsed" in seconds since the start (delay excluded),
    // across loops; the value is drawn from it. Callbacks may be replaced at any time.
    public abstract class Tween
    {
        internal float duration, delay, delayElapsed, elapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, relative, isBackwards, isPlaying, killed, started, completed, playPending;
        internal object target;
        internal Sequence parent;
        /// <summary>
        /// Only these four callbacks are kept. DOTween's OnStart, OnUpdate, OnStepComplete, OnKill
        /// and OnWaypointChange have no counterpart in this stub, so a tween that is killed here
        /// fires nothing, unlike DOTween, which fires OnKill.
        /// </summary>
        internal TweenCallback onComplete, onRewind, onPlay, onPause;

        internal Tween()
        {
            // DOTween plays on creation; OnPlay is set after creation, so it fires on the first tick.
            isPlaying = playPending = true;
            TweenManager.Add(this);
        }

        // Length of all loops (one loop when infinite or unset).
        internal float Full => duration * Math.Max(1, loops);
        internal float NestedSpan => delay + Full;

        // Start values are captured lazily, when the tween first moves (first play after the
        // delay, or a Complete/Rewind/Restart/Goto before that), as DOTween does: a tween created
        // paused captures the value the target has when it is first played or completed.
        protected abstract void Startup();
        protected abstract void Render(float from, float to, bool forward, bool callbacks);

        // Loop index and position inside the loop; an exact loop boundary reads as the end of the previous loop.
        internal void Split(float e, out int idx, out float local)
        {
            if (duration <= 0f)
            {
                idx = 0;
                local = 0f;
                return;
            }
            if (loops >= 0 && e >= Full)
            {
                idx = Math.Max(1, loops) - 1;
                local = duration;
                return;
            }
            idx = (int)(e / duration);
            local = e - idx * duration;
            if (local <= 0f && idx > 0)
            {
                idx--;
                local = duration;
            }
            if (local > duration)
            {
                local = duration;
            }
        }

        // Moves to elapsed e. callbacks: internal (nested) callbacks; own: this tween's OnComplete/OnRewind.
        internal void Goto(float e, bool forward, bool callbacks, bool own)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            float old = elapsed;
            elapsed = e;
            Render(old, e, forward, callbacks);
            if (killed)
            {
                return;
            }
            if (forward && loops >= 0 && e >= Full)
            {
                if (!completed)
                {
                    Finish(own);
                }
            }
            else
            {
                completed = false;
                if (!forward && e <= 0f && old > 0f)
                {
                    if (parent == null)
                    {
                        isPlaying = false;
                    }
                    if (own)
                    {
                        Fire(onRewind);
                    }
                }
            }
        }

        void Finish(bool own)
        {
            completed = true;
            if (parent == null)
            {
                isPlaying = false;
            }
            if (own)
            {
                Fire(onComplete);
            }
            if (parent == null && completed && autoKill && !killed)
            {
                DoKill(false);
            }
        }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null)
            {
                return;
            }
            try
            {
                cb();
            }
            catch (Exception ex)
            {
                // DOTween's safe mode: an error inside a callback is logged, the tweens go on.
                Engine.Exceptions.Add(ex);
                UnityEngine.Debug.LogException(ex);
            }
        }

        // One frame of independent playback (root tweens only).
        internal void Update(float dt)
        {
            if (!isPlaying || killed)
            {
                return;
            }
            if (playPending)
            {
                playPending = false;
                Fire(onPlay);
                if (!isPlaying || killed)
                {
                    return;
                }
            }
            if (isBackwards)
            {
                if (dt > 0f)
                {
                    Goto(Math.Max(0f, elapsed - dt), false, true, true);
                }
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return;
                }
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (dt <= 0f && started)
            {
                return;
            }
            float e = elapsed + dt;
            if (loops >= 0 && e > Full)
            {
                e = Full;
            }
            Goto(e, true, true, true);
            // Infinite loops: drop whole pairs of loops so the clock stays small (yoyo parity kept).
            if (loops < 0 && duration > 0f && elapsed >= 2f * duration)
            {
                elapsed -= 2f * duration * (float)Math.Floor(elapsed / (2f * duration));
            }
        }

        // --- controls (each returns whether it did anything, for the target shortcuts' counts) ---

        internal bool DoPlay()
        {
            if (killed || isPlaying || (isBackwards ? elapsed <= 0f : completed))
            {
                return false;
            }
            isPlaying = true;
            playPending = false;
            Fire(onPlay);
            return true;
        }

        internal bool DoPause()
        {
            if (killed || !isPlaying)
            {
                return false;
            }
            isPlaying = false;
            playPending = false;
            Fire(onPause);
            return true;
        }

        internal bool DoPlayForward()
        {
            if (killed || completed)
            {
                return false;
            }
            bool turned = isBackwards;
            isBackwards = false;
            return DoPlay() || turned;
        }

        internal bool DoPlayBackwards()
        {
            if (killed)
            {
                return false;
            }
            isBackwards = true;
            if (elapsed <= 0f)
            {
                // Already at the start: OnRewind fires at once (DOTween's "fire always" rewind
                // mode), so code that waits for it goes on.
                Fire(onRewind);
                return false;
            }
            completed = false;
            DoPlay();
            return true;
        }

        internal bool DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (killed)
            {
                return false;
            }
            if (changeDelayTo >= 0f)
            {
                delay = changeDelayTo;
            }
            bool was = isPlaying;
            isBackwards = false;
            Goto(0f, false, false, false);
            completed = false;
            delayElapsed = includeDelay ? 0f : delay;
            isPlaying = true;
            playPending = false;
            if (!was)
            {
                Fire(onPlay);
            }
            return true;
        }

        internal bool DoRewind(bool includeDelay)
        {
            if (killed)
            {
                return false;
            }
            Goto(0f, false, false, true);
            isPlaying = false;
            playPending = false;
            isBackwards = false;
            completed = false;
            delayElapsed = includeDelay ? 0f : delay;
            return true;
        }

        // Goes to the end; an infinite loop goes to the end of its current loop. Own OnComplete
        // always fires; withCallbacks also fires a sequence's inner callbacks.
        internal bool DoComplete(bool withCallbacks)
        {
            if (killed || completed)
            {
                return false;
            }
            delayElapsed = delay;
            isBackwards = false;
            if (loops >= 0)
            {
                Goto(Full, true, withCallbacks, true);
            }
            else
            {
                float e = duration;
                if (duration > 0f)
                {
                    e = ((float)Math.Ceiling(elapsed / duration)) * duration;
                    if (e < duration)
                    {
                        e = duration;
                    }
                }
                Goto(e, true, withCallbacks, true);
                if (!killed && !completed)
                {
                    Finish(true);
                }
            }
            return true;
        }

        internal bool DoKill(bool complete)
        {
            if (killed)
            {
                return false;
            }
            if (complete)
            {
                DoComplete(false);
                if (killed)
                {
                    return true;
                }
            }
            killed = true;
            isPlaying = false;
            TweenManager.Remove(this);
            OnKilled();
            return true;
        }

        internal virtual void OnKilled()
        {
        }

        internal void SetTarget(object t)
        {
            target = t;
            if (parent == null && !killed)
            {
                TweenManager.AddTarget(this);
            }
        }

        // --- easing ---

        internal static float Evaluate(Ease ease, float x)
        {
            if (x <= 0f)
            {
                return 0f;
            }
            if (x >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.Linear:
                    return x;
                case Ease.OutSine:
                    return (float)Math.Sin(x * Math.PI / 2);
                case Ease.OutBack:
                    {
                        // The overshoot is fixed at DOTween's default of 1.70158. DOTween lets
                        // SetEase pass another overshoot, which this Evaluate has no way to take.
                        const float s = 1.70158f;
                        float p = x - 1f;
                        return p * p * ((s + 1f) * p + s) + 1f;
                    }
                case Ease.InOutBounce:
                    return x < 0.5f ? (1f - OutBounce(1f - 2f * x)) * 0.5f : OutBounce(2f * x - 1f) * 0.5f + 0.5f;
                default:
                    return -x * (x - 2f);
            }
        }

        static float OutBounce(float x)
        {
            if (x < 1f / 2.75f)
            {
                return 7.5625f * x * x;
            }
            if (x < 2f / 2.75f)
            {
                x -= 1.5f / 2.75f;
                return 7.5625f * x * x + 0.75f;
            }
            if (x < 2.5f / 2.75f)
            {
                x -= 2.25f / 2.75f;
                return 7.5625f * x * x + 0.9375f;
            }
            x -= 2.625f / 2.75f;
            return 7.5625f * x * x + 0.984375f;
        }
    }

    // A tween of one value. The shortcut gives a setup that reads the start value (at first play)
    // and returns the writer for an eased position (0 = start, 1 = end).
    public class Tweener : Tween
    {
        readonly Func<Tweener, Action<float>> m_Setup;
        Action<float> m_Apply;

        internal Tweener(float duration, Func<Tweener, Action<float>> setup)
        {
            this.duration = Math.Max(0f, duration);
            m_Setup = setup;
        }

        protected override void Startup()
        {
            m_Apply = m_Setup(this);
        }

        protected override void Render(float from, float to, bool forward, bool callbacks)
        {
            float frac;
            if (duration <= 0f)
            {
                frac = forward ? 1f : 0f;
            }
            else
            {
                Split(to, out int idx, out float local);
                frac = local / duration;
                if (loopType == LoopType.Yoyo && (idx & 1) == 1)
                {
                    frac = 1f - frac;
                }
            }
            m_Apply(Evaluate(ease, frac));
        }
    }

    // A timeline of nested tweens and callbacks. Nested tweens leave independent playback and
    // follow the sequence's position. Inner callbacks fire when crossed going forward.
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public int order;
            public float End => tween == null ? at : at + tween.NestedSpan;
        }

        readonly List<Item> m_Items = new List<Item>();
        float m_LastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                if (t.killed || t.parent != null)
                {
                    return;
                }
                t.parent = this;
                if (t.loops < 0)
                {
                    // Infinite loops are not allowed inside a sequence: they play once.
                    t.loops = 1;
                }
                t.isPlaying = false;
                t.playPending = false;
                TweenManager.Remove(t);
            }
            var item = new Item { at = at, tween = t, callback = cb, order = m_Items.Count };
            m_Items.Add(item);
            m_LastStart = at;
            duration = Math.Max(duration, item.End);
        }

        internal void DoAppend(Tween t)
        {
            Add(duration, t, null);
        }

        internal void DoJoin(Tween t)
        {
            float at = m_LastStart;
            Add(at, t, null);
            m_LastStart = at;
        }

        internal void DoInterval(float interval)
        {
            m_LastStart = duration;
            duration += Math.Max(0f, interval);
        }

        protected override void Startup()
        {
        }

        protected override void Render(float from, float to, bool forward, bool callbacks)
        {
            float d = duration;
            if (d <= 0f)
            {
                Apply(0f, 0f, forward, callbacks);
                return;
            }
            Split(from, out int i, out float a);
            Split(to, out int j, out float b);
            if (forward)
            {
                for (int k = i; k <= j && !killed; k++)
                {
                    if (k > i && loopType == LoopType.Restart)
                    {
                        Apply(d, 0f, false, false);
                    }
                    Leg(k, k == i ? a : 0f, k == j ? b : d, true, callbacks);
                }
            }
            else
            {
                for (int k = i; k >= j && !killed; k--)
                {
                    if (k < i && loopType == LoopType.Restart)
                    {
                        Apply(0f, d, true, false);
                    }
                    Leg(k, k == i ? a : d, k == j ? b : 0f, false, callbacks);
                }
            }
        }

        void Leg(int k, float s, float t, bool forward, bool callbacks)
        {
            if (loopType == LoopType.Yoyo && (k & 1) == 1)
            {
                Apply(duration - s, duration - t, !forward, callbacks);
            }
            else
            {
                Apply(s, t, forward, callbacks);
            }
        }

        // Moves the timeline from one position to another inside one loop.
        void Apply(float from, float to, bool forward, bool callbacks)
        {
            var items = new List<Item>(m_Items);
            if (forward)
            {
                items.Sort((x, y) => x.at != y.at ? x.at.CompareTo(y.at) : x.order.CompareTo(y.order));
            }
            else
            {
                items.Sort((x, y) => x.End != y.End ? y.End.CompareTo(x.End) : y.order.CompareTo(x.order));
            }
            foreach (var it in items)
            {
                if (killed)
                {
                    return;
                }
                if (it.callback != null)
                {
                    if (forward && callbacks && it.at <= to && (it.at > from || (from <= 0f && it.at <= 0f)))
                    {
                        Fire(it.callback);
                    }
                    continue;
                }
                var c = it.tween;
                if (c.killed)
                {
                    continue;
                }
                float start = it.at + c.delay;
                if (!c.started && to < start)
                {
                    continue;
                }
                float full = c.Full;
                float ce = Math.Min(Math.Max(to - start, 0f), full);
                if (c.started && c.elapsed == ce && !(forward && ce >= full && !c.completed))
                {
                    continue;
                }
                c.Goto(ce, forward, callbacks, callbacks);
            }
        }

        internal override void OnKilled()
        {
            foreach (var it in m_Items)
            {
                if (it.tween != null)
                {
                    it.tween.killed = true;
                    it.tween.OnKilled();
                }
            }
        }
    }

    // The active (root) tweens, ticked by the engine's frame loop, and the target -> tweens lookup.
    internal static class TweenManager
    {
        static readonly List<Tween> s_Active = new List<Tween>();
        static readonly Dictionary<object, List<Tween>> s_ByTarget = new Dictionary<object, List<Tween>>(ReferenceEqualityComparer.Instance);

        static TweenManager()
        {
            Engine.OnTweenTick += Tick;
            Engine.OnReset += Clear;
        }

        internal static void Add(Tween t)
        {
            s_Active.Add(t);
        }

        internal static void AddTarget(Tween t)
        {
            if (t.target == null)
            {
                return;
            }
            if (!s_ByTarget.TryGetValue(t.target, out var list))
            {
                s_ByTarget[t.target] = list = new List<Tween>();
            }
            if (!list.Contains(t))
            {
                list.Add(t);
            }
        }

        internal static void Remove(Tween t)
        {
            s_Active.Remove(t);
            if (t.target != null && s_ByTarget.TryGetValue(t.target, out var list))
            {
                list.Remove(t);
                if (list.Count == 0)
                {
                    s_ByTarget.Remove(t.target);
                }
            }
        }

        /// <summary>
        /// Every root tween advances by the same scaled delta. This stub keeps no update type and
        /// no per-tween time scale, unlike DOTween, where SetUpdate can make a tween ignore Unity's
        /// time scale and each tween has its own timeScale.
        /// </summary>
        static void Tick(float scaledDelta)
        {
            foreach (var t in s_Active.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                // Safe mode: a tween whose target was destroyed is killed.
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.DoKill(false);
                    continue;
                }
                try
                {
                    t.Update(scaledDelta);
                }
                catch (Exception ex)
                {
                    // Safe mode: the tween is killed and the error logged.
                    Engine.Exceptions.Add(ex);
                    UnityEngine.Debug.LogException(ex);
                    t.DoKill(false);
                }
            }
        }

        // Runs op on each root tween of the target; returns how many it affected.
        internal static int ForTarget(object target, Func<Tween, bool> op)
        {
            if (target == null || !s_ByTarget.TryGetValue(target, out var list))
            {
                return 0;
            }
            int n = 0;
            foreach (var t in list.ToArray())
            {
                if (!t.killed && op(t))
                {
                    n++;
                }
            }
            return n;
        }

        internal static void Clear()
        {
            foreach (var t in s_Active)
            {
                t.killed = true;
                t.isPlaying = false;
                t.OnKilled();
            }
            s_Active.Clear();
            s_ByTarget.Clear();
        }
    }
}
