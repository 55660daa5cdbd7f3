using UnityEngine;
using System.Collections.Generic;

namespace WorldMap.Path {
	/// <summary>
	/// Pools objects by type name; the instance is made on first use and never replaced.
	/// </summary>
	public class FactoryManager {
		#region SINGLETON
		private static FactoryManager m_Instance;
		public static FactoryManager Instance 
		{
			get {
				if (m_Instance == null)
					m_Instance = new FactoryManager();
				
				return m_Instance;
			}
		}
		#endregion
	
		#region DICTIONARY VARS
		/**
		 * We need a Dictionary with a key <string, List<IRecyclable>>
		 * 		-The string of the key will be the class.ToString(), and then, we will search
		 * 		if that instance can be cloned is in the list, if it can be, we dont need to create it.
		 */
		protected Dictionary<string, List<IRecyclable>> m_Factories = new Dictionary<string, List<IRecyclable>>();
		#endregion

		public T GetObject<T>() where T : class, IRecyclable, new()
		{
			// The key is the full type name, so GetObject and Recycle must be called with the same
			// T for a pooled object to be reused.
			string keyName = typeof(T).ToString();

			List<IRecyclable> resourcePool = GetResourcePool(keyName);
			if (resourcePool.Count > 0)
			{
				// The oldest pooled object is reused first; RemoveAt(0) shifts the whole list each
				// time.
				T obj = resourcePool[0] as T;
				resourcePool.RemoveAt(0);
				return obj;
			}

			return new T();
		}

		/// <summary>
		/// The pool key comes from T, not from the object's own type, and cleanup runs before the
		/// object is stored.
		/// </summary>
		public void Recycle<T>(IRecyclable objectToRecycle)
		{
			if (objectToRecycle != null)
			{
				objectToRecycle.CleanUp();
				string keyName = typeof(T).ToString();

				List<IRecyclable> resourcePool = GetResourcePool(keyName);
				resourcePool.Add(objectToRecycle);
			}
		}

		public void CleanAll()
		{
			foreach (KeyValuePair<string,List<IRecyclable>> iter in m_Factories)
			{
				if (iter.Value != null && iter.Value.Count > 0)
				{
					// Each slot is set to null before Clear, and then the pools themselves are
					// dropped, so later calls start with empty pools.
					for (int i = iter.Value.Count -1; i >= 0; --i)
					{
						iter.Value[i] = null;
					}
					iter.Value.Clear();
				}
			}
			m_Factories.Clear();
		}

		/// <summary>
		/// Gets the resource pool.
		/// 
		/// If there is no resource pool with the specified key name, we will create one
		/// Returns the resource pool based on the specified key name.
		/// </summary>
		/// <param name="key">Key name.</param>
		protected virtual List<IRecyclable> GetResourcePool(string key) {
			// If not contain the key, create a new one.
			if (!m_Factories.ContainsKey(key))
			{
				m_Factories.Add(key, new List<IRecyclable>());
			}
			
			return m_Factories[key];
		}
	}
}
