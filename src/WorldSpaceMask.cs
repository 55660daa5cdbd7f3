using UnityEngine;

/// <summary>
/// Masks this object's sprite by a texture laid over the world: only the parts of the sprite
/// inside the mask quad where the mask texture is opaque are drawn (e.g. a seed sinking into its
/// hole). The mask quad spans -0.5 to 0.5 of the mask transform, and follows it as it moves.
/// </summary>
public class WorldSpaceMask : MonoBehaviour
{
	public const string MASK_SHADER = "TelraTia/World Space Mask";

	[SerializeField]
	protected Transform m_MaskTransform;
	[SerializeField]
	protected Texture2D m_MaskTexture;

	protected Renderer m_Renderer;

	protected void Awake()
	{
		m_Renderer = GetComponent<Renderer>();
	}

	protected void LateUpdate()
	{
		// The mask moves with its transform.
		if (m_MaskTransform != null)
		{
			ApplyMaskRect();
		}
	}

	/// <summary>
	/// Masks the sprite by the texture over the quad of the given transform.
	/// </summary>
	public void SetMask(Transform maskTransform, Texture2D maskTexture)
	{
		m_MaskTransform = maskTransform;
		m_MaskTexture = maskTexture;
		ReapplyShaderAndMask();
	}

	/// <summary>
	/// Puts the mask shader and the mask back on the renderer's material, which a sprite switch
	/// may have replaced.
	/// </summary>
	public void ReapplyShaderAndMask()
	{
		if (m_Renderer == null)
		{
			m_Renderer = GetComponent<Renderer>();
		}

		Material material = m_Renderer.material;
		material.shader = Shader.Find(MASK_SHADER);
		material.SetTexture("_MaskTex", m_MaskTexture);
		ApplyMaskRect();
	}

	/// <summary>
	/// Gives the shader the world rectangle the mask texture covers; without a mask transform the
	/// rectangle is empty and nothing is masked out.
	/// </summary>
	protected void ApplyMaskRect()
	{
		if (m_Renderer == null)
		{
			return;
		}

		Material material = m_Renderer.material;
		if (m_MaskTransform == null)
		{
			material.SetFloat("_UseMask", 0.0f);
			return;
		}

		Vector3 center = m_MaskTransform.position;
		Vector3 size = m_MaskTransform.lossyScale;
		material.SetFloat("_UseMask", 1.0f);
		material.SetFloat("_MaskMinX", center.x - Mathf.Abs(size.x) * 0.5f);
		material.SetFloat("_MaskMinY", center.y - Mathf.Abs(size.y) * 0.5f);
		material.SetFloat("_MaskMaxX", center.x + Mathf.Abs(size.x) * 0.5f);
		material.SetFloat("_MaskMaxY", center.y + Mathf.Abs(size.y) * 0.5f);
	}
}
