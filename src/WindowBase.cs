/*
 * Base class for windows. It stores the name WindowManager assigns, shows or hides its GameObject,
 * and moves itself to the front on each open. m_Depth selects the panel it is parented under.
 */
using Game;
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    /// <summary>
    /// 窗口层级
    /// </summary>
    [Tooltip("窗口显示层级")]
    public Depth m_Depth;
    /// <summary>
    /// 窗口名称
    /// </summary>
    public Game.WindowName m_WindowName { get; private set; }

    public virtual void Init(Game.WindowName Name)
    {
        m_WindowName = Name;
    }

    public virtual void Open()
    {
        if (!this.gameObject.activeInHierarchy)
            this.gameObject.SetActive(true);

        // The last sibling in its panel is drawn on top of the other windows at the same depth.
        this.transform.SetAsLastSibling();      //将窗口保持在最上方
    }

    public virtual void Close()
    {
        if (this.gameObject.activeInHierarchy)
            this.gameObject.SetActive(false);
    }

    public void Btn_CloseWindow()
    {
        SoundManager.BtnEffect();
        Close();
    }
}
