/*
 * Runs a wall-climbing puzzle in which the player taps left or right bricks to move a hand upward,
 * with NumberLayer as the step counter that every click handler checks. A correct tap for the
 * current step shows the hand on that brick, starts BGMoveTo to scroll the background and
 * increments the step. A wrong tap breaks that brick, blocks input for one second by taking 8 off
 * the step, and adds to TouchBroken. Three broken bricks show a game-over overlay, and ResetGame
 * restores the board 1.2 s later. Reaching step 6 makes the window clickable, and GoRoom, called
 * directly or through ICostGold, hides this scene and saves the "GoRoom" flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class BGmag : MonoBehaviour
    {
        [HideInInspector]
        public Image Righthand;
        [HideInInspector]
        public Image RightHold;
        [HideInInspector]
        public Image Lefthand;
        [HideInInspector]
        public Image LeftHold;
        [HideInInspector]
        public Image[] LeftBrick;
        [HideInInspector]
        public Image[] RightBrick;
        [HideInInspector]
        public Image[] LeftBut;
        [HideInInspector]
        public Image[] RightBut;
        /// <summary>
        /// Current step, from 0 at the bottom to 6 at the top. During a broken brick's one-second
        /// lockout it holds the step minus 8, so every equality check in the click handlers fails
        /// until RecoverLayer adds the 8 back.
        /// </summary>
        private int NumberLayer = 0;
        /// <summary>
        /// Bricks broken this round. TouchMuchBroken ends the round when it reaches 3, and only
        /// ResetGame sets it back to 0.
        /// </summary>
        private int TouchBroken = 0;
        [HideInInspector]
        public Image m_ShadowImage;
        [HideInInspector]
        public Text m_GameOverText;
        [HideInInspector]
        public Image window;

        /// <summary>
        /// Kept so that BGMoveTo and ResetGame can kill the running scroll before they start
        /// another one.
        /// </summary>
        private Tweener m_Tweener;
        /// <summary>
        /// Set true only by GoRoom; nothing in this class sets it back to false.
        /// </summary>
        public bool IsArriveWindow = false;
        Window_Bag bag;
        Window_Common common;

        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        }

        public void Start()
        {
            // The bag and prompt stay hidden during the climb; GoRoom shows them again.
            common.HidePrompt();
            bag.gameObject.SetActive(false);
        }

        public void IClickLeftBut0()
        {
            Debug.Log("点了左边第一个转");
            // Step 0 expects this brick. The hand appears on LeftBrick[0], and after the 1.3 s
            // wait in BGMoveTo the background scrolls to the step-1 offset of -230.
            if (NumberLayer == 0)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                ShowLeftHand(0);
                StartCoroutine(BGMoveTo());
                NumberLayer++;
            }

        }

        public void IClickLeftBut3()
        {
            // At step 2 this is the wrong brick. LeftBrick[1] disappears after 0.8 s, its button
            // stops taking clicks so it cannot break twice, and the step is locked for 1 s. For
            // example, 2 becomes -6 and RecoverLayer later restores it to 2.
            if (NumberLayer == 2)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                ShowLeftHand(1);
                Invoke("HideBrick1", 0.8f);
                LeftBut[1].raycastTarget = false;
                NumberLayer -= 8;
                // TouchMuchBroken runs after the increment, so the third break triggers the loss
                // on the same click.
                TouchBroken++;
                TouchMuchBroken();
                Invoke("RecoverLayer", 1f);
            }
        }

        private void HideBrick1()
        {
            LeftBrick[1].Hide();
            SoundManager.Instance.PlayEffect(SoundName.BrokenStone);
        }

        public void IClickLeftBut4()
        {
            if (NumberLayer == 3)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                ShowLeftHand(2);
                StartCoroutine(BGMoveTo());
                NumberLayer++;
            }
        }

        public void IClickLeftBut5()
        {
            // At step 4 this is the wrong brick; it breaks LeftBrick[3] the same way
            // IClickLeftBut3 breaks LeftBrick[1].
            if (NumberLayer == 4)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                ShowLeftHand(3);
                Invoke("HideBrick3", 0.8f);
                LeftBut[3].raycastTarget = false;
                NumberLayer -= 8;
                TouchBroken++;
                TouchMuchBroken();
                Invoke("RecoverLayer", 1f);
            }
        }

        private void HideBrick3()
        {
            LeftBrick[3].Hide();
            SoundManager.Instance.PlayEffect(SoundName.BrokenStone);
        }

        public void IClickLeftBut6()
        {
            if (NumberLayer == 5)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                ShowLeftHand(4);
                StartCoroutine(BGMoveTo());
                // Step 5 is the last climb. Turning on the window's raycast makes it clickable
                // once the hand reaches the top.
                window.raycastTarget = true;
                NumberLayer++;
            }
        }

        public void IClickRightBut2()
        {
            // Right-side handlers are offset from their method numbers: this one places the hand
            // on RightBrick[0], IClickRightBut3 on RightBrick[1], and so on up to RightBrick[4].
            if (NumberLayer == 1)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                ShowRightHand(0);
                StartCoroutine(BGMoveTo());
                NumberLayer++;
            }
            else if (NumberLayer == 0)
            {
                // Tapping this brick at step 0 shows hint text "2504" and leaves the step
                // unchanged.
                SoundManager.Instance.PlayEffect(SoundName.button);
                UIRoot.Instance.ShowTop("2504");
            }
        }

        public void IClickRightBut3()
        {
            if (NumberLayer == 2)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                ShowRightHand(1);
                StartCoroutine(BGMoveTo());
                NumberLayer++;
            }
        }

        public void IClickRightBut4()
        {
            // At step 3 this is the wrong brick; RightBrick[2] breaks and input is locked for 1 s.
            if (NumberLayer == 3)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                ShowRightHand(2);
                Invoke("HideBrikcRight2", 0.8f);
                RightBut[2].raycastTarget = false;
                NumberLayer -= 8;
                TouchBroken++;
                TouchMuchBroken();
                Invoke("RecoverLayer", 1f);
            }
        }

        private void HideBrikcRight2()
        {
            RightBrick[2].Hide();
            SoundManager.Instance.PlayEffect(SoundName.BrokenStone);
        }

        public void IClickRightBut5()
        {
            if (NumberLayer == 4)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                ShowRightHand(3);
                StartCoroutine(BGMoveTo());
                NumberLayer++;
            }
        }

        public void IClickRightBut6()
        {
            // At step 5 this is the wrong brick; RightBrick[4] breaks and input is locked for 1 s.
            if (NumberLayer == 5)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                ShowRightHand(4);
                Invoke("HideRightBrick4", 0.8f);
                RightBut[4].raycastTarget = false;
                NumberLayer -= 8;
                TouchBroken++;
                TouchMuchBroken();
                Invoke("RecoverLayer", 1f);
            }
        }

        private void HideRightBrick4()
        {
            RightBrick[4].Hide();
            SoundManager.Instance.PlayEffect(SoundName.BrokenStone);
        }

        /// <summary>
        /// Moves the hand and hold images under brick a and centres them by zeroing the local
        /// position. It then plays a two-stage sequence: the hand shows first, HideRightHand swaps
        /// it for the hold image after 0.6 s, and HideRightImage hides that image 0.6 s later, 1.2
        /// s in all. a must index RightBrick; the callers pass 0 to 4.
        /// </summary>
        public void ShowRightHand(int a)
        {
            Debug.Log(NumberLayer);
            Righthand.transform.parent = RightBrick[a].gameObject.transform;
            Righthand.transform.localPosition = Vector3.zero;
            RightHold.transform.parent = RightBrick[a].gameObject.transform;
            RightHold.transform.localPosition = Vector3.zero;
            Righthand.gameObject.SetActive(true);
            RightHold.Show();
            RightHold.gameObject.SetActive(false);
            Invoke("HideRightHand", 0.6f);
        }

        public void HideRightHand()
        {
            Righthand.gameObject.SetActive(false);
            RightHold.gameObject.SetActive(true);
            Invoke("HideRightImage", 0.6f);
        }

        public void HideRightImage()
        {
            RightHold.Hide();
        }

        /// <summary>
        /// Left-side counterpart of ShowRightHand, using b to index LeftBrick and the HideLeftHand
        /// and HideLeftImage steps.
        /// </summary>
        public void ShowLeftHand(int b)
        {
            Debug.Log(NumberLayer);
            Lefthand.transform.parent = LeftBrick[b].gameObject.transform;
            Lefthand.transform.localPosition = Vector3.zero;
            LeftHold.transform.parent = LeftBrick[b].gameObject.transform;
            LeftHold.transform.localPosition = Vector3.zero;
            Lefthand.gameObject.SetActive(true);
            LeftHold.Show();
            LeftHold.gameObject.SetActive(false);
            Invoke("HideLeftHand", 0.6f);
        }

        public void HideLeftHand()
        {
            Lefthand.gameObject.SetActive(false);
            LeftHold.gameObject.SetActive(true);
            Invoke("HideLeftImage", 0.6f);
        }

        public void HideLeftImage()
        {
            LeftHold.Hide();
        }

        /// <summary>
        /// Scrolls to the Y offset of the new layer. It reads NumberLayer only after the wait, so
        /// callers must increment it right after starting the coroutine; a brick clicked meanwhile
        /// has taken 8 off it, which the read adds back.
        /// </summary>
        IEnumerator BGMoveTo()
        {
            if (m_Tweener != null) { m_Tweener.Pause(); m_Tweener.Kill(); }
            yield return new WaitForSeconds(1.3f);
            // A value outside 1 to 6 after the adjustment matches no case, so no tween starts and
            // the background stays where it is.
            switch (NumberLayer < 0 ? NumberLayer + 8 : NumberLayer)
            {
                case 1:
                    m_Tweener = transform.DOLocalMoveY(-230, 0.8f);
                    break;
                case 2:
                    m_Tweener = transform.DOLocalMoveY(-531.7f, 0.8f);
                    break;
                case 3:
                    m_Tweener = transform.DOLocalMoveY(-914.1f, 0.8f);
                    break;
                case 4:
                    m_Tweener = transform.DOLocalMoveY(-1269, 0.8f);
                    break;
                case 5:
                    m_Tweener = transform.DOLocalMoveY(-1654.2f, 0.8f);
                    break;
                case 6:
                    m_Tweener = transform.DOLocalMoveY(-1886, 0.8f);
                    break;
            }

        }

        /// <summary>
        /// Runs 1 s after a break to undo the -8 lockout. If it is still pending, CancelInvoke in
        /// ResetGame or GoRoom drops it.
        /// </summary>
        void RecoverLayer()
        {
            Debug.Log("层级加8");
            NumberLayer += 8;
        }

        public void GoRoom()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Cancels every pending Invoke on this component, including hand animations, brick
            // breaks, layer recovery and a scheduled reset, before the scene object is switched
            // off.
            CancelInvoke();
            bag.gameObject.SetActive(true);
            common.ShowPrompt();
            IsArriveWindow = true;
            // Mission7.Awake checks this flag; once it is saved, the intro pop is skipped and the
            // bag stays visible.
            GameDataManager.SaveOperationData("GoRoom");
            Window_Chat.ChargeStartChat("201", true);
            transform.parent.gameObject.SetActive(false);
        }

        public void ICostGold()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Entry costs one gold. With 0 gold the shortage window opens and nothing else
            // changes; with 5 gold the player is left with 4 and enters the room.
            if (GameDataManager.Gold < 1)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
            }
            else
            {
                GameDataManager.Gold--;
                GoRoom();
            }
        }

        public void ResetGame()
        {
            // Dropping pending Invokes also drops RecoverLayer. That needs no undo, because
            // NumberLayer is set directly to 0 below.
            CancelInvoke();
            Righthand.gameObject.SetActive(false);
            RightHold.gameObject.SetActive(false);
            Lefthand.gameObject.SetActive(false);
            LeftHold.gameObject.SetActive(false);
            StopCoroutine(BGMoveTo());
            if (m_Tweener != null) { m_Tweener.Pause(); m_Tweener.Kill(); }
            // Moves the background back to its starting offset of -13 over 0.5 s.
            m_Tweener = transform.DOLocalMoveY(-13, 0.5f);
            // Only LeftBrick 1 and 3 and RightBrick 2 and 4 can be broken during play, so only
            // these are shown again and their buttons made clickable.
            LeftBrick[1].Show();
            LeftBut[1].raycastTarget = true;
            LeftBrick[3].Show();
            LeftBut[3].raycastTarget = true;
            RightBrick[2].Show();
            RightBut[2].raycastTarget = true;
            RightBrick[4].Show();
            RightBut[4].raycastTarget = true;
            NumberLayer = 0;
            TouchBroken = 0;
        }

        void YouLost()
        {
            // The common window is hidden while the overlay and the localized text "1115" are
            // shown.
            common.gameObject.SetActive(false);
            m_ShadowImage.Show();
            m_GameOverText.Show();
            m_GameOverText.text = LanguageManager.Instance.GetText("1115");
            // The shadow starts catching clicks only after 0.5 s, so a tap made just as the round
            // is lost cannot dismiss the message at once.
            Invoke("WaitOne",0.5f);
        }

        void WaitOne()
        {
            m_ShadowImage.raycastTarget = true;
        }

        /// <summary>
        /// Undoes YouLost's overlay and restores the common window. The board reset is scheduled
        /// separately by TouchMuchBroken.
        /// </summary>
        public void TouchShadow()
        {
            m_ShadowImage.Hide();
            m_GameOverText.Hide();
            m_ShadowImage.raycastTarget = false;
            common.gameObject.SetActive(true);
        }

        void TouchMuchBroken()
        {
            // On the third break, ResetGame waits 1.2 s, which lets the 0.8 s brick break and the
            // 1 s RecoverLayer finish first.
            if (TouchBroken == 3)
            {
                YouLost();
                Invoke("ResetGame", 1.2f);
            }
        }

    }
}
