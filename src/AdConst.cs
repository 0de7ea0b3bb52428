/// <summary>
/// 广告常量
/// </summary>
public static class AdConst
{
    /// <summary>
    /// 插屏广告时间间隔(秒)
    /// </summary>
    public const float NormalAdCd = 240;
}
