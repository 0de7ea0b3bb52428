/*
 * Provides shortcut fades and instant visibility changes for UI Images and Texts through DOTween.
 * Every method first calls DOComplete, which jumps any tween already running on that graphic to
 * its end, so a new change starts from a settled color and two fades never run on it at once. Show
 * and Hide fade alpha to 1 or 0 over one second and return the Tweener so callers can chain it.
 * Visiable, InVisiable and Shadow set alpha at once. Overloads taking a bool set raycastTarget
 * before the fade starts, so input blocking changes immediately, not when the fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class Extension
{
    #region UIImage
    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="Image"></param>
    /// <returns></returns>
    public static Tweener Show(this Image Image)
    {
        Image.DOComplete();
        return Image.DOFade(1, 1f);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    /// <param name="Image"></param>
    /// <returns></returns>
    public static Tweener Hide(this Image Image)
    {
        Image.DOComplete();
        return Image.DOFade(0, 1f);
    }

    public static void Shadow(this Image Image, float shadow)
    {
        // Alpha is in 0–1 units here, e.g. 0.5 for half opacity, unlike ExtendClass.SetAlpha,
        // which takes 0–255.
        Image.DOComplete();
        Color color = Image.color;
        color.a = shadow;
        Image.color = color;
    }

    public static Tweener Show(this Image Image, float showTime)
    {
        Image.DOComplete();
        // showTime only delays the one-second fade while DOComplete still runs at once; e.g.
        // showTime 2 reaches full alpha 3 seconds after the call.
        return Image.DOFade(1f, 1f).SetDelay(showTime);
    }


    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="Image"></param>
    /// <returns></returns>
    public static Tweener Show(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(1, 1f);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    /// <param name="Image"></param>
    /// <returns></returns>
    public static Tweener Hide(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(0, 1f);
    }

    /// <summary>
    /// 图片不可见
    /// </summary>
    /// <param name="Image"></param>
    public static void InVisiable(this Image Image)
    {
        Image.DOComplete();
        Color color = Image.color;
        // Only alpha changes, so RGB is kept and a later Visiable restores the same color at full
        // opacity.
        color.a = 0;
        Image.color = color;
    }

    public static void InVisiable(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 0;
        Image.color = color;
        Image.raycastTarget = RaycastTarget;
    }

    /// <summary>
    /// 图片可见
    /// </summary>
    /// <param name="Image"></param>
    public static void Visiable(this Image Image)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 1;
        Image.color = color;
    }

    public static void Visiable(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 1;
        Image.color = color;
        Image.raycastTarget = RaycastTarget;
    }
    #endregion

    #region UIText
    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="Text"></param>
    public static Tweener Show(this Text Text)
    {
        Text.DOComplete();
        return Text.DOFade(1, 1f);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    /// <param name="Text"></param>
    public static Tweener Hide(this Text Text)
    {
        Text.DOComplete();
        return Text.DOFade(0, 1f);
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="Text"></param>
    public static Tweener Show(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete();
        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(1, 1f);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    /// <param name="Text"></param>
    public static Tweener Hide(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete();
        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(0, 1f);
    }

    /// <summary>
    /// 文本不可见
    /// </summary>
    /// <param name="Text"></param>
    public static void InVisiable(this Text Text)
    {
        Text.DOComplete();
        Color color = Text.color;
        color.a = 0;
        Text.color = color;
    }

    /// <summary>
    /// 文本可见
    /// </summary>
    /// <param name="Text"></param>
    public static void Visiable(this Text Text)
    {
        Text.DOComplete();
        Color color = Text.color;
        color.a = 1;
        Text.color = color;
    }


    public static Tweener PasswordRight(this Text Text)
    {
        Text.DOComplete();
        // Replaces the text with a check mark over 0.5 s with rich text enabled, showing scrambled
        // characters while the tween runs.
        return Text.DOText("✓", 0.5f, true, ScrambleMode.All);
    }

    #endregion
}
