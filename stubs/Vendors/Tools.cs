// Stand-in for the maker's in-house helper SDK (Norvario.SDK / Papabox.SDK Tools), which can't be had.
using System;

namespace Norvario.SDK
{
    public static class Tools
    {
        // Unix seconds now.
        public static long Timestamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // Count-down text "HH:mm:ss"; a past time shows 00:00:00.
        public static string FormatTime(int seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }
    }
}

namespace Papabox.SDK
{
    public static class Tools
    {
        public static long Timestamp()
        {
            return Norvario.SDK.Tools.Timestamp();
        }

        public static string FormatTime(int seconds)
        {
            return Norvario.SDK.Tools.FormatTime(seconds);
        }
    }
}
