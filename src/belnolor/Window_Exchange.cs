/*
 * Runs a gift-code window. Opening replays a slide-in tween that Init builds once. The exchange
 * button sends the typed code to a remote endpoint, then shows the reward or a failure message
 * from the decoded GiftInfo.
 */
using DG.Tweening;
using Game;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    public class Window_Exchange : WindowBase
    {
        public InputField m_Input;
        public RectTransform m_ScroolTrans;
        public RectTransform m_ScroolLeft, m_ScroolRight;
        private Sequence m_OpenTweener;

        public override void Init(WindowManager manager, WindowName name)
        {
            base.Init(manager, name);

            // The sequence is built paused with auto-kill off so that Open can Restart it each
            // time. All three moves start at time 0 and last 0.25 s.
            m_OpenTweener = DOTween.Sequence()
                .Append(m_ScroolLeft.DOAnchorPosX(-640, 0.25f))
                .Insert(0, m_ScroolRight.DOAnchorPosX(563.60f, 0.25f))
                .Insert(0, m_ScroolTrans.DOAnchorPosX(-322, 0.25f))
                .SetAutoKill(false)
                .Pause();
        }

        public override void Open()
        {
            base.Open();
            m_OpenTweener.Restart();
        }

        public void Btn_Exchange()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // Empty input stops here with a floating message, and no request is sent.
            if (string.IsNullOrEmpty(m_Input.text))
            {
                UIRoot.Instance.ShowFloatingText("输入不能为空！", true);
                return;
            }
            // The code is escaped so that characters such as & or spaces cannot break the query
            // string.
            string l_Url = "http://203.0.113.10:8885/tipAction!JudgeCodeForMobile?code=" + Uri.EscapeDataString(m_Input.text);
            HttpRequestManager.Instance.Request<GiftInfo>(l_Url, (GiftInfo info) =>
            {
                if (info.result)
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(info.coins);
                }
                else
                {
                    UIRoot.Instance.ShowFloatingText("兑换失败！", true);
                }
            });
        }

        [Serializable]
        public class GiftInfo
        {
            public bool result;
            public int coins;
        }
    }
}
