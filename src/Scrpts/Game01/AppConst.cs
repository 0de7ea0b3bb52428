namespace Scrpts.Game01
{
    public static class AppConst
    {
        // Rating link (Window_Aprise); the game's own store page is not known, so the maker's page
        // (Game02.AppConst.MoreGameUrl) stands in.
        public static readonly string LikeUrl = "https://play.google.com/store/apps/developer?id=NorvaRio";
    }
}
