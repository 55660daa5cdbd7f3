/*
 * Copies m_Color into the material color of the single renderer and each listed renderer every
 * LateUpdate, after the frame's Update calls.
 */
using UnityEngine;

public class ColorAnimation : MonoBehaviour
{
    public Renderer m_Renderer;
    public Renderer[] m_Renderers;

    public Color m_Color;

    private void LateUpdate()
    {
        if(m_Renderer != null)
        {
            m_Renderer.material.color = m_Color;
        }
        if(m_Renderers != null)
        {
            foreach(Renderer renderer in m_Renderers)
            {
                renderer.material.color = m_Color;
            }
        }
    }
}
