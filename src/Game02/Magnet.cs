/*
 * Maze magnet moved by the direction buttons. It records contact with walls tagged ColliderHor or
 * ColliderVer, and reaching an object tagged E or named Exit releases the key. Paying gold through
 * ICostGold releases it as well. Both routes end in IClickNextBut, which hides the maze buttons
 * and plays chat 223. When that chat ends, the key becomes clickable and m_MyMove is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class Magnet : MonoBehaviour 
    {
        public GameObject m_MyMove;
        public GameObject ResetBtn;
        public GameObject NextBtn;
        public Image m_Key;
        public Image StarKey;
        /// <summary>
        /// Set in Awake by the latest instance; MazeChestPop.NextLevel reaches ICostGold through
        /// it, so it is null until a Magnet has woken.
        /// </summary>
        public static Magnet instance;
        public static Magnet Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// True from entering contact with a ColliderHor wall until leaving it; the vertical flag
        /// works the same way for ColliderVer.
        /// </summary>
        private bool isCollisionHor;
        private bool isCollisionVer;

        void Awake()
        {
            instance = this;
        }

        public bool IsCollisionHor
        {
            get
            {
                return isCollisionHor;
            }

            set
            {
                 isCollisionHor = value;
            }
        }

        public bool IsCollisionVer
        {
            get
            {
                return isCollisionVer;
            }

            set
            {
                 isCollisionVer = value;
            }
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.transform.tag == "ColliderHor")
            {
                isCollisionHor = true;
                Debug.Log("碰到水平的了");
            }

            if (collision.transform.tag == "ColliderVer")
            {
                isCollisionVer = true;
                Debug.Log("碰到竖直的了");
            }
        }

        void OnCollisionExit2D(Collision2D collision)
        { 
            if (collision.transform.tag == "ColliderHor")
            {
                isCollisionHor = false;
            }

            if (collision.transform.tag == "ColliderVer")
            {
                isCollisionVer = false;
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // A match on either the tag or the object name counts as reaching the exit.
            if (other.gameObject.tag == "E" || other.gameObject.name == "Exit")  
            {
                // The flag is saved before the release call, so the enter and stay callbacks
                // together fire it at most once.
                if (!GameDataManager.GetOpreationData("M9KeyOut"))
                {
                    GameDataManager.SaveOperationData("M9KeyOut");
                    IClickNextBut();
                }
            }

        }

        /// <summary>
        /// Repeats the exit check on every physics step while overlapping; after the first release
        /// the saved flag makes it do nothing.
        /// </summary>
        void OnTriggerStay2D(Collider2D other)
        {
            if (other.gameObject.tag == "E" || other.gameObject.name == "Exit")
            {
                if (!GameDataManager.GetOpreationData("M9KeyOut"))
                {
                    GameDataManager.SaveOperationData("M9KeyOut");
                    IClickNextBut();
                }
            }

        }

        public void IClickNextBut()
        {
            ResetBtn.SetActive(false);
            NextBtn.SetActive(false);
            Window_Chat.ChargeStartChat("223",true);
            Window_Chat.SetFinishCallBack(()=> 
            {
                    m_Key.raycastTarget = true;
                    m_MyMove.gameObject.SetActive(false);
            });
            m_Key.Show();
        }

        public void ICostGold()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Example: with Gold 30 and breakGold[4] 20, the purchase goes through and leaves Gold
            // at 10; with Gold 15, the not-enough window opens instead.
            if (GameDataManager.Gold < GameDataManager.breakGold[4])
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
            }
            else
            {
                GameDataManager.Gold -= GameDataManager.breakGold[4];
                StarKey.Hide();
                IClickNextBut();
                GameDataManager.SaveOperationData("M9CostGold");
            }
        }
    }
}
