using UnityEngine;

/// <summary>
/// Builds the decorations of the garden from their prefabs, either new from the treasure chest or
/// restored from saved data.
/// </summary>
public class DecorativeItemBuilder : MonoBehaviour
{
	/// <summary>
	/// Each decoration has a prefab named after its asset name, e.g.
	/// "Prefabs/InGame/Garden/Decorations/GardenGnome".
	/// </summary>
	public const string DECORATION_PATH_PREFIX = "Prefabs/InGame/Garden/Decorations/";

	private static DecorativeItemBuilder m_Instance = null;

	/// <summary>
	/// Reuses a builder already in the scene, or else creates one.
	/// </summary>
	public static DecorativeItemBuilder Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<DecorativeItemBuilder>();
				if (m_Instance == null)
				{
					m_Instance = new GameObject("DecorativeItemBuilder", typeof(DecorativeItemBuilder)).GetComponent<DecorativeItemBuilder>();
				}
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	protected virtual void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Builds a new decoration taken out of the treasure chest, with a fresh entity id. The caller
	/// places it.
	/// </summary>
	public DecorativeItemEntity AddNewDecorationItem(string decorationId)
	{
		DecorativeItemEntity decorativeItem = BuildDecorationItem(decorationId);
		if (decorativeItem != null)
		{
			decorativeItem.EntityID = System.Guid.NewGuid().ToString();
		}
		return decorativeItem;
	}

	/// <summary>
	/// Rebuilds a saved decoration: its entity id and decoration id, then its saved position and
	/// placed look, and the depth for that position.
	/// </summary>
	public DecorativeItemEntity AddDecorationItem(string entityId, string decorationId)
	{
		DecorativeItemEntity decorativeItem = BuildDecorationItem(decorationId);
		if (decorativeItem != null)
		{
			decorativeItem.EntityID = entityId;
			decorativeItem.Load();

			CustomStaticAutoDepth autoDepth = decorativeItem.GetFirstEntityComponent<CustomStaticAutoDepth>();
			if (autoDepth != null)
			{
				autoDepth.Reposition();
			}
		}
		return decorativeItem;
	}

	protected DecorativeItemEntity BuildDecorationItem(string decorationId)
	{
		GameObject prefab = Resources.Load<GameObject>(DECORATION_PATH_PREFIX + decorationId);
		if (prefab == null)
		{
			Debug.LogError("DecorativeItemBuilder: no decoration prefab at " + DECORATION_PATH_PREFIX + decorationId);
			return null;
		}

		DecorativeItemEntity decorativeItem = Instantiate(prefab).GetComponent<DecorativeItemEntity>();
		decorativeItem.name = decorationId;
		decorativeItem.DecorationId = decorationId;
		return decorativeItem;
	}
}
