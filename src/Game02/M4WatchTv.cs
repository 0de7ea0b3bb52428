/*
 * A TV puzzle driven by a channel state machine. Once the TV is on, the channel presses 3, 5, 2,
 * 1, 4 walk through the states Four, Six, Three and Two to the password display, and any wrong
 * press shows snow and returns to the On state. Reaching the password saves "PCM4TVShowCode", and
 * Init replays saved progress by either showing the password or switching the TV on. The TV image
 * and the main TV image always receive the same sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class M4WatchTv : MissionPanelBase
    {
		private enum TVState
        {
			TVStateOff,//关
			TVStateOn,//开
			TVStateSnowflake,//雪花
			TVStateOne,//一
			TVStateTwo,//二
			TVStateThree,//三
			TVStateFour,//四
			TVStateFive,//五
			TVStateSix,//六
			TVStateClewOne,//密码
			TVStateClewTwo,
			TVStateClewThree
		}

		public Button[] m_channelButton;

		public Sprite[] m_tvSprite;

		public Image[] m_chanelImage;

		public Sprite[] m_chanelSprite;

		public Image m_switchImage;

		public Image m_tvImage;

		public Image m_mainTvImage;

		private TVState m_state = TVState.TVStateOff;

		/// <summary>
		/// Index of the lit channel button, or -1 before any press; pressing the channel that is
		/// already lit does nothing.
		/// </summary>
		private int m_lastIndex = -1;

		public void OpenTv()
        {
			if (m_state == TVState.TVStateOff)
            {
				SoundManager.Instance.PlayEffect(SoundName.TvSnowflake);
				m_state = TVState.TVStateOn;
				m_switchImage.sprite = m_tvSprite[1];
				m_switchImage.SetNativeSize();
				m_tvImage.Show();
				m_mainTvImage.Show();
				// Saving this flag lets Init switch the TV back on later.
				GameDataManager.SaveOperationData("PCM4OpenTv");
			}
        }

        public override void Init()
        {
            base.Init();
			// The password flag is checked first, so it takes precedence over the plain on flag.
			if (GameDataManager.GetOpreationData("PCM4TVShowCode"))
			{
				setShowPassWord();
			}
			else if (GameDataManager.GetOpreationData("PCM4OpenTv"))
			{
				OpenTv();
			}

		}


        public void OnClickChannel(int channelIndex)
        {
			// Presses are ignored once the password is showing, and while the TV is off they only
			// show a prompt.
			if (m_state == TVState.TVStateOff || m_state == TVState.TVStateClewOne)
            {
				if (m_state != TVState.TVStateClewOne)
					UIRoot.Instance.ShowTop("2402");
            }
			else
            {
				if (m_lastIndex != channelIndex)
				{
					//熄灭
					if (m_lastIndex != -1)
					{
						// Only one channel button is lit at a time: the previous one goes back to
						// m_chanelSprite[0] before the new one gets [1].
						m_chanelImage[m_lastIndex].sprite = m_chanelSprite[0];
						m_chanelImage[m_lastIndex].SetNativeSize();
					}
					m_lastIndex = channelIndex;

					m_chanelImage[channelIndex].sprite = m_chanelSprite[1];
					m_chanelImage[channelIndex].SetNativeSize();

					if (m_state == TVState.TVStateOn)
					{
						if (channelIndex == 3)
						{
							SoundManager.Instance.PlayEffect(SoundName.tvSound2);
							m_state = TVState.TVStateFour;
							m_tvImage.sprite = m_tvSprite[8];
							m_mainTvImage.sprite = m_tvSprite[8];
						}
						else
						{
							// A wrong channel restarts the sequence, because the snow state resets
							// to TVStateOn.
							setTvSnowflake();
						}
					}

					else if (m_state == TVState.TVStateFour)
					{
						if (channelIndex == 5)
						{
							SoundManager.Instance.PlayEffect(SoundName.tvSound2);
							m_state = TVState.TVStateSix;
							m_tvImage.sprite = m_tvSprite[5];
							m_mainTvImage.sprite = m_tvSprite[5];
						}
						else
						{
							setTvSnowflake();
						}
					}

					else if (m_state == TVState.TVStateSix)
					{
						if (channelIndex == 2)
						{
							SoundManager.Instance.PlayEffect(SoundName.tvSound1);
							m_state = TVState.TVStateThree;
							m_tvImage.sprite = m_tvSprite[4];
							m_mainTvImage.sprite = m_tvSprite[4];
						}
						else
						{
							setTvSnowflake();
						}
					}
					else if (m_state == TVState.TVStateThree)
					{
						if (channelIndex == 1)
						{
							SoundManager.Instance.PlayEffect(SoundName.tvSound2);
							m_state = TVState.TVStateTwo;
							m_tvImage.sprite = m_tvSprite[7];
							m_mainTvImage.sprite = m_tvSprite[7];
						}
						else
						{
							setTvSnowflake();
						}
					}
					else if (m_state == TVState.TVStateTwo)
					{
						if (channelIndex == 4)
						{
							setShowPassWord();
							GameDataManager.SaveOperationData("PCM4TVShowCode");
						}
						else
						{
							setTvSnowflake();
						}
					}

				}
			}
        }
		
		//显示答案
		private void setShowPassWord()
        {
			m_tvImage.Show();
			m_mainTvImage.Show();

			m_state = TVState.TVStateClewOne;

			// Cycles through the clue sprites 9, 10 and 11, holding each for 1.5 s, and
			// SetLoops(-1) repeats the cycle without end.
			Sequence seq = DOTween.Sequence();
			float interval = 1.5f;
			seq.AppendCallback(delegate ()
			{
				m_tvImage.sprite = m_tvSprite[9];
				m_tvImage.SetNativeSize();
				m_mainTvImage.sprite = m_tvSprite[9];
				m_mainTvImage.SetNativeSize();
			});
			seq.AppendInterval(interval);

			seq.AppendCallback(delegate ()
			{
				m_tvImage.sprite = m_tvSprite[10];
				m_tvImage.SetNativeSize();
				m_mainTvImage.sprite = m_tvSprite[10];
				m_mainTvImage.SetNativeSize();
			});
			seq.AppendInterval(interval);

			seq.AppendCallback(delegate ()
			{
				m_tvImage.sprite = m_tvSprite[11];
				m_tvImage.SetNativeSize();
				m_mainTvImage.sprite = m_tvSprite[11];
				m_mainTvImage.SetNativeSize();
			});
			seq.AppendInterval(interval);

			seq.SetLoops(-1);

		}

		//设置雪花
		private void setTvSnowflake()
        {
			// Going back to TVStateOn means the next correct press must again be channel 3.
			m_state = TVState.TVStateOn;
			m_tvImage.sprite = m_tvSprite[2];
			m_mainTvImage.sprite = m_tvSprite[2];
			SoundManager.Instance.PlayEffect(SoundName.TvSnowflake);
		}

	}
}
