/*
 * Keeps the game's ad and link settings as static members, so any script reads them through the
 * class name without an instance. It holds an ad interval, a runtime switch for ads, a test-mode
 * flag, web addresses for ad requests and store pages, and the ids handed to the ad services.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class AppConst : MonoBehaviour
    {
        // 广告时间间隔
        public readonly static int NormalAdCd = 240;
        
        // 是否开启广告
        public static bool isPlayAd = false;

        public static readonly bool AdTestMode = false;
        public static readonly string AdUrlCN = "http://api.cn.ads.example/littlegame.php?gameid=78";
        public static readonly string AdUrl = "http://api.ads.example/littlegame.php?gameid=78";
        public static readonly string LikeUrl = "https://play.google.com/store/apps/details?id=com.norvario.planc.ggplay";
        /// <summary>
        /// Unlike its neighbours this address is not readonly, so other code may replace it at
        /// runtime.
        /// </summary>
        public static string MoreGameUrl = "https://play.google.com/store/apps/developer?id=NorvaRio";


        // 广告ID
       
        public static readonly string UnityAdId = "YOUR_UNITY_ADS_GAME_ID";
        public static readonly string MobBannerId = "YOUR_ADMOB_BANNER_ID";
        public static readonly string MobRectBannerId = "YOUR_ADMOB_RECT_BANNER_ID";
        public static readonly string MobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";

        public static readonly string VungleId = "YOUR_VUNGLE_APP_ID";
              
        /// <summary>
        /// Holds two placement ids; readonly stops the array from being replaced but not its
        /// elements from being assigned.
        /// </summary>
        public static readonly string[] VungleAdIds = { "YOUR_VUNGLE_DEFAULT_PLACEMENT_ID", "YOUR_VUNGLE_REWARD_PLACEMENT_ID" };
        public static readonly string UnityRewardPlaceId = "YOUR_ADMOB_REWARD_ID";
    }
}
