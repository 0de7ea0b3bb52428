using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// 游戏目录 (startgamedatas/GameConfig): the games in list order; the first is the one the hub
    /// opens at start.
    /// </summary>
    [System.Serializable]
    public class GameConfig
    {
        public List<GameItemData> list;

        public GameItemData GetFirstItem()
        {
            return list[0];
        }

        /// <summary>
        /// null when no game has that ID.
        /// </summary>
        public GameItemData GetItemData(string gameID)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].GameID == gameID)
                {
                    return list[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 游戏注册参数: one catalogue entry.
    /// </summary>
    [System.Serializable]
    public class GameItemData
    {
        /// <summary>
        /// "HX_Game", "HC_Game" or "TG_Game"
        /// </summary>
        public string GameID;
        /// <summary>
        /// 1 = the game ships built in and is never downloaded
        /// </summary>
        public int ID;
        /// <summary>
        /// the game's bundles, by AssetBundleNames member name
        /// </summary>
        public string[] ABNames;
        /// <summary>
        /// 显示的游戏名
        /// </summary>
        public string GameName;
        /// <summary>
        /// "Hot", else shown as new
        /// </summary>
        public string Tag;
        /// <summary>
        /// 游戏图片 in starttextures
        /// </summary>
        public string PicName;
        /// <summary>
        /// setting saved when the game is finished
        /// </summary>
        public string OverKey;
    }

    /// <summary>
    /// 游戏类型 (DataManager.GameType)
    /// </summary>
    public enum GameType
    {
        /// <summary>
        /// 黄村 HuangCun
        /// </summary>
        baixiaoquan = 1,
        /// <summary>
        /// 特工 TeGong
        /// </summary>
        tegong = 2,
        belnolor = 3,
    }
}
