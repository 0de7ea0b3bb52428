/*
 * Plays background music and sound effects through two AudioSources on one GameObject, loading
 * each AudioClip from the startsounds asset bundle on first request and caching it by SoundName.
 * Instance attaches the component to the GameManager object on first access. Init must run before
 * playback because it creates the listener and both sources, and the play methods skip work while
 * those sources are null. Every play path except switching background music that is already
 * playing checks DataManager.IsOpenSound first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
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
                    // Attaches itself to the GameManager's object on first access, so that object
                    // must exist by then.
                    m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
                }
                return m_Instance;
            }
        }
        
        /// <summary>
        /// Clip cache keyed by SoundName. A clip is loaded once, with the enum's name as the asset
        /// name, and every play method reuses it.
        /// </summary>
        private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();
        
        
        public AudioListener m_AudioListener;
        public AudioSource m_ASBGM;
        public AudioSource m_ASEffect;
        public void Init()
        {
            m_AudioListener=this.gameObject.AddComponent<AudioListener>();
            m_ASBGM = this.gameObject.AddComponent<AudioSource>();
            m_ASEffect = this.gameObject.AddComponent<AudioSource>();
            // Only the background source loops. Effects use one-shot playback or explicit Play
            // calls on the second source.
            m_ASBGM.loop = true;
            m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;
        }

        public void PlayBGM(SoundName SoundName)
        {
            AudioClip ac;
            if (!m_ACDic.TryGetValue(SoundName, out ac))
            {
                ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.startsounds, SoundName.ToString());
                m_ACDic.Add(SoundName, ac);
            }
            // If the same clip is already playing, the method returns so the track does not
            // restart. A different clip replaces it and plays at once without the sound setting
            // being checked.
            if (m_ASBGM != null && m_ASBGM.isPlaying)
            {
                if (m_ASBGM.clip == ac)
                {
                    return;
                }
                m_ASBGM.clip = ac;
                m_ASBGM.Play();
            }
            else if (m_ASBGM != null)
            {
                // The clip is assigned even when sound is off, so the parameterless PlayBGM can
                // start it later.
                m_ASBGM.clip = ac;
                if (DataManager.IsOpenSound && m_ASBGM != null)
                    m_ASBGM.Play();
            }
        }

        public void PlayEffect(SoundName SoundName)
        {
            if (DataManager.IsOpenSound == false)
            {
                return;
            }
            AudioClip ac;
            if (!m_ACDic.TryGetValue(SoundName, out ac))
            {
                ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.startsounds, SoundName.ToString());
                m_ACDic.Add(SoundName, ac);
            }
            if (m_ASEffect != null)
            {
                // PlayOneShot lets several effects overlap on the one source without changing its
                // clip.
                m_ASEffect.PlayOneShot(ac);
            }
        }

        public void PlayLoopEffect(SoundName SoundName)
        {
            if (DataManager.IsOpenSound == false)
            {
                return;
            }
            AudioClip ac;
            if (!m_ACDic.TryGetValue(SoundName, out ac))
            {
                ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.startsounds, SoundName.ToString());
                m_ACDic.Add(SoundName, ac);
            }
            // Uses the same effect source as PlayEffect but swaps its clip, so a running effect
            // clip is replaced unless it is the same one.
            if (m_ASEffect != null && m_ASEffect.isPlaying)
            {
                if (m_ASEffect.clip == ac)
                {
                    return;
                }
                m_ASEffect.clip = ac;
                m_ASEffect.Play();
            }
            else if (m_ASEffect != null)
            {
                m_ASEffect.clip = ac;
                if (DataManager.IsOpenSound == false)
                    return;
                m_ASEffect.Play();
            }
        }

        /// <summary>
        /// Static entry point for button handlers. It goes through Instance, so it also creates the
        /// component if needed.
        /// </summary>
        public static void BtnEffect()
        {
            Instance.PlayButtonEffect();
        }

        public void PlayButtonEffect()
        {
            if(DataManager.IsOpenSound==false)
            {
                return;
            }
            PlayEffect(SoundName.button);
        } 

        /// <summary>
        /// Resumes or restarts whatever clip PlayBGM(SoundName) last assigned.
        /// </summary>
        public void PlayBGM()
        {
            if (DataManager.IsOpenSound == false || m_ASBGM == null)
                return;
            m_ASBGM.Play();
        } 
        public void PauseBGM()
        {
            if(m_ASBGM != null)
            {
                m_ASBGM.Pause();
            }
        }
        
    }
}
