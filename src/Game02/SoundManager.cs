/*
 * Lazily created singleton that plays background music and short effects through two AudioSources
 * that Init adds to its own object, so Init has to run before any play call. Clips are loaded from
 * the sounds bundle by the SoundName's text and cached per name, so each one is loaded only once.
 * GameDataManager.IsOpenSound controls whether playback starts: effects and resumed music return
 * early when it is off. PlayBGM(SoundName) still records the clip in that case, so a later
 * PlayBGM() plays the chosen track.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game02
{
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager m_Instance;
        public static SoundManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
                }
                return m_Instance;
            }
        }


        public AudioListener m_AudioListener;           //SoundManager物体上的AS
        public AudioSource m_ASBGM;        //m_SoundManager下挂载的AS,用于播放背景音乐
        private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();
        public AudioSource m_ASEffect;        //m_SoundManager下挂载的AS,用于播放短暂效果音



        public void Init()
        {
            //往SoundManager下挂载AS组件(短的用AS.Play,长的用AS.PlayOneShot) 只能有一个
            m_ASBGM = this.gameObject.AddComponent<AudioSource>();
            m_ASEffect = this.gameObject.AddComponent<AudioSource>();
            // Only the music source loops; effects go through PlayOneShot, so overlapping effects
            // don't cut each other off.
            m_ASBGM.loop = true;
            m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;
        }
        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="SoundName"></param>
        public void PlayBGM(SoundName SoundName)
        {
            //先从字典中取，如果没有再从AB包中加载
            AudioClip ac;
            if (!m_ACDic.TryGetValue(SoundName, out ac))
            {
                ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.tg_sounds, (SoundName.ToString()));
                m_ACDic.Add(SoundName, ac);
            }
            if (m_ASBGM.isPlaying)
            {
                // When music is already playing, the same clip keeps running without a restart,
                // while a different clip switches at once and the sound setting isn't checked.
                if (m_ASBGM.clip == ac)
                {
                    return;
                }
                m_ASBGM.clip = ac;
                m_ASBGM.Play();
            }
            else
            {
                // The clip is assigned before the setting is checked, so that PlayBGM() later
                // plays this track.
                m_ASBGM.clip = ac;
                if (!GameDataManager.IsOpenSound)
                {
                    return;
                }
                m_ASBGM.Play();
            }
        }
        /// <summary>
        /// 播放效果音
        /// </summary>
        /// <param name="SoundName"></param>
        public void PlayEffect(SoundName SoundName)
        {
            if (!GameDataManager.IsOpenSound)
            {
                return;
            }
            AudioClip ac;
            // Effects share the cache with music, so a clip loaded by either method is reused by
            // the other.
            if (!m_ACDic.TryGetValue(SoundName, out ac))
            {
                ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.tg_sounds, (SoundName.ToString()));
                m_ACDic.Add(SoundName, ac);
            }
            m_ASEffect.PlayOneShot(ac);
        }
        /// <summary>
        /// 播放按钮音效
        /// </summary>
        public void PlayButtonEffect()
        {
            PlayEffect(SoundName.button);
        }
        /// <summary>
        /// 继续播放背景音乐
        /// </summary>
        public void PlayBGM()
        {
            if (!GameDataManager.IsOpenSound)
            {
                return;
            }
            m_ASBGM.Play();
        }
        public void PauseBGM()
        {
            // Pausing leaves the clip assigned, so PlayBGM() plays the same track again.
            m_ASBGM.Pause();
        }
    }
}
