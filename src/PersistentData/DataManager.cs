/*
 * Keeps an in-memory map from string IDs to ObjectData records and writes the whole map as one
 * JSON string through SaveManager under a single key. On load it rebuilds each record by creating
 * the type named in its saved data. Callers go through a singleton that is created on first use.
 * Initialize must run before lookups so that saved records are in the map, and LoadSavedEntities
 * then replays plant, decorative and remaining records into GardenManager. Changes stay in memory
 * until SaveDataToDisk or ClearData writes the map out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PersistentData;

namespace PersistentData
{
    public class DataManager
    {
        #region Attributes/Properties
        /// <summary>
        /// Created on first access and the same object is returned afterwards.
        /// </summary>
        public static DataManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new DataManager();
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// Reports whether the static singleton field is still unset.
        /// </summary>
        public bool IsInstanceNull
        {
            get { return m_Instance == null; }
        }

        /// <summary>
        /// Every record is stored together as one JSON string under this key, so saving rewrites
        /// all of them at once.
        /// </summary>
        public static string DATA_SAVE_KEY = "DataSaveKey";

        private static DataManager m_Instance;
        #endregion
        /// <summary>
        /// Records added by SavePersistentData or by loading are keyed by their own ID, so for
        /// those the key and the record's ID match.
        /// </summary>
        private Dictionary<string, ObjectData> m_PersistentData = new Dictionary<string, ObjectData>();

        /// <summary>
        /// The `as` cast returns null when the stored record is not a T. For an unknown ID this
        /// creates a new T with that ID but does not add it to the map; pass it to
        /// SavePersistentData to keep it.
        /// </summary>
        public T GetPersistentData<T>(string id) where T : ObjectData
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            if (m_PersistentData.ContainsKey(id))
            {
                return m_PersistentData[id] as T;
            }

            return CreatePersistentData<T>(id);
        }

        /// <summary>
        /// Unlike the generic overload, this never creates a record: an unknown ID logs an error
        /// and returns null.
        /// </summary>
        public ObjectData GetPersistentData(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            if (m_PersistentData.ContainsKey(id))
            {
                return m_PersistentData[id];
            }
            Debug.LogError("Could not load the entity named " + id + " as it has not been defined in the DataManager");
            return null;
        }


        /// <summary>
        /// Inserts or replaces by the record's ID in memory only; nothing reaches disk until
        /// SaveDataToDisk runs.
        /// </summary>
        public void SavePersistentData(ObjectData persistentData)
        {
            if (m_PersistentData.ContainsKey(persistentData.ID))
            {
                m_PersistentData[persistentData.ID] = persistentData;
            }
            else
            {
                m_PersistentData.Add(persistentData.ID, persistentData);
            }
        }

        public void SaveDataToDisk()
        {
            // Each record becomes an entry from its ID to the hashtable it builds itself, and null
            // values are skipped.
            Hashtable h = new Hashtable();

            foreach (ObjectData data in m_PersistentData.Values)
            {
                if (data != null)
                {
                    h.Add(data.ID, data.GetHashtable());
                }
            }

            string json = MiniJSON.jsonEncode(h, false);
            SaveManager.Instance.Save(DATA_SAVE_KEY, json);
        }

        /// <summary>
        /// A second call without ClearAllData first makes the Dictionary.Add in LoadEntitiesData
        /// throw for IDs that are already loaded.
        /// </summary>
        public void Initialize()
        {
            LoadEntitiesData();
        }

        /// <summary>
        /// The saved string becomes empty, which LoadEntitiesData treats as having no data to load.
        /// </summary>
        public void ClearAllData()
        {
            SaveManager.Instance.Save(DATA_SAVE_KEY, string.Empty);
            m_PersistentData.Clear();
        }

        /// <summary>
        /// A successful removal at once rewrites the whole saved map without that record.
        /// </summary>
        public void ClearData(string id)
        {
            if (m_PersistentData.ContainsKey(id))
            {
                m_PersistentData.Remove(id);
                SaveDataToDisk();
            }
            else
            {
                Debug.LogError("Could not clear the entity named " + id + " as it has not been defined in the DataManager");
            }
        }

        /// <summary>
        /// A missing or empty save loads nothing. Top-level entries that are not hashtables, or
        /// that lack DataClassType, are skipped.
        /// </summary>
        void LoadEntitiesData()
        {
            string jsonToLoad = SaveManager.Instance.Load(DATA_SAVE_KEY, string.Empty);

            if (!string.IsNullOrEmpty(jsonToLoad))
            {
                Hashtable h = MiniJSON.jsonDecode(jsonToLoad) as Hashtable;

                if (h != null)
                {
                    foreach (string key in h.Keys)
                    {
                        Hashtable ht = h[key] as Hashtable;

                        if (ht != null && ht.ContainsKey("DataClassType"))
                        {
                            string dataClassPath = ht["DataClassType"] as string;

                            // The concrete class comes from the saved type name, and `true` lets
                            // Activator use a non-public parameterless constructor.
                            ObjectData persistentData = System.Activator.CreateInstance(System.Type.GetType(dataClassPath), true) as ObjectData;

                            // The map key is the ID the record holds after Load, not the top-level
                            // JSON key it was read from.
                            persistentData.Load(ht);
                            m_PersistentData.Add(persistentData.ID, persistentData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a T with its parameterless constructor, public or not, and sets its ID. It does
        /// not add the record to the map.
        /// </summary>
        T CreatePersistentData<T>(string id) where T : ObjectData
        {
            T persistentData = System.Activator.CreateInstance(typeof(T), true) as T;
            persistentData.ID = id;

            return persistentData;
        }


        #region Entity data
        /// <summary>
        /// Unlike the string overload, a new record is filled from the entity through
        /// SaveFromEntity and stored under EntityID. The result is null for an empty EntityID or
        /// when the stored record is not a T.
        /// </summary>
        public T GetPersistentData<T>(WorldMap.Entities.Entity entity) where T : EntityData
        {
            if (string.IsNullOrEmpty(entity.EntityID))
            {
                return null;
            }

            if (m_PersistentData.ContainsKey(entity.EntityID))
            {
                return m_PersistentData[entity.EntityID] as T;
            }


            EntityData persistentData = CreatePersistentData<T>(entity.EntityID);
            persistentData.SaveFromEntity(entity);
            m_PersistentData.Add(entity.EntityID, persistentData);

            return persistentData as T;
        }

        /// <summary>
        /// T plays no part in the check, so this is true for a record of any type stored under the
        /// entity's ID.
        /// </summary>
        public bool DataExists<T>(WorldMap.Entities.Entity entity) where T : EntityData
        {
            return (!string.IsNullOrEmpty(entity.EntityID) && m_PersistentData.ContainsKey(entity.EntityID));
        }

        /// <summary>
        /// An existing record is refreshed in place whatever its type; only a missing ID creates a
        /// new T.
        /// </summary>
        public void SaveEntity<T>(string id, WorldMap.Entities.Entity entity) where T : EntityData
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }
            if (m_PersistentData.ContainsKey(id))
            {
                EntityData savedData = m_PersistentData[id] as EntityData;
                savedData.SaveFromEntity(entity);
            }
            else
            {
                EntityData persistentData = CreatePersistentData<T>(id);
                persistentData.SaveFromEntity(entity);
                m_PersistentData.Add(id, persistentData);
            }
        }

        /// <summary>
        /// Matches the exact runtime type, so subclasses of T are not included.
        /// </summary>
        List<T> GetPersistentDataValuesOfType<T>() where T : ObjectData
        {
            List<T> persistentDataOfTypeList = new List<T>();

            foreach (ObjectData persistentData in m_PersistentData.Values)
            {
                if (persistentData.GetType() == typeof(T))
                {
                    persistentDataOfTypeList.Add(persistentData as T);
                }
            }


            return persistentDataOfTypeList;
        }

        List<string> GetPersistentDataKeysOfType<T>() where T : ObjectData
        {
            List<string> persistentDataOfTypeList = new List<string>();

            foreach (KeyValuePair<string, ObjectData> persistentData in m_PersistentData)
            {
                if (persistentData.Value.GetType() == typeof(T))
                {
                    persistentDataOfTypeList.Add(persistentData.Key);
                }
            }

            return persistentDataOfTypeList;
        }

        /// <summary>
        /// Plants and decorative items are restored first; weeds are whatever records remain after
        /// those two types.
        /// </summary>
        public void LoadSavedEntities()
        {
            ReloadPlantEntities();
            ReloadDecorativeItemsEntities();
            ReloadWeedEntities();
        }

        void ReloadPlantEntities()
        {
            List<string> plantEntityKeys = GetPersistentDataKeysOfType<PlantEntityData>();

            foreach (string key in plantEntityKeys)
            {
                WorldMap.Grid.GardenManager.Instance.AddPlant(key);
            }
            // Runs once, after every saved plant has been added.
            WorldMap.Grid.GardenManager.Instance.SetIsGardenPlantFull();
        }

        void ReloadDecorativeItemsEntities()
        {
            List<KeyValuePair<string, ObjectData>> decorativeItemEntityValues = GetPersistentDataKeyValuePair<DecorativeItemEntityData>();

            foreach (KeyValuePair<string, ObjectData> decorativeItemEntityValue in decorativeItemEntityValues)
            {
                WorldMap.Grid.GardenManager.Instance.AddDecorativeItem(decorativeItemEntityValue.Key, ((decorativeItemEntityValue.Value) as DecorativeItemEntityData).DecorationId);
            }
        }

        void ReloadWeedEntities()
        {
            List<string> weedEntityKeys = new List<string>();

            foreach (KeyValuePair<string, ObjectData> keyValuePair in m_PersistentData)
            {
                // Any record that is not exactly PlantEntityData or DecorativeItemEntityData
                // counts as a weed, including records of unrelated ObjectData types.
                if (keyValuePair.Value.GetType() != typeof(PlantEntityData) && keyValuePair.Value.GetType() != typeof(DecorativeItemEntityData))
                {
                    weedEntityKeys.Add(keyValuePair.Key);
                }
            }

            foreach (string key in weedEntityKeys)
            {
                WorldMap.Grid.GardenManager.Instance.AddWeed(key);
            }
        }
        #endregion

        /// <summary>
        /// Matches the exact type like the other filters, but keeps each value so the caller can
        /// read fields of that type, such as DecorationId.
        /// </summary>
        private List<KeyValuePair<string, ObjectData>> GetPersistentDataKeyValuePair<T>() where T : ObjectData
        {
            List<KeyValuePair<string, ObjectData>> persistentDataOfTypeList = new List<KeyValuePair<string, ObjectData>>();

            foreach (KeyValuePair<string, ObjectData> persistentData in m_PersistentData)
            {
                if (persistentData.Value.GetType() == typeof(T))
                {
                    persistentDataOfTypeList.Add(persistentData);
                }
            }


            return persistentDataOfTypeList;
        }
    }
}
