/*
 * Scene logic for mission 8, with a countdown. The first visit plays chats 210 and 209, then
 * starts a Window_Common timer with ReloadMission8 as its callback and saves M8TalkOver. Later
 * visits resume the timer from GameDataManager.Timer + 1 unless M8Finish is saved. Touching the
 * red line ends in GameOver, whose overlay click calls ReloadMission8, while the stair leads
 * through Btn_Next to GoTo(8). bag and common are cached in Init, and GameOver and ReloadMission8
 * depend on them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class Mission8 : MissionBase
    {
        public UnityEngine.GameObject m_HideGameObject;
        public UnityEngine.UI.Image m_MyFinishDraw1;
        public UnityEngine.UI.Image m_MyFinishDraw2;
        public UnityEngine.UI.Image m_MyCamera;
        public UnityEngine.UI.Image m_OutBut;
        public UnityEngine.UI.Image m_TouchBut;
        public UnityEngine.UI.Image m_RedLineBut1;
        public UnityEngine.UI.Image m_RedLineBut2;
        public UnityEngine.UI.Image m_ShadowImage;
        public UnityEngine.UI.Text m_LostText;

        private Window_Bag bag;
        private Window_Common common;
        /// <summary>
        /// Value handed to ShowTimer; Init overwrites it when resuming, and ReloadMission8 sets it
        /// back to 241.
        /// </summary>
        public int index = 241;
        public override void Init(MissionName Name)
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            // Init replays saved progress onto the scene in order: painting done, then camera used
            // or mission finished, then the timer.
            if (GameDataManager.GetOpreationData("PaintingRightColor"))
            {
                m_MyFinishDraw1.gameObject.SetActive(true);
                m_MyFinishDraw2.gameObject.SetActive(true);
                m_MyCamera.Show();
                m_MyCamera.raycastTarget = true;
                m_MyFinishDraw2.raycastTarget = true;
            } 
            if (GameDataManager.GetOpreationData("PCM8UseVideocamera")|| GameDataManager.GetOpreationData("M8Finish"))
            {
                m_TouchBut.raycastTarget = false;
                m_OutBut.raycastTarget = true;
                m_RedLineBut1.raycastTarget = true;
                m_RedLineBut2.raycastTarget = true;
            }
            if (GameDataManager.GetOpreationData("M8TalkOver") && !GameDataManager.GetOpreationData("M8Finish"))
            {
                // Example: a saved Timer of 100 resumes the countdown with 101.
                index = GameDataManager.Timer + 1;
                Debug.Log(index);
    		    WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowTimer(index, ReloadMission8);
	            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).IsStartTimer = true;
            }
            ShowChat();
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).NeedTime = true;
            base.Init(Name);
        }
        public void Btn_Next()
        {
            // Disabling these stops a second click during the one-second wait from queuing another
            // transition.
            m_OutBut.raycastTarget = false;
            m_RedLineBut1.raycastTarget = false;
            m_RedLineBut2.raycastTarget = false;
            // Cancels a pending ShowLastChat so it cannot start after the mission has been left.
            CancelInvoke();
            var sequence = DOTween.Sequence();
            SoundManager.Instance.PlayEffect(SoundName.DownStairs);
            sequence.AppendInterval(1f);
            sequence.AppendCallback(() =>
            {
                // M8Finish is saved before GoTo, so a later Init skips resuming the timer.
                GameDataManager.SaveOperationData("M8Finish");
                GameManager.Instance.GoTo(8, true);
                GameDataManager.SaveSetting("Mission1Finish", "8");
            });
        }

        public void IClickDoorBut()
        {
            SoundManager.Instance.PlayEffect(SoundName.unlocking);
            m_HideGameObject.SetActive(false);
            Window_Chat.ChargeStartChat("211", true);
            if (!GameDataManager.GetOpreationData("PCM8DoorOpen"))
            {
                GameDataManager.SaveOperationData("PCM8DoorOpen");
            }
        }

        public void OnClickStair()
        {
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideTimer();
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).NeedTime = false;
            Btn_Next();
        }


        public void OnClickRedLine()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // The timer is hidden and NeedTime cleared before either branch, so the countdown is
            // gone while the chat plays.
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideTimer();
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).NeedTime = false;
            // The first touch plays chat 270 and ends the game when that chat finishes; once
            // M8TouchRedLine is saved, later touches end it at once.
            if (GameDataManager.GetOpreationData("M8TouchRedLine"))
            {
                GameOver();
            }
            else
            {
                Window_Chat.ChargeStartChat("270", false);
                GameDataManager.SaveOperationData("M8TouchRedLine");
                Window_Chat.SetFinishCallBack(() =>
                {
                    GameOver();
                });
            }
        }

        /// <summary>
        /// Restarts this mission (index 7). It clears its saved actions, shows the bag and
        /// common windows again that GameOver hid, and resets LastMission.
        /// </summary>
        private void ReloadMission8()
        {
            // Restores the default that ShowLastChat passes to ShowTimer.
            index = 241;
            bag.gameObject.SetActive(true);
            common.gameObject.SetActive(true);
            GameDataManager.ClearMissionDatas(7);
            MissionManager.Instance.ClearAll();
            GameDataManager.LastMission = -1;
    		GameManager.Instance.GoTo(7, true);
        }

        public void IClickOtherDoor()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            UIRoot.Instance.ShowTop("2800");
        }

        public void ShowChat()
        {
            // Once the talk is saved, the chats are skipped and Init handles the timer instead.
            if (GameDataManager.GetOpreationData("M8TalkOver"))
            {
                return;
            }
            Window_Chat.ChargeStartChat("210", true);

            Window_Chat.SetFinishCallBack(() =>
            {
                Debug.Log("第一断对话讲完了");
                // The second chat starts 0.1 s later through Invoke rather than inside this finish
                // callback.
                Invoke("ShowLastChat", 0.1f);
            });
        }
        private void ShowLastChat()
        {
            Debug.Log("开始第2断对话");
            Window_Chat.ChargeStartChat("209", true);
            
            // The timer start and the M8TalkOver save wait for chat 209 to finish, so until then
            // Init finds no saved talk and both chats play again.
            Window_Chat.SetFinishCallBack(() =>
            {
                Debug.Log("实例化计时器");
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowTimer(index, ReloadMission8);
            	WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).IsStartTimer = true;
                GameDataManager.SaveOperationData("M8TalkOver");
            });
        }

        public void ITouchRoom()
        {
            // Nothing happens unless the camera is the selected bag item.
            if (bag.IsSelect("M8Videocamera"))
            {
                Window_Chat.ChargeStartChat("269", false);
            }
        }

        public void IClickShadowBut()
        {
            // The reload runs first; the overlay is then hidden, made unclickable and its text
            // cleared.
            ReloadMission8();
            m_ShadowImage.Hide();
            m_LostText.Hide();
            m_ShadowImage.raycastTarget = false;
            m_LostText.text = null;
        }

        public void GameOver()
        {
            // Hides the bag and common windows, which ReloadMission8 turns back on.
            bag.gameObject.SetActive(false);
            common.gameObject.SetActive(false);
            MissionManager.Instance.ClosePop();
            m_ShadowImage.Show();
            // Made a raycast target so clicks on it reach its handler; IClickShadowBut turns this
            // off again.
            m_ShadowImage.raycastTarget = true;
            m_LostText.Show();
            m_LostText.text = LanguageManager.Instance.GetText("1115");
        }
    }
}
