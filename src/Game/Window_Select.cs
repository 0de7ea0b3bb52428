/*
 * Lists the configured mini-games, keeps their lock state up to date and starts the chosen game.
 * Awake creates one GameItem per entry in DataManager.gameConfig, so m_GameItems and the config
 * list share indices. Open binds each item to its entry and recomputes the locks. UpdateLock also
 * runs whenever a RefreshGlod notification arrives, until the window is destroyed.
 */
using Game;
using Norvario.SDK;
using System.Collections.Generic;
using UnityEngine;
namespace Game
{
    public class Window_Select : WindowBase
    {
        public GameObject m_GameItem;
        public Transform m_ItemPreant;

        public GameConfig m_GameConfig;

        List<GameItem> m_GameItems;

        void Awake()
        {
            m_GameConfig = DataManager.gameConfig;
            m_GameItems = new List<GameItem>();
            for (int i = 0; i < m_GameConfig.list.Count; i++)
            {
                var item = Instantiate(m_GameItem, m_ItemPreant);
                item.SetActive(true);
                m_GameItems.Add(item.GetComponent<GameItem>());
            }
        }

        void Start()
        {
            BuglyAgent.ConfigDebugMode(false);
            BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
            BuglyAgent.EnableExceptionHandler();

            NotificationCenter.Instance.addObserver(UpdateLock, this, NotificationName.RefreshGlod);
        }

        private void OnDestroy()
        {
            NotificationCenter.Instance.RemoveObserver(this);
        }

        public override void Open()
        {
            base.Open();
            for (int i = 0; i < m_GameItems.Count; i++)
            {
                // Relies on the index match built in Awake, so the config list must keep its size
                // between Awake and Open.
                m_GameItems[i].Init(m_GameConfig.list[i], OnItemClick);
            }

            UpdateLock(null);
        }

        public void UpdateLock(object obj)
        {
            // If the BuyItem setting is true, every item is unlocked and the per-game checks are
            // skipped.
            bool isAllUnLock = DataManager.GetSetttingData("BuyItem", false);
            if (isAllUnLock)
            {
                for (int i = 0; i < m_GameItems.Count; i++)
                {
                    m_GameItems[i].SetUnLock();
                }
                return;
            }

            // Otherwise each game whose OverKey setting is true opens the next one for purchase.
            // E.g. with three games and only the first finished, the second gets ShopBuyUnlock.
            // The last game has no successor, hence the bound check.
            for (int i = 0; i < m_GameItems.Count; i++)
            {
                bool isOver = DataManager.GetSetttingData(m_GameConfig.list[i].OverKey, false);
                if (isOver)
                {
                    bool isbuy = DataManager.GetSetttingData("BuyItem", false);
                    if (isbuy && i + 1 < m_GameItems.Count)
                    {
                        m_GameItems[i + 1].SetUnLock();
                    }
                    else if (i + 1 < m_GameItems.Count)
                    {
                        m_GameItems[i + 1].ShopBuyUnlock();
                    }
                }
            }
        }

        public void OnItemClick(string GameID)
        {
            GameItemData item = m_GameConfig.GetItemData(GameID);
            if (item == null)
            {
                return;
            }

            
          
            // No game starts before GameManager is initialised. The error window's retry requests
            // the server time.
            if (GameManager.Instance.IsGameManagerInit == false)
            {
                Window_NetWorkError.OpenWindow(() =>
                {
                    GameManager.Instance.RequestServerTime();
                });

                return;
            }

            // Each known ID sets a numeric GameID from 1 to 3 before the matching game starts.
            // Window_1Buy1 reads this value, for example. Unknown IDs do nothing.
            if (GameID == "HX_Game")
            {
                GameManager.Instance.GameID = 1;
                BelnoLor_Game.Instance.StartGame(this, item, true);
            }
            else if (GameID == "HC_Game")
            {
                GameManager.Instance.GameID = 2;
                HC_Game.Instance.StartGame(this, item, true);
            }
            else if (GameID == "TG_Game")
            {
                GameManager.Instance.GameID = 3;
                TG_Game.Instance.StartGame(this, item, true);
            }
        }

    }
}
