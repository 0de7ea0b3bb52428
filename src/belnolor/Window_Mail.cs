/*
 * Shows an appraisal prompt that scales in while spinning and keeps its two buttons unclickable
 * until the spin ends. Clicking hands off to a confirm dialog that records the appraisal, opens
 * the like link and shows a reward of 3.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    public class Window_Mail : WindowBase
    {
        public Image m_AppriseTrigger;
        public Image m_CancelTrigger;
        public Text m_Title;
        public Text m_Text;
        public Text m_AppriseText;
        public Text m_CancelText;

        public RectTransform m_Trans;

        private void Start()
        {
            m_Title.text = LanguageManager.Instance.GetText("2078");
            m_Text.text = LanguageManager.Instance.GetText("2079");

            m_AppriseText.SetText(TextID.BtnApprise);
            m_CancelText.SetText(TextID.Cancel);

            m_Trans.localScale = Vector3.zero;

            m_Trans.DOScale(Vector3.one, 1f);

            // Adding -1080 degrees on the local z axis gives three full turns in 1 s, in step with
            // the scale tween.
            m_Trans.DORotate(new Vector3(0, 0, -1080), 1f, RotateMode.LocalAxisAdd).OnComplete(() =>
              {
                  m_AppriseTrigger.raycastTarget = m_CancelTrigger.raycastTarget = true;
              });
            // Both buttons ignore raycasts while the window animates, and the OnComplete above
            // turns them back on.
            m_AppriseTrigger.raycastTarget = m_CancelTrigger.raycastTarget = false;
        }

        public void Btn_MailClick()
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm(3, () =>
            {
                GameDataManager.Instance.IsApprise = true;
                Application.OpenURL(AppConst.LikeUrl);
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(3);
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).RefreshGold();
            });
            // This window closes right away, while the confirm dialog stays open on its own.
            Btn_CloseWindow();
        }
    }
}
