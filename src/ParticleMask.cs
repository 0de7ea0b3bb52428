/*
 * Writes the bounds of a rectangle into a material as four floats, taken from this object's
 * RectTransform or passed in. Nothing updates the values later, so Init must be called again after
 * the rect moves.
 */
using UnityEngine;

public class ParticleMask : MonoBehaviour
{
    public Material m_Material;


    public void Init()
    {
        Vector3[] corners = new Vector3[4];
        (transform as RectTransform).GetWorldCorners(corners);

        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0 and 2
        // are the min and max of an unrotated rect.
        float minX = corners[0].x;
        float minY = corners[0].y;
        float maxX = corners[2].x;
        float maxY = corners[2].y;

        m_Material.SetFloat("_MinX", minX);
        m_Material.SetFloat("_MinY", minY);
        m_Material.SetFloat("_MaxX", maxX);
        m_Material.SetFloat("_MaxY", maxY);
    }
    public void Init(float MinX,float MaxX, float MinY, float MaxY)
    {
        m_Material.SetFloat("_MinX", MinX);
        m_Material.SetFloat("_MinY", MinY);
        m_Material.SetFloat("_MaxX", MaxX);
        m_Material.SetFloat("_MaxY", MaxY);
    }

}
