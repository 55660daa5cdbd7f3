using UnityEngine;

namespace TelraTia.Extensions
{
	/// <summary>
	/// GameObject helpers.
	/// </summary>
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Puts the object and its whole hierarchy, inactive children included, on the named layer.
		/// </summary>
		public static void ChangeLayersRecursively(this GameObject gameObject, string layerName)
		{
			int layer = LayerMask.NameToLayer(layerName);
			gameObject.layer = layer;
			foreach (Transform child in gameObject.transform)
			{
				child.gameObject.ChangeLayersRecursively(layerName);
			}
		}
	}
}
