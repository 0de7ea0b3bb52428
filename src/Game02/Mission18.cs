/*
 * Final completion screen. PlayIllustration opens the illustration window and registers
 * IllustrationOver as its completion action. That callback saves the TG_Over setting, hides the
 * bag and opens showMission. It then types localized text 1114 into m_WaitText over two seconds,
 * and only after that activates the button group. The button handlers open the like or more-games
 * URLs or return to the start screen.
 */
using Game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// 完成界面
    /// </summary>
    public class Mission18 : MissionBase
    {
        public Text m_WaitText;
        public GameObject m_buttonObject;
        public Window_Illustration m_IllustrationObject;
        public MissionPanelBase showMission;
        public override void Init(MissionName Name)
        {
            base.Init(Name);
        }

        public void PlayIllustration()
        {
            m_IllustrationObject.Open();
            // The completion action is registered right after Open, and the end buttons are
            // revealed from that callback.
            m_IllustrationObject.SetCompleteAction(IllustrationOver);
        }

        void IllustrationOver()
        {
            Game.DataManager.SaveSetting("TG_Over", "1");
            UIRoot.Instance.ShowHideBagForCommon(false);
            Sequence seq = DOTween.Sequence();
            seq.AppendCallback(()=> {
                showMission.Open();
            });
            seq.Append(m_WaitText.DOText(LanguageManager.Instance.GetText("1114"), 2));
            seq.AppendCallback(() =>
            {
                m_buttonObject.SetActive(true);
            });
        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL(AppConst.LikeUrl);
        }

        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL(AppConst.MoreGameUrl);
        }

        public void Btn_BackGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            GameManager.Instance.BackToStart();
        }
    }
}
