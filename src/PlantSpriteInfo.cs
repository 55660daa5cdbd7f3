/// <summary>
/// Plant sprite info.
/// </summary>
public class PlantSpriteInfo
{
	#region members

	private string m_Name = string.Empty;

	private string m_IconName = string.Empty;

	/// <summary>
	/// This is set either from the sprite's own atlas attribute or from its parent State element's
	/// atlas.
	/// </summary>
	private string m_AtlasPath = string.Empty;

	/// <summary>
	/// This is left empty when the XML gives no shader attribute.
	/// </summary>
	private string m_Shader = string.Empty;

	#endregion

	#region properties

	/// <summary>
	/// Name
	/// </summary>
	public string Name
	{
		get
		{
			return m_Name;
		}
		set
		{
			m_Name = value;
		}
	}

	/// <summary>
	/// Name of the icon.
	/// </summary>
	/// <value>The name of the icon.</value>
	public string IconName
	{
		get
		{
			return m_IconName;
		}
		set
		{
			m_IconName = value;
		}
	}

	/// <summary>
	/// Path to the sprite's atlas.
	/// </summary>
	/// <value>The sprite atlas path.</value>
	public string AtlasPath
	{
		get
		{
			return m_AtlasPath;
		}
		set
		{
			m_AtlasPath = value;
		}
	}

	/// <summary>
	/// Gets the shader path.
	/// </summary>
	/// <value>The shader path.</value>
	public string ShaderPath
	{
		get
		{
			return m_Shader;
		}
		set
		{
			m_Shader = value;
		}
	}

	#endregion
} // PlantSpriteInfo
