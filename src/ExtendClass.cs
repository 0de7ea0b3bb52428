/*
 * Extension helpers for Unity UI: toggling a Graphic's GameObject, setting an Image's alpha from a
 * 0–255 value, finding a typed component by child path, treating null and empty strings alike, and
 * reading, writing or swapping the anchored positions of Graphics whose transform is a
 * RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ExtendClass
{
    public static void SetColor(this Text Text, int r, int g, int b, int a)
    {
    }

    public static void SetActive(this Graphic componet, bool active)
    {
        if (componet != null && componet.gameObject == null)
        {
            Debug.Log("");
        }
        componet.gameObject.SetActive(active);
    }
    
    //图片隐藏
    public static void SetAlpha(this Image obj, int value)
    {
        Color color = obj.color;
        // Example: 128 becomes 128/255 ≈ 0.502; values outside 0–255 are not clamped here.
        color.a = value / 255f;
        if (value == 0)
            color.a = 0;
        obj.color = color;
    }
    public static T GetComponent<T>(this Transform obj, string path)
    {
        // Find takes a path relative to obj, such as "Panel/Title"; when nothing matches,
        // default(T), null for classes, is returned.
        Transform t = obj.Find(path);
        if (t != null)
            return t.gameObject.GetComponent<T>();

        return default(T);
    }
    public static bool IsNull(this string str)
    {
        // Whitespace-only strings count as not empty.
        if (str == null || str.Length <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public static void SetUIPositionAn(this Graphic componet, Vector2 vec2)
    {
        RectTransform rect = componet.gameObject.transform as RectTransform;
        if (rect != null)
        {
            rect.anchoredPosition = vec2;
        }
        else
        {
            Debug.LogError("Not have RectTransform");
        }
    }
    public static Vector2 GetUIPositionAn(this Graphic componet)
    {
        RectTransform rect = componet.gameObject.transform as RectTransform;
        if (rect != null)
        {
            return rect.anchoredPosition;
        }
        else
        {
            Debug.LogError("Not have RectTransform");
            // A missing RectTransform returns (0,0), which callers cannot tell from a real
            // position at the origin.
            return new Vector2(0, 0);
        }
    }


    /// <summary>
    /// Not an extension method, so call it as ExtendClass.SwapUIPositionAn; if either transform is
    /// not a RectTransform, neither position changes.
    /// </summary>
    public static void SwapUIPositionAn(Graphic componet1, Graphic componet2)
    {
        RectTransform rect1 = componet1.gameObject.transform as RectTransform;
        RectTransform rect2 = componet2.gameObject.transform as RectTransform;
        if (rect1 != null && rect2 != null)
        {
            Vector2 vec1 = rect1.anchoredPosition;
            rect1.anchoredPosition = rect2.anchoredPosition;
            rect2.anchoredPosition = vec1;
        }
        else
        {
            Debug.LogError("Swap Error!  Not have RectTransform");
        }
    }
}
