/*
 * Asks the common window to show the floating text for m_TextId on each click. An EventSystem and
 * a raycast target are needed to receive clicks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace belnolor
{
public class ShowFloating : MonoBehaviour, IPointerClickHandler
{
    public string m_TextId;

    public void OnPointerClick(PointerEventData eventData)
    {
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowFloatingText(m_TextId);
    }
}
}
