/*
 * Plays background music and sound effects through two AudioSources that Init adds, so Init has to
 * run before any play call. Clips are loaded from the hc_sounds asset bundle by SoundName's enum
 * name on first use and cached in m_ACDic. Effects are skipped while Game.DataManager.IsOpenSound
 * is off. Music keeps its clip assigned even then, so it can be started later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scrpts.Game01
{
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager m_Instance;
        public static SoundManager Instance
        {
            get
            {
                // Created on first access as a component on GameManager's object, so that object
                // must exist.
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
                }
                return m_Instance;
            }
        }

        public void Init()
        {
            m_ASBGM = gameObject.AddComponent<AudioSource>();
            m_ASEffect = gameObject.AddComponent<AudioSource>();
            m_ASBGM.loop = true;
            // Only the music source loops, and neither source plays until a play call.
            m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;
        }

        /// <summary>
        /// Each clip is loaded once; later calls reuse the cached entry.
        /// </summary>
        private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();
        public AudioSource m_ASBGM;
        public AudioSource m_ASEffect;

        public void PlayBGM(SoundName SoundName)
        {
            if (!m_ACDic.TryGetValue(SoundName, out AudioClip AC))
            {
                AC = AssetBundleManager.Instance.LoadAsset<AudioClip>
                    (AssetBundleNames.hc_sounds, SoundName.ToString());
                m_ACDic.Add(SoundName, AC);
            }

            // While music plays, the same clip keeps running, and a different one replaces it and
            // starts without checking the sound setting.
            if (m_ASBGM.isPlaying)
            {
                if (m_ASBGM.clip == AC)
                    return;
                m_ASBGM.clip = AC;
                m_ASBGM.Play();
            }

            else
            {
                // With nothing playing, the clip is stored even when sound is off, so the
                // parameterless PlayBGM can start it later.
                m_ASBGM.clip = AC;

                if (!Game.DataManager.IsOpenSound)
                    return;

                m_ASBGM.Play();
            }
        }
        public void PlayEffect(SoundName SoundName)
        {
            if (!Game.DataManager.IsOpenSound)
                return;

            if (!m_ACDic.TryGetValue(SoundName, out AudioClip AC))
            {
                AC = AssetBundleManager.Instance.LoadAsset<AudioClip>
                    (AssetBundleNames.hc_sounds, SoundName.ToString());
                m_ACDic.Add(SoundName, AC);
            }

            // PlayOneShot lets effects overlap instead of replacing each other.
            m_ASEffect.PlayOneShot(AC);
        }
        public void PlayLoopEffect(SoundName SoundName)
        {
            if (!Game.DataManager.IsOpenSound)
                return;

            if (!m_ACDic.TryGetValue(SoundName, out AudioClip AC))
            {
                AC = AssetBundleManager.Instance.LoadAsset<AudioClip>
                    (AssetBundleNames.hc_sounds, SoundName.ToString());
                m_ACDic.Add(SoundName, AC);
            }

            // Unlike PlayEffect this sets the effect source's clip, so a repeat call with the same
            // playing clip leaves it running.
            if (m_ASEffect.isPlaying)
            {
                if (m_ASEffect.clip == AC)
                    return;
                m_ASEffect.clip = AC;
                m_ASEffect.Play();
            }

            else
            {
                m_ASEffect.clip = AC;

                if (!Game.DataManager.IsOpenSound)
                    return;

                m_ASEffect.Play();
            }
        }

        public void PlayButtonEffect()
        {
            if (!Game.DataManager.IsOpenSound)
            {
                return;
            }

            PlayEffect(SoundName.button);
        }
        public void PlayBGM()
        {
            if (!Game.DataManager.IsOpenSound)
            {
                return;
            }

            m_ASBGM.Play();
        }
        /// <summary>
        /// Pause keeps the clip position, so the parameterless PlayBGM resumes from there.
        /// </summary>
        public void PauseBGM()
        {
            m_ASBGM.Pause();
        }
    }

}
