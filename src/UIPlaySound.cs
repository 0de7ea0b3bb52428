/*
 * Plays m_AudioClip through SoundManager on each pointer click. The explicit interface
 * implementation keeps OnPointerClick off the class's public members.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace belnolor
{
public class UIPlaySound : MonoBehaviour, IPointerClickHandler
{
    public AudioClip m_AudioClip;
    #region IPointerClickHandler implementation

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        SoundManager.Instance.PlayEffect(m_AudioClip);
    }

    #endregion


}
}
