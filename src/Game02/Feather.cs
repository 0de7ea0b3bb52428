/*
 * Burns a feather to reveal a hidden image. Start caches the bag and hooks IClickFeather to this
 * object's Button. With M10Match selected, the match is used up at once, and a DOTween sequence
 * fades the match in and out and then fades the fire in. After about 3.6 seconds (1 + 0.3 + 0 +
 * 0.3 + 1 + 1), ShowSecret hides the feather and fire and shows the clickable m_Secret. Without
 * the match, top message 21004 is shown instead.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Game02
{
    public class Feather : MonoBehaviour
    {
        public Image m_MyMatch;//我方以火柴燃烧
        public Image m_Secret;//隐藏图片
        public Image m_Feather;
        public Image m_Fire;//火

        Window_Bag bag;

        private void Start()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            gameObject.GetComponent<Button>().onClick.AddListener(IClickFeather);
        }

        public void IClickFeather()
        {
            if (bag.IsSelect("M10Match"))
            {
                SoundManager.Instance.PlayEffect(SoundName.UseMatch);
                bag.DeleteItem("M10Match");
                m_MyMatch.Show();
                Sequence s = DOTween.Sequence();
                s.Append(m_MyMatch.DOFade(1, 1));
                s.AppendInterval(0.3f);
                s.Append(m_MyMatch.DOFade(0, 0));
                s.AppendInterval(0.3f);
                s.Append(m_Fire.DOFade(1, 1));
                s.AppendInterval(1f);
                s.AppendCallback(() =>
                {
                    ShowSecret();
                });
                // The flag is saved as soon as the click succeeds, before the animation ends.
                if(!GameDataManager.GetOpreationData("PCM10FiredFeather"))
                {
                    GameDataManager.SaveOperationData("PCM10FiredFeather");
                }
            }
            else
            {
                UIRoot.Instance.ShowTop("21004");  
            }
        }




        private void ShowSecret()
        {
            m_Fire.Hide();
            gameObject.GetComponent<Image>().Hide();
            gameObject.GetComponent<Image>().raycastTarget = false;
            m_Feather.Hide();
            m_Secret.Show();
            m_Secret.raycastTarget = true;
        }

    }
}
