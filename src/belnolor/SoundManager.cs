/*
 * Plays audio through three AudioSources that Init adds to this object: looping background music,
 * looping rain, and one-shot effects. Clips are loaded by SoundName from the sound bundle on first
 * use and cached in m_AcDic, which music and effects share. The play methods check
 * GameDataManager.Instance.IsOpenSound, but the pause methods do not.
 */
using System.Collections.Generic;
using UnityEngine;


namespace belnolor
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance;

        private AudioListener m_AudioListener;
        internal AudioSource m_ASBGM;
        internal AudioSource m_RainBGM;
        internal AudioSource m_ASEffect;
        public void Init()
        {
            Instance = this;

            m_ASBGM = gameObject.AddComponent<AudioSource>();
            m_RainBGM = gameObject.AddComponent<AudioSource>();
            m_ASEffect = gameObject.AddComponent<AudioSource>();
            // Only music and rain loop. Effects use PlayOneShot and need no loop.
            m_RainBGM.loop = m_ASBGM.loop = true;
            m_ASBGM.playOnAwake = m_ASEffect.playOnAwake = m_RainBGM.playOnAwake = false;

            // The rain clip is loaded once here and is not stored in m_AcDic.
            m_RainBGM.clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.belnolor_sounds, SoundName.bgm_rain.ToString());
        }

        private Dictionary<SoundName, AudioClip> m_AcDic = new Dictionary<SoundName, AudioClip>();

        /// <summary>
        /// Resumes whatever clip is already set on the music source.
        /// </summary>
        public void PlayBGM()
        {
            if (!GameDataManager.Instance.IsOpenSound) return;
            if (!m_ASBGM.isPlaying)
                m_ASBGM.Play();
        }

        public void PlayBGM(SoundName SoundName)
        {
            // While m_IsEndTime is set, the music clip cannot change at all.
            if(GameDataManager.Instance.m_IsEndTime) return;
            AudioClip ac;
            if (!m_AcDic.TryGetValue(SoundName, out ac))
            {
                ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.belnolor_sounds, SoundName.ToString());
                m_AcDic.Add(SoundName, ac);
            }
            // Asking for the clip already set returns early, so repeated calls do not restart the
            // track.
            if (m_ASBGM.clip == ac)
            {
                return;
            }
            // The clip is set even when sound is off, so a later PlayBGM() call plays the chosen
            // track.
            m_ASBGM.clip = ac;
            if (!GameDataManager.Instance.IsOpenSound) return;
            m_ASBGM.Play();
        }

        public void PlayRain()
        {
            if (!GameDataManager.Instance.IsOpenSound) return;
            if (!m_RainBGM.isPlaying)
                m_RainBGM.Play();
        }

        public void PauseRain()
        {
            m_RainBGM.Pause();
        }



        /// <summary>
        /// Pauses both looping sources but leaves effects playing.
        /// </summary>
        public void PauseBGM()
        {
            m_ASBGM.Pause();
            m_RainBGM.Pause();
        }

        public void PlayEffect(SoundName SoundName)
        {
            if (!GameDataManager.Instance.IsOpenSound) return;
            AudioClip ac;
            if (!m_AcDic.TryGetValue(SoundName, out ac))
            {
                ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.belnolor_sounds, SoundName.ToString());
                m_AcDic.Add(SoundName, ac);
            }
            // PlayOneShot can overlap effects that are already playing on the same source.
            m_ASEffect.PlayOneShot(ac);
        }

        public void PlayEffect(AudioClip AudioClip)
        {
            if (!GameDataManager.Instance.IsOpenSound) return;
            m_ASEffect.PlayOneShot(AudioClip);
        }

    }
}
