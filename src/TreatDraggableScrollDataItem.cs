///-------------------------------------------------
/// Treat Draggable Scroll Data Item
///-------------------------------------------------

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Treat draggable scroll data item.
/// this class will be responsible for 
/// initializing itself with the colorramps
/// associated with it.
/// 
/// the colorramps found here are ONLY the top half
/// of the treat itself.  The bottom half is done
/// by the bag colorramp.  And thus is handled in the subclass
/// </summary>
public class TreatDraggableScrollDataItem : SeedDraggableScrollDataItem 
{
	#region Exposed Editor Variables
	[SerializeField]
	protected List<GameObject> m_ColorRampObjects;
	#endregion

	protected bool m_IsInitialized;

	/// <summary>
	/// Applies the ramps only once. This is also what triggers the SeedBuilder parse if nothing has
	/// loaded it yet.
	/// </summary>
	public virtual void Initialize()
	{
		if(!m_IsInitialized)
		{
			ApplyColorRamps(SeedBuilder.Instance.GetTreatInfo(m_SeedData));
			m_IsInitialized = true;
		}
	}

	protected virtual void ApplyColorRamps(Dictionary<string, string> colorRampDict)
	{
		Shader shader = GenericFunctions.GetDefaultColorRampShader();

		foreach(var colorRampObject in m_ColorRampObjects)
		{
			// Matches by GameObject name, so renaming a ramp object in the prefab breaks its link
			// to the XML sprite name.
			if(colorRampDict.ContainsKey(colorRampObject.name))
			{
				Renderer renderer = colorRampObject.GetComponent<Renderer>();
				Texture tex = Resources.Load(colorRampDict[colorRampObject.name]) as Texture;
				if(renderer != null && tex != null)
				{
					renderer.material.shader = shader;
					renderer.material.SetTexture("_RampTex", tex);
				}
			}
		}
	}
}
