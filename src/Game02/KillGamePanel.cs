/*
 * Runs a shooting mini-game. Each frame Update moves two soldiers and a sight up and down between
 * fixed limits, and turns the sight red while it is within 30 units of a live soldier.
 * IShootSomeOne spends one of three bullets and kills a soldier under the sight. It then uses the
 * shot and kill counts to decide on a win, a loss or a timed wait. IWin and YouLost both cancel
 * that pending timer and run a chat. Its finish callback either leaves for mission index 11 or
 * shows a game-over screen and resets the round. ICostGold lets the player pay 2 gold to win at
 * once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class KillGamePanel : MonoBehaviour
    {
        public Image Soldier1;//士兵1
        public Image Soldier2;//士兵2
        public Image m_Soldier1Body;
        public Image m_Soldier2Body;
        public Image Sight;//目标
        public Image LastTime;
        public Image[] m_Bullet;
        private int m_BulletNumb;
        /// <summary>
        /// Units per second in local space. At 60 frames per second a soldier moves about 3.3 units
        /// per frame. The sight's 251 against 200 makes it drift relative to the soldiers, so the
        /// points where they line up keep changing.
        /// </summary>
        private int MoveSpeed = 200;//运动速度
        private int SightMoveSpeed = 251;//目标运动速度
        /// <summary>
        /// Soldier1 and the sight move up when their flag is true, but Soldier2 moves down when its
        /// flag is true. With all three false, Soldier1 and the sight go down and Soldier2 goes up.
        /// </summary>
        private bool Soldier1MoveUp;//运动方向
        private bool Soldier2MoveDown;
        private bool SightMoveUp;
        public Image m_ShadowImage;
        public Text m_GameOverText;
        bool IsSoldier1Die=false;
        bool IsSoldier2Die = false;
        /// <summary>
        /// Set when a shot kills Soldier1 so the same shot cannot also kill Soldier2, and cleared
        /// at the end of every shot.
        /// </summary>
        bool IKillOne = false;
        /// <summary>
        /// IShootTimes counts shots fired and indexes m_Bullet. IShootNumber counts soldiers
        /// killed.
        /// </summary>
        int IShootTimes = 0;
        int IShootNumber = 0;
        /// <summary>
        /// Mission11 hides the bag and the prompt when it opens this game. IWin's callback and
        /// TouchShadow bring them back.
        /// </summary>
        Window_Bag bag;
        Window_Common common;
        private void Awake()
        {
            Sight.color = Color.green;
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        }
        private void Update()
        {
            SoldierMove();
        }
        /// <summary>
        /// Kept between frames. Once a soldier dies its value stops updating and is parked at 50,
        /// above the 30 threshold, so a dead soldier cannot keep the sight red.
        /// </summary>
        float dis1;
        float dis2;
        private void SoldierMove()
        {
            if (IsSoldier1Die == false)
            {
                dis1 = Vector3.Distance(Sight.transform.localPosition, Soldier1.transform.localPosition);
            }
            if (IsSoldier2Die == false)
            {
                dis2 = Vector3.Distance(Sight.transform.localPosition, Soldier2.transform.localPosition);
            }
            // 30 is the same hit radius IShootSomeOne uses, so red means a shot now would hit.
            // Example: a soldier at y 100 and the sight at y 120 on the same x gives 20, so the
            // sight turns red.
            if (dis1 < 30 || dis2 < 30)
            {
                Sight.color = Color.red;
            }
            else
            {
                Sight.color = Color.green;
            }
            // Direction flips only after a position has passed its limit, so an object can
            // overshoot by up to one frame's step before turning back.
            if (Soldier1.transform.localPosition.y < -269)//下边界检测
            {
                Soldier1MoveUp = true;
            }
            else if (Soldier1.transform.localPosition.y > 269)//上边界检测
            {
                Soldier1MoveUp = false;
            }
            if (Soldier2.transform.localPosition.y < -269)//下边界检测
            {
                Soldier2MoveDown = false;
            }
            else if (Soldier2.transform.localPosition.y > 269)//上边界检测
            {
                Soldier2MoveDown = true;
            }
            // The sight's limits of ±279 are a little wider than the soldiers' ±269.
            if (Sight.transform.localPosition.y < -279)//下边界检测
            {
                SightMoveUp = true;
            }
            else if (Sight.transform.localPosition.y > 279)//上边界检测
            {
                SightMoveUp = false;
            }
            if (IsSoldier1Die == false)
            {
                Soldier1.transform.localPosition += (Soldier1MoveUp ? Vector3.up : Vector3.down) * MoveSpeed * Time.deltaTime;//控制y轴平移
            }
            if (IsSoldier2Die == false)
            {
                Soldier2.transform.localPosition += (Soldier2MoveDown ? Vector3.down : Vector3.up) * MoveSpeed * Time.deltaTime;//控制y轴平移
            }
             
            // The sight keeps moving after both soldiers are dead; only the soldiers stop.
            Sight.transform.localPosition += (SightMoveUp ? Vector3.up : Vector3.down) * SightMoveSpeed * Time.deltaTime;//控制y轴平移
        }
        public void IShootSomeOne()
        {
            SoundManager.Instance.PlayEffect(SoundName.ShotWithSilencer);
            // The icon hidden is the one at the current shot index. The round is always decided by
            // the third shot, so m_Bullet needs at least three entries.
            m_Bullet[IShootTimes].Hide();
            IShootTimes++;//发射次数
            m_BulletNumb = 3 - IShootTimes;
          
            // Both distances are taken from the same sight position before either kill is applied.
            float distance1 = Vector3.Distance(Sight.transform.localPosition, Soldier1.transform.localPosition);
            float distance2 = Vector3.Distance(Sight.transform.localPosition, Soldier2.transform.localPosition);
            // Killing Soldier1 sets IKillOne, which makes the Soldier2 check fail. So one shot
            // kills at most one soldier, even when the sight overlaps both.
            if (distance1 <30&&IKillOne==false&&IsSoldier1Die==false)
            {
                IsSoldier1Die = true;
                Soldier1.gameObject.SetActive(false);
                IShootNumber++;//击杀数量
                m_Soldier1Body.Hide();
                dis1 = 50;
                IKillOne = true;
            }
            if (distance2 < 30 && IKillOne == false && IsSoldier2Die == false)
            {
                IsSoldier2Die = true;
                Soldier2.gameObject.SetActive(false);
                IShootNumber++;//击杀数量
                dis2 = 50;
                m_Soldier2Body.Hide();
            }
            // The first shot starts the countdown: 5 seconds to get the remaining soldier after a
            // hit, or 8 seconds to get both after a miss. LastTime's fill drains to 0 over the
            // same time, and IsIKillAll judges the result when it ends.
            if (IShootTimes == 1)
            {
                if (IShootNumber == 1)
                {
                    LastTime.Show();
                    LastTime.DOFillAmount(0,5);
                    Invoke("IsIKillAll", 5);//5S击杀另一个
                }
                else
                {
                    LastTime.Show();
                    LastTime.DOFillAmount(0, 8);
                    Invoke("IsIKillAll", 8);//8S击杀两个
                }
             
            }
            // On the second shot, two kills win and no kills lose. Exactly one kill leaves the
            // timer running and allows a third shot.
            if (IShootTimes == 2)
            {
                if (IShootNumber == 2)
                {
                    IWin();
                }
                else if (IShootNumber == 0)
                {
                    YouLost();
                }
            }
            // The third shot always ends the round, whatever the timer shows.
            if (IShootTimes == 3)
            {
                if (IShootNumber == 2)
                {
                    IWin();
                }
                else
                {
                    YouLost();
                }
            }
            IKillOne = false;
        }
        /// <summary>
        /// Timer expiry wins only when both soldiers are down; anything less loses.
        /// </summary>
        private void IsIKillAll()
        {
            if (IShootNumber == 2)
            {
                IWin();
            }
            else
            {
                YouLost();
            }
        }
        private void YouLost()
        {
            // This stops the pending IsIKillAll from the first shot, so it cannot call the loss
            // again while its chat is open or end a round that has already been reset.
            CancelInvoke();
            Window_Chat.ChargeStartChat("245", false);
            // The reset waits until chat 245 closes. It puts all three objects back on x -421.2
            // with the sight between the soldiers, clears every direction and death flag and both
            // counters, hides and refills the timer bar, and shows every bullet icon.
            Window_Chat.SetFinishCallBack(() =>
            {
                GameOver();
                Soldier1.gameObject.SetActive(true);
                Soldier2.gameObject.SetActive(true);
                Soldier1.rectTransform.localPosition = new Vector3(-421.2f, 178, 0);
                Soldier2.rectTransform.localPosition = new Vector3(-421.2f, -178, 0);
                Sight.rectTransform.localPosition = new Vector3(-421.2f, 0, 0);
                m_Soldier1Body.Show();
                m_Soldier2Body.Show();
                IShootTimes = 0;
                IShootNumber = 0;
                Soldier1MoveUp = false;
                Soldier2MoveDown = false;
                SightMoveUp = false;
                IsSoldier1Die = false;
                IsSoldier2Die = false;
                LastTime.Hide();
                LastTime.DOFillAmount(1, 0.1f);
                for (int a = 0; a < m_Bullet.Length; a++)
                {
                    m_Bullet[a].Show();
                }
            });
            
        }
        /// <summary>
        /// Cancelling the pending IsIKillAll keeps a timer from calling YouLost after a win. The
        /// IWin flag saved here makes Mission11.IReadyTokill skip the mini-game on later visits.
        /// </summary>
        private void IWin()
        {
            CancelInvoke();
            Soldier1.gameObject.SetActive(false);
            m_Soldier1Body.Hide();
            Soldier2.gameObject.SetActive(false);
            m_Soldier2Body.Hide();
            GameDataManager.SaveOperationData("IWin");
            Window_Chat.ChargeStartChat("246", true);
            Window_Chat.SetFinishCallBack(() =>
            {
                // Once chat 246 closes, this restores the bag and prompt hidden when the game
                // opened, then hides this panel and moves to mission index 11 with the completion
                // flags saved.
                bag.gameObject.SetActive(true);
                common.ShowPrompt();
                this.gameObject.SetActive(false);
                GameManager.Instance.GoTo(11, true);//前往第二个任务
                GameDataManager.SaveOperationData("M11Finish");
                GameDataManager.SaveSetting("Mission1Finish", "11");
            });
        }
        
        private void GameOver()
        {
            // The common window is hidden and the shadow is made to catch raycasts, so it blocks
            // input underneath while the game-over text from key 1115 is shown. TouchShadow undoes
            // each of these steps.
            common.gameObject.SetActive(false);
            m_ShadowImage.raycastTarget = true;
            m_ShadowImage.Show();
            m_GameOverText.Show();
            m_GameOverText.text = LanguageManager.Instance.GetText("1115");
        }
        public void TouchShadow()
        {
            m_ShadowImage.Hide();
            m_GameOverText.Hide();
            m_ShadowImage.raycastTarget = false;
            common.gameObject.SetActive(true);
        }
        public void ICostGold()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Example: 5 gold becomes 3 and IWin runs. With 1 gold nothing is spent; the shortage
            // window opens and the round goes on.
            if (GameDataManager.Gold<2)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                return;
            }
            else
            {
                GameDataManager.Gold = GameDataManager.Gold - 2;
            }
            IWin();
        }
    }
}
