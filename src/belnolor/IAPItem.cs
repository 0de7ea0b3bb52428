namespace belnolor
{
    /// <summary>
    /// Product IDs of the IAP config (Resources/PapaboxSdk/GameAd_IAP/IAPConfig).
    /// </summary>
    public static class IAPItem
    {
        // Remove ads.
        public const int BuyAd = 5;
    }
}
