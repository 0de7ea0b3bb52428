using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 进度条: a filled image whose fill is the progress.
/// </summary>
public class ProgressBar : Image
{
    /// <summary>
    /// 进度 0..1
    /// </summary>
    public float Value
    {
        get { return fillAmount; }
        set { fillAmount = value; }
    }
}
