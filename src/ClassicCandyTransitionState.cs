/*
 * When the plant builder info has a "StemStripe" entry, every stem stripe sprite with a Renderer
 * gets the default colour-ramp shader and the ramp texture loaded from Resources at the path
 * stored under that key.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassicCandyTransitionState : PlantTransitionState
{
    [SerializeField]
    protected List<AlriLix> m_StemStripeSprites = new List<AlriLix>();

    public override void SetColorRamps(Dictionary<string, object> plantBuilderInfo)
    {
        base.SetColorRamps(plantBuilderInfo);
               
        Shader colorRampShader = GenericFunctions.GetDefaultColorRampShader();
        
        if (plantBuilderInfo.ContainsKey("StemStripe"))
        {
            foreach( AlriLix sprite in m_StemStripeSprites )
            {
                Renderer rend = sprite.GetComponent< Renderer >();
                if( rend != null )
                {
                    // The texture is loaded again for each sprite. A sprite without a Renderer, or
                    // a path that loads no texture, leaves that material unchanged.
                    Texture t = Resources.Load( plantBuilderInfo["StemStripe"].ToString() ) as Texture;
                    if( t != null )
                    {
                        rend.material.shader = colorRampShader;
                        rend.material.SetTexture("_RampTex", t );
                    }
                }
            }
        }
    }
}
