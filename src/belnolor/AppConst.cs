namespace belnolor
{
    /// <summary>
    /// Save file names and fixed strings. The save names differ from the standalone version's
    /// "Settings", "Purchases" and "Missions", which the hub copies into these once.
    /// </summary>
    public static class AppConst
    {
        public const string SettingFile = "BelnoLorSettings";
        public const string MissionFile = "BelnoLorMissions";
        public const string PurchaseFile = "BelnoLorPurchases";
        public const string BagFile = "BelnoLorBag";
        public const string BagFile2 = "BelnoLorBag2";

        // Mission data key of the scene to resume.
        public const string LastSceneTag = "LastScene";

        public const string LikeUrl = "http://appstore.example/belnolor";

        // Where prefabs come from, for error messages.
        public const string WindowPath = "belnolor_prefabs/";
        public const string MissionPath = "belnolor_prefabs/";
        public const string BagPopPath = "belnolor_prefabs/";
    }
}
