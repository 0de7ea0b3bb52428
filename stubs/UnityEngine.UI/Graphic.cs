// Stand-in for UnityEngine.UI's Graphic and MaskableGraphic (the Unity engine is not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Holds what a graphic would draw; nothing is drawn.
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] protected Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // Whether the raycasts (and so the clicks) hit this graphic.
        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The material set on the graphic, or a blank one of its own.
        public virtual Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material((Shader)null);
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
