// Stand-in for DOTween's ShortcutExtensions and DOTweenModuleUI (DOTween is not available here).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    // The shortcuts tween the receiver's real property; the receiver is the tween's target for the
    // target controls (DOComplete, DOKill...). Setters write the property every tick. Snapping,
    // shake randomness and vibrato are accepted and not modelled.
    public static class ShortcutExtensions
    {
        /// <summary>
        /// A fixed seed gives the same shake offsets in the same order on every run of the game,
        /// where DOTween's shakes vary from run to run.
        /// </summary>
        static readonly System.Random s_Shake = new System.Random(12345);

        // --- builders ---

        internal static Tweener Make(object target, float duration, Func<Tweener, Action<float>> setup)
        {
            var t = new Tweener(duration, setup);
            t.SetTarget(target);
            return t;
        }

        internal static float Lerp(float a, float b, float t)
        {
            return t == 1f ? b : t == 0f ? a : a + (b - a) * t;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));
        }

        internal static Vector3 Add(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return Make(target, duration, tw =>
            {
                float s = get();
                float e = tw.relative ? s + end : end;
                return t => set(Lerp(s, e, t));
            });
        }

        internal static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return Make(target, duration, tw =>
            {
                Vector3 s = get();
                Vector3 e = tw.relative ? Add(s, end) : end;
                return t => set(Lerp(s, e, t));
            });
        }

        internal static Tweener V2(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration)
        {
            return Make(target, duration, tw =>
            {
                Vector2 s = get();
                Vector2 e = tw.relative ? new Vector2(s.x + end.x, s.y + end.y) : end;
                return t => set(Lerp(s, e, t));
            });
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        static Tweener Rotate(Transform target, bool local, Vector3 end, float duration, RotateMode mode)
        {
            bool writeLocal = local || mode == RotateMode.LocalAxisAdd;
            return Make(target, duration, tw =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    // Added about the local axes step by step, so turns that overlap add up (exact for the one-axis turns the game uses).
                    float done = 0f;
                    return t =>
                    {
                        target.localEulerAngles = Add(target.localEulerAngles, new Vector3(end.x * (t - done), end.y * (t - done), end.z * (t - done)));
                        done = t;
                    };
                }
                Vector3 s = writeLocal ? target.localEulerAngles : target.eulerAngles;
                Vector3 e;
                if (mode == RotateMode.Fast)
                {
                    e = new Vector3(s.x + DeltaAngle(s.x, end.x), s.y + DeltaAngle(s.y, end.y), s.z + DeltaAngle(s.z, end.z));
                }
                else
                {
                    // WorldAxisAdd also lands here and goes straight to the given angles, unlike
                    // DOTween, which adds the turn about the world axes.
                    e = end;
                }
                return t =>
                {
                    Vector3 v = t == 1f ? end : Lerp(s, e, t);
                    if (writeLocal)
                    {
                        target.localEulerAngles = v;
                    }
                    else
                    {
                        target.eulerAngles = v;
                    }
                };
            });
        }

        // Punch: oscillates towards the punch and back, ending exactly at the start value.
        internal static float PunchAt(float t, int vibrato, float elasticity)
        {
            if (t <= 0f || t >= 1f)
            {
                return 0f;
            }
            float s = (float)Math.Sin(t * Math.PI * Math.Max(1, vibrato));
            if (s < 0f)
            {
                s *= Mathf01(elasticity);
            }
            return s * (1f - t);
        }

        static float Mathf01(float v)
        {
            return v < 0f ? 0f : v > 1f ? 1f : v;
        }

        // Shake: random offsets in x and y (fading out if asked), ending exactly at the start value.
        static Vector3 Shake(float t, float strength, bool fadeOut)
        {
            if (t <= 0f || t >= 1f)
            {
                return new Vector3(0f, 0f, 0f);
            }
            float k = strength * (fadeOut ? 1f - t : 1f);
            double a = s_Shake.NextDouble() * Math.PI * 2;
            return new Vector3((float)Math.Cos(a) * k, (float)Math.Sin(a) * k, 0f);
        }

        // --- Transform ---

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Make(target, duration, tw =>
            {
                Vector3 s = target.localEulerAngles;
                return t =>
                {
                    float k = PunchAt(t, vibrato, elasticity);
                    target.localEulerAngles = k == 0f ? s : new Vector3(s.x + punch.x * k, s.y + punch.y * k, s.z + punch.z * k);
                };
            });
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return Make(target, duration, tw =>
            {
                Vector3 s = target.localPosition;
                return t => target.localPosition = Add(s, Shake(t, strength, fadeOut));
            });
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Make(target, duration, tw =>
            {
                Vector3 s = target.localEulerAngles;
                return t =>
                {
                    // Only the z angle shakes here, driven by the x of the offset; DOTween's
                    // DOShakeRotation with a float strength shakes all three angles.
                    Vector3 o = Shake(t, strength, fadeOut);
                    target.localEulerAngles = new Vector3(s.x, s.y, s.z + o.x);
                };
            });
        }

        // A sequence (with the transform as target) that jumps in arcs and ends exactly at the end value.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // Each arc here is a half sine on y added to a straight line, where DOTween builds the
            // jump from separate tweens that ease up with OutQuad and down with InQuad.
            int jumps = Math.Max(1, numJumps);
            Tweener move = Make(target, duration, tw =>
            {
                Vector3 s = target.localPosition;
                return t =>
                {
                    Vector3 p = Lerp(s, endValue, t);
                    if (t > 0f && t < 1f)
                    {
                        p.y += jumpPower * Math.Abs((float)Math.Sin(Math.PI * jumps * t));
                    }
                    target.localPosition = p;
                };
            }).SetEase(Ease.Linear);
            Sequence seq = DOTween.Sequence();
            seq.DoAppend(move);
            seq.SetTarget(target);
            return seq;
        }

        // --- Camera, Material ---

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Transform tr = target.transform;
            return Make(target, duration, tw =>
            {
                Vector3 s = tr.localPosition;
                return t => tr.localPosition = Add(s, Shake(t, strength, fadeOut));
            });
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Float(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);
        }

        // --- target controls: act on the root tweens whose target is this component ---

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return TweenManager.ForTarget(target, t => t.DoComplete(withCallbacks));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.ForTarget(target, t => t.DoKill(complete));
        }

        public static int DOPause(this Component target)
        {
            return TweenManager.ForTarget(target, t => t.DoPause());
        }

        public static int DOPlay(this Component target)
        {
            return TweenManager.ForTarget(target, t => t.DoPlay());
        }

        public static int DOPlayForward(this Component target)
        {
            return TweenManager.ForTarget(target, t => t.DoPlayForward());
        }

        public static int DOPlayBackwards(this Component target)
        {
            return TweenManager.ForTarget(target, t => t.DoPlayBackwards());
        }

        public static int DORestart(this Component target, bool includeDelay = true)
        {
            return TweenManager.ForTarget(target, t => t.DoRestart(includeDelay, -1f));
        }

        public static int DORewind(this Component target, bool includeDelay = true)
        {
            return TweenManager.ForTarget(target, t => t.DoRewind(includeDelay));
        }
    }

    public static class DOTweenModuleUI
    {
        // --- Image ---

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return ShortcutExtensions.Make(target, duration, tw =>
            {
                Color s = target.color;
                return t => target.color = new Color(ShortcutExtensions.Lerp(s.r, endValue.r, t), ShortcutExtensions.Lerp(s.g, endValue.g, t),
                    ShortcutExtensions.Lerp(s.b, endValue.b, t), ShortcutExtensions.Lerp(s.a, endValue.a, t));
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = endValue < 0f ? 0f : endValue > 1f ? 1f : endValue;
            return ShortcutExtensions.Float(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }

        // --- Text ---

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        // Reveals the end text character by character over the old one; scrambling just reveals.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string end = endValue ?? "";
            return ShortcutExtensions.Make(target, duration, tw =>
            {
                string s = target.text ?? "";
                return t =>
                {
                    if (t >= 1f)
                    {
                        target.text = end;
                        return;
                    }
                    // richTextEnabled is ignored, so a rich-text tag in endValue can show
                    // half-written during the reveal, unlike DOTween, which reveals tags whole
                    // when it is true.
                    int n = Math.Max(0, Math.Min(end.Length, (int)(t * end.Length)));
                    target.text = end.Substring(0, n) + (s.Length > n ? s.Substring(n) : "");
                };
            });
        }

        // --- CanvasGroup ---

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        // --- RectTransform ---

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.V2(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Float(target, () => target.anchoredPosition.x, x => { var p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Float(target, () => target.anchoredPosition.y, y => { var p = target.anchoredPosition; p.y = y; target.anchoredPosition = p; }, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.V2(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);
        }

        // Ends exactly at the start position.
        public static Tweener DOPunchAnchorPos(this RectTransform target, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return ShortcutExtensions.Make(target, duration, tw =>
            {
                Vector2 s = target.anchoredPosition;
                return t =>
                {
                    float k = ShortcutExtensions.PunchAt(t, vibrato, elasticity);
                    target.anchoredPosition = k == 0f ? s : new Vector2(s.x + punch.x * k, s.y + punch.y * k);
                };
            });
        }
    }
}
