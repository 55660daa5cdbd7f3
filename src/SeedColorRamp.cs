/*
 * Recolours the listed renderers from a seed's treat. Setup fetches a map of names to resource
 * paths from SeedBuilder. For each renderer whose GameObject name is a key, it switches the
 * material to the color ramp shader and sets the loaded texture as _RampTex.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeedColorRamp : MonoBehaviour 
{
    [SerializeField]
    List<Renderer> m_ColorRampObjects;

    public virtual void Setup(SeedData seedData)
    {
        if(m_ColorRampObjects != null && m_ColorRampObjects.Count > 0)
            ApplyColorRamps(SeedBuilder.Instance.GetTreatInfo(seedData));
    }

    void ApplyColorRamps(Dictionary<string, string> colorRampDict)
    {
        Shader colorRampShader = Shader.Find("TelraTia/Color Ramp");

        foreach(Renderer r in m_ColorRampObjects)
        {
            // Renderers are matched to ramp textures by GameObject name; any without an entry, and
            // any missing renderer, keep their material.
            if(r != null && colorRampDict.ContainsKey(r.name))
            {
                // A path that loads nothing, or loads something that is not a Texture, leaves that
                // renderer unchanged.
                Texture tex = Resources.Load(colorRampDict[r.name]) as Texture;
                if(r != null && tex != null)
                {
                    r.material.shader = colorRampShader;
                    r.material.SetTexture("_RampTex", tex);
                }
            }
        }
    }
}
