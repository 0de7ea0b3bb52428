/*
 * Mission screen that, on InitOperation, starts an endless frame-by-frame fountain animation.
 * Btn_Next moves on with GoTo(6, true) and saves completion data.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02 {
    public class Mission6 : MissionBase
    {
        public Image m_fountainImage;
        public Sprite[] m_fountainSprite;

        public override void InitOperation()
        {
            base.InitOperation();
            float intervalTime = 0.3f;
            // One cycle shows the image, swaps through sprites 0 to 7 at 0.3 seconds each, hides
            // it, then waits 3 seconds: 8 × 0.3 + 3 = 5.4 seconds. m_fountainSprite needs at least
            // eight entries.
            Sequence seq = DOTween.Sequence();
            seq.AppendCallback(delegate ()
            {
                m_fountainImage.gameObject.SetActive(true);
                m_fountainImage.sprite = m_fountainSprite[0];
            });
            seq.AppendInterval(intervalTime);
            seq.AppendCallback(delegate ()
            {
                m_fountainImage.sprite = m_fountainSprite[1];
            });
            seq.AppendInterval(intervalTime);
            seq.AppendCallback(delegate ()
            {
                m_fountainImage.sprite = m_fountainSprite[2];
            });
            seq.AppendInterval(intervalTime);
            seq.AppendCallback(delegate ()
            {
                m_fountainImage.sprite = m_fountainSprite[3];
            });
            seq.AppendInterval(intervalTime);
            seq.AppendCallback(delegate ()
            {
                m_fountainImage.sprite = m_fountainSprite[4];
            });
            seq.AppendInterval(intervalTime);
            seq.AppendCallback(delegate ()
            {
                m_fountainImage.sprite = m_fountainSprite[5];
            });
            seq.AppendInterval(intervalTime);
            seq.AppendCallback(delegate ()
            {
                m_fountainImage.sprite = m_fountainSprite[6];
            });
            seq.AppendInterval(intervalTime);
            seq.AppendCallback(delegate ()
            {
                m_fountainImage.sprite = m_fountainSprite[7];
            });
            seq.AppendInterval(intervalTime);
            seq.AppendCallback(delegate ()
            {
                // The image is hidden for the 3-second pause, and the first callback of the next
                // loop turns it back on with sprite 0.
                m_fountainImage.gameObject.SetActive(false);
            });
            seq.AppendInterval(3);
            // SetLoops(-1) repeats the cycle without end.
            seq.SetLoops(-1);        
        }

        public void Btn_Next()
        {
            GameManager.Instance.GoTo(6, true);
            GameDataManager.SaveOperationData("M6Finish");
            GameDataManager.SaveSetting("Mission1Finish", "6");
        }
    }
}
