/*
 * Handles cutting with the file item. With the file selected in the bag, a click plays the cut
 * tween and scraping sounds. After three seconds, it swaps the intact image for the broken one and
 * lets the box take clicks. Without the file, a top prompt appears instead.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class Knife :MonoBehaviour
    {
        public Image m_Complete;
        public Image m_Breaked;
        public Image m_Button;
        public Image m_Box;
        public DOTweenAnimation m_Animation;

        private Window_Bag bag;

        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }
        public void OpenSewer()
        {
            if (bag.IsSelect("M10File"))
            {
                m_Animation.DOPlayForward();
                SoundManager.Instance.PlayEffect(SoundName.FrictionBetweenMetals);
                // Invoke finds PlayVioce and ShowImage by name at runtime, so renaming those
                // methods breaks these delayed calls. The three sounds land at 0, 0.8 and 1.6
                // seconds.
                Invoke("PlayVioce", 0.8f);
                Invoke("PlayVioce", 1.6f);
                transform.GetComponent<Image>().Show();
                m_Button.raycastTarget = false;
                Invoke("ShowImage", 3);
                if (!GameDataManager.GetOpreationData("PCM10OpenSewer"))
                    GameDataManager.SaveOperationData("PCM10OpenSewer");

                return;
            }
            UIRoot.Instance.ShowTop("21001");
        }
        public void ShowImage()
        {
            
            m_Complete.Hide();
            m_Breaked.Show();
            transform.GetComponent<Image>().Hide();
            m_Box.raycastTarget = true;
            bag.UseItem(true);
        }
        private void PlayVioce()
        {
            SoundManager.Instance.PlayEffect(SoundName.FrictionBetweenMetals);
        }
    }
}
