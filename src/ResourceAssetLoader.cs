using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads prefabs from Resources by a short key and puts the instances under a parent.
/// </summary>
public static class ResourceAssetLoader
{
	/// <summary>
	/// A key and the Resources path of the prefab it stands for.
	/// </summary>
	[Serializable]
	public class AssetPath
	{
		public string key;
		public string path;

		public AssetPath()
		{
		}

		public AssetPath(string key, string path)
		{
			this.key = key;
			this.path = path;
		}
	}

	/// <summary>
	/// Component holding the key/path list of the prefabs an object loads on demand.
	/// </summary>
	public class Loader : MonoBehaviour
	{
		public List<AssetPath> m_AssetPathList = new List<AssetPath>();

		/// <summary>
		/// Instantiates the prefab of the key as a child of parent and returns it; null when the
		/// key or prefab is missing. The prefab's own local position, rotation and scale are kept
		/// under the parent unless resetLocalValues zeroes them; useParentLayer moves the copy to
		/// the parent's layer; the "(Clone)" suffix is dropped unless keepCloneName.
		/// </summary>
		public GameObject LoadAndAssignAssetAsChildren(string key, Transform parent, bool resetLocalValues, bool useParentLayer, bool keepCloneName)
		{
			AssetPath assetPath = m_AssetPathList.Find(x => x.key == key);
			if (assetPath == null)
			{
				Debug.LogError("ResourceAssetLoader: no asset path for key " + key + " on " + name);
				return null;
			}

			GameObject prefab = Resources.Load<GameObject>(assetPath.path);
			if (prefab == null)
			{
				Debug.LogError("ResourceAssetLoader: no prefab at " + assetPath.path);
				return null;
			}

			GameObject instance = Instantiate(prefab);
			instance.transform.SetParent(parent, false);
			if (resetLocalValues)
			{
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localRotation = Quaternion.identity;
				instance.transform.localScale = Vector3.one;
			}
			if (useParentLayer && parent != null)
			{
				GenericFunctions.ChangeLayersRecursively(instance, LayerMask.LayerToName(parent.gameObject.layer));
			}
			if (!keepCloneName)
			{
				instance.name = prefab.name;
			}
			return instance;
		}
	}
}
