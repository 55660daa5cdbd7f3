/*
 * Gives this renderer its own copy of the texture that matches a treat. ApplyTexture finds the
 * first association whose treat list contains the treat, loads that texture from Resources, clones
 * it into _MainTex and destroys the previous clone. Start switches the overlay sprite only if an
 * association was chosen before Start ran, and OnDestroy frees the clone.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEnums;

public class SprinkleCanvasRenderer : MonoBehaviour 
{

	#region internal classes

	[System.Serializable]
	public class TextureAssociation
	{
		public string m_TexturePath;
        public string m_OverlaySpriteName;
        public List<eTreat> m_Treats;
	}

	#endregion

	#region Fields

	[SerializeField] private List<TextureAssociation> m_Associations = new List<TextureAssociation>();

    [SerializeField] private AlriLix m_SprinkleOverlay;

    private Texture2D m_Texture;

	private Renderer m_Renderer;

	private TextureAssociation m_CurrentAssociation;

	#endregion

    #region Unity methods

    private void Start()
    {
		if(null != m_CurrentAssociation)
        {
            if (null != m_SprinkleOverlay && !string.IsNullOrEmpty(m_CurrentAssociation.m_OverlaySpriteName))
            {
			    m_SprinkleOverlay.SwitchSprite(m_CurrentAssociation.m_OverlaySpriteName);
                m_SprinkleOverlay.GetComponent<WorldSpaceMask>().ReapplyShaderAndMask();
            }
        }
    }

    private void OnDestroy()
    {
        CleanCurrentTexture();
    }

    #endregion

    #region Public methods

    public void ApplyTexture(eTreat treat)
    {
        // The renderer is looked up lazily, so ApplyTexture can run before Start.
        if(null == m_Renderer)
        {
            m_Renderer = GetComponent<Renderer>();
            if(null == m_Renderer)
            {
                Debug.LogError("ERROR: Can't locate sprinkle renderer.");
                return;
            }
        }

        foreach(TextureAssociation association in m_Associations)
        {
            // A treat with no matching association leaves the current texture and association
            // untouched.
            if(null != association.m_Treats && association.m_Treats.Contains(treat))
            {
                // This component owns the cloned texture, so the old clone is destroyed before it
                // is replaced; otherwise each call would leave one behind.
                CleanCurrentTexture();
                // Each player instance is going to have its own texture
                m_Texture = Instantiate(Resources.Load(association.m_TexturePath) as Texture2D);
                // Apply the texture
                m_Renderer.material.SetTexture("_MainTex", m_Texture);

                // Save info for later reference
                m_CurrentAssociation = association;

                break;
            }
        }
    }

	#endregion

	#region Private methods

    private void CleanCurrentTexture()
    {
         if(null != m_Texture)
         {
             Destroy(m_Texture);
             m_Texture = null;
         }
    }

	#endregion
}
