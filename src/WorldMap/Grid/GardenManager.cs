/*
 * Runs the garden scene as a single instance, set in Awake and reached through Instance. Start
 * runs InitializeGarden, which brings up the entity, touch and camera managers, loads saved
 * entities, sets up the clouds and the camera context, then runs the listed initializers and
 * starts music. Plants, decorative items and weeds are added to and removed from EntityManager.
 * Added and removed delegates fire on most of these paths, and they reselect the music layer.
 * Removal plays a pooled puff animation at the entity, and a short timer then destroys its game
 * object and clears its saved data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace WorldMap.Grid
{
    using Entities;
    using Touch;
    using Camera;
    using PersistentData;

    public class GardenManager : MonoBehaviour
    {
        /// <summary>
        /// The extension count is stored under this key, and the NumberGardenExtensions property
        /// reads and writes it.
        /// </summary>
        public const string NUMBER_GARDEN_EXTENSIONS_KEY = "NumberGardenExtensions";
        private const string PUFF_OF_SMOKE_PREFAB_PATH = "Prefabs/InGame/Puff";
        private const string WEED_PREFAB_PATH = "Prefabs/InGame/Garden/Plant/WeedEntity";
        private const float PUFF_ANIMATION_SPEED = 1.5f;
        private const float PUFF_ANIMATION_DESTROY_TIME = 0.2f;
        private const int FULLY_DECORATIVE_NUMBER_PLANTS = 10;
        
        [SerializeField] public Transform m_DecorativeContainer;

        /// <summary>
        /// This offset is subtracted from the puff's position to line the animation up over the
        /// entity.
        /// </summary>
        private readonly Vector3 PUFF_CENTER_OFFSET = new Vector3(-8.3f,-43f,10f);
        private static GardenManager m_Instance = null;
        /// <summary>
        /// The timer and the entity waiting for it are a pair. When the timer finishes,
        /// DestroyEntity destroys the entity stored here.
        /// </summary>
        private Timer m_DestroyEntityTimer;
        private WorldMap.Entities.Entity m_EntityToDestroy;

        /// <summary>
        /// InitMusic subscribes these delegates so the music layer is recomputed after each add or
        /// remove that fires them.
        /// </summary>
        protected OnEntityAddedDelegate m_OnEntityAdded;
        protected OnEntityRemovedDelegate m_OnEntityRemoved;
        
        [SerializeField]
        protected Transform m_PlantContainer;
        [SerializeField]
        protected CloudManager m_CloudManager;
        [SerializeField]
        protected UIPanel m_HomePanel;
        [SerializeField]
        protected List<Initializer> m_Initializers;

        [SerializeField]
        protected Sun m_Sun = null;
        [SerializeField]
        protected List<Entities.Entity> m_FadeEntities = null;
        [SerializeField]
        protected PolygonCollider2D m_DecorativeItemCollider = null;
        [SerializeField]
        protected Transform m_MaxDecorativeItemHeightAnchor = null;
        [SerializeField]
        protected Transform m_TapHintTarget = null;
        [SerializeField]
        private PolygonCollider2D m_PlantableCollider = null;

        /// <summary>
        /// This field only caches the value. The getter reloads it from the save every time.
        /// </summary>
        private int m_NumberOfGardenExtensions = 2;
        /// <summary>
        /// This pool is reused by GetAvailablePuffAnimation and only grows.
        /// </summary>
        private List<Animation> m_AvailablePuffAnimations = new List<Animation>();
        private List<Animation> m_AvailableUpRootAnimations = new List<Animation>();
        private List<PlantableLocationEntity> m_PlantableLocations = new List<PlantableLocationEntity>();
        /// <summary>
        /// A latch so the full-garden telemetry event fires once each time the plant count rises to
        /// the threshold.
        /// </summary>
        private bool m_IsGardenFullPlants = false;
        
        public static GardenManager Instance
        {
            get
            {
                return m_Instance;
            }
        }
        
        public static bool IsInstanceNull
        {
            get
            {
                return (null == m_Instance);
            }
        }
        
        public Sun Sun
        {
            get
            {
                return m_Sun;
            }
        }

        public int NumberGardenExtensions
        {
            get {
                // Each read goes to SaveManager and falls back to 2 when nothing is saved.
                m_NumberOfGardenExtensions = SaveManager.Instance.Load(NUMBER_GARDEN_EXTENSIONS_KEY, 2);
                return m_NumberOfGardenExtensions;
            }

            set {
                m_NumberOfGardenExtensions = value;
                SaveManager.Instance.Save(NUMBER_GARDEN_EXTENSIONS_KEY, m_NumberOfGardenExtensions);
            }
        }

        public CloudManager CloudManager
        {
            get
            {
                return m_CloudManager;
            }
        }
        
        public List<Entities.Entity> PlantEntities
        {
            // Builds a new filtered list on each access, scanning every entity.
            get { return EntityManager.Instance.Entities.FindAll(x => x is PlantEntity); }
        }

        public List<Entities.Entity> DecorativeItemEntities
        {
            get { return EntityManager.Instance.Entities.FindAll(x => x is DecorativeItemEntity); }
        }

        public PolygonCollider2D PlantableCollider
        {
            get { return m_PlantableCollider; }
        }

        public PolygonCollider2D DecorativeItemCollider
        {
            get { return m_DecorativeItemCollider; }
        }

        public Transform MaxDecorativeItemHeightAnchor
        {
            get { return m_MaxDecorativeItemHeightAnchor; }
        }

        public List<Entities.Entity> FadeEntities
        {
            get
            {
                // The list combines all managed entities and the registered fade entities. An
                // entity in both appears twice.
                List<Entities.Entity> fadeEntities = new List<Entities.Entity>();
                fadeEntities.AddRange(EntityManager.Instance.Entities);
                fadeEntities.AddRange(m_FadeEntities);
                return fadeEntities;
            }
        }

        public bool DoAnyPlantableLocationEntitiesExist
        {
            get { return EntityManager.Instance.Entities.Exists(x => x is PlantableLocationEntity); }
        }

        public List<Entities.Entity> PlantableLocationEntities
        {
            get { return EntityManager.Instance.Entities.FindAll(x => x is PlantableLocationEntity); }
        }

        public Transform TapHintTarget
        {
            get
            {
                // Without an assigned target, an empty object is created at the manager's own
                // position and kept for later calls.
                if (m_TapHintTarget == null)
                {
                    m_TapHintTarget = new GameObject().transform;
                    m_TapHintTarget.transform.parent = transform;
                    m_TapHintTarget.transform.localPosition = Vector3.zero;
                }

                return m_TapHintTarget;
            }
        }
        
        protected virtual void Awake()
        {
            // The most recent Awake wins. OnDestroy clears the reference, so IsInstanceNull
            // becomes true.
            m_Instance = this;

            m_DestroyEntityTimer = new Timer(PUFF_ANIMATION_DESTROY_TIME);
            m_DestroyEntityTimer.m_OnDone += DestroyEntity;
        }
        
        protected virtual void OnDestroy()
        {
            m_Instance = null;

            m_DestroyEntityTimer.m_OnDone -= DestroyEntity;
        }
        
        void Start()
        {
            InitializeGarden();
        }

        void Update()
        {
            // The destroy timer only advances here, so a pending destruction waits on this
            // component's Update.
            m_DestroyEntityTimer.Update();
        }
        
        void OnApplicationPause(bool isPaused)
        {
            if(isPaused)
            {
                // Pausing the app closes the launch-to-home telemetry timer.
                Telemetry.Timer_AppLaunchToHome_End_Timer();
            }
        }
        
        public void LoadGarden()
        {
        }
        
        public void SaveGarden()
        {
            EntityManager.Instance.Save();
        }
        
        public virtual PlantEntity AddPlant(Vector3 location, SeedData seedData)
        {
            PlantEntity newPlant = PlantBuilder.Instance.BuildPlant(seedData);
            
            if (seedData.m_SeedType == global::GameEnums.eSeedType.MIXED)
            {
                SingletonComponent<SeedManager>.Instance.CurrentMixedSeedData = null;
            }
            
            // The plant takes the plant container's depth, whatever z the caller passed.
            location.z = m_PlantContainer.transform.position.z;

            SetupPlant(newPlant, location);
            EntityManager.Instance.AddEntity(newPlant);
            // The check runs after the plant is added, so the count includes it.
            TelemetryFullyPlantedGarden();

            if (m_OnEntityAdded != null)
            {
                m_OnEntityAdded();
            }

            // Any successful planting clears the first-planting flag.
            SaveManager.Instance.IsFirstSeedPlanting = false;
            return newPlant;
        }

        public virtual PlantEntity AddBigPlant(PlantEntity smallPlant)
        {
            PlantEntity bigPlant = PlantBuilder.Instance.BuildBigPlant(smallPlant);
            // The big plant sits one unit lower on z than the small plant. It is not added to
            // EntityManager here.
            bigPlant.transform.position = smallPlant.transform.position + (new Vector3(0.0f, 0.0f, -1.0f));
            return bigPlant;
        }
        
        public virtual void AddPlant(string savedPlantId)
        {
            // The saved-plant path keeps the position the builder gave the plant and does not fire
            // the added delegate or telemetry.
            PlantEntity newPlant = PlantBuilder.Instance.BuildPlant(savedPlantId);
            SetupPlant(newPlant);
            EntityManager.Instance.AddEntity(newPlant);
        }

        public virtual void AddDecorativeItem(DecorativeItemEntity decorativeItem)
        {
            // An item that is already managed is not added again, but the added delegate still
            // fires.
            if (!EntityManager.Instance.Entities.Contains(decorativeItem))
            {
                EntityManager.Instance.AddEntity(decorativeItem);
            }

            if (m_OnEntityAdded != null)
            {
                m_OnEntityAdded();
            }
        }

        public virtual void AddDecorativeItem(string id, string ItemName)
        {
            DecorativeItemEntity newItem = DecorativeItemBuilder.Instance.AddDecorationItem(id, ItemName);
            SetupDecorativeItem(newItem, newItem.transform.position);
            EntityManager.Instance.AddEntity(newItem);
        }

        public void AddWeed(string savedID)
        {
            WeedEntity newWeed = Instantiate((GameObject)Resources.Load(WEED_PREFAB_PATH)).GetComponent<WeedEntity>();
            // The weed is loaded from its saved id before it is parented and registered.
            newWeed.EntityID = savedID;
            newWeed.Load();
            newWeed.transform.SetParent(m_PlantContainer);
            EntityManager.Instance.AddEntity(newWeed);
        }

        public void AddWeed(Vector3 location)
        {
            WeedEntity newWeed = Instantiate((GameObject)Resources.Load(WEED_PREFAB_PATH)).GetComponent<WeedEntity>();
            newWeed.transform.position = location;
            // A new weed gets a fresh GUID and is saved right after being registered.
            newWeed.EntityID = System.Guid.NewGuid().ToString();
            newWeed.transform.SetParent(m_PlantContainer);
            //Time to play a sfx
            newWeed.PlaySFX();
            EntityManager.Instance.AddEntity(newWeed);
            
            newWeed.Save();
        }

        public void FinishInitializationOfGarden()
        {
            m_CloudManager.SetupClouds();
            (Camera.CameraManager.Instance.Context as CustomCameraContext).Initialize();
        }

        public void RemoveGardenItem(Entities.Entity entityToRemove)
        {
            // Dispatch goes by runtime type in this order, and any other entity type is ignored. A
            // seed bag only gets the puff and destroy, without removal from EntityManager.
            if (entityToRemove is DecorativeItemEntity)
            {
                RemoveDecorativeItem(entityToRemove as DecorativeItemEntity);
            }
            else if (entityToRemove is PlantEntity)
            {
                RemovePlant(entityToRemove as PlantEntity);
            }
            else if (entityToRemove is WeedEntity)
            {
                RemoveWeed(entityToRemove as WeedEntity);
            }
            else if (entityToRemove is SeedDraggableEntity)
            {
                PuffPuffDestroy(entityToRemove);
            }
        }

        public void AddFadeEntity(Entities.Entity entity)
        {
            // Duplicates are skipped, so repeated registration of the same clone is harmless.
            if (!m_FadeEntities.Contains(entity))
            {
                m_FadeEntities.Add(entity);
            }
        }

        public void SetIsGardenPlantFull()
        {
            // Sets the latch without sending telemetry. A later add that keeps the count at or
            // above ten then sends nothing.
            m_IsGardenFullPlants = PlantEntities.Count >= FULLY_DECORATIVE_NUMBER_PLANTS;
        }

        public void InitMusic()
        {
            SetGardenMusic();

            // After the first call, music is recomputed with no crossfade on every add or remove
            // that fires the delegates.
            m_OnEntityAdded += () => SetGardenMusic();
            m_OnEntityRemoved += () => SetGardenMusic();
        }
        
        protected void RemovePlant(PlantEntity plant)
        {
            Telemetry.Garden_UprootTree();

            plant.ClearCanvasTextures();
        
            // The plant leaves EntityManager before the telemetry check and the delegate, so both
            // see the reduced count.
            EntityManager.Instance.RemoveEntity(plant);
        
            SingletonComponent<ThoughtBubbleManager>.Instance.RemovePlantEntityWithThoughtBubbleToList(plant);
            
            PuffPuffDestroy(plant);
            TelemetryFullyPlantedGarden();
            
            if (m_OnEntityRemoved != null)
            {
                m_OnEntityRemoved();
            }
        }

        protected void RemoveDecorativeItem(DecorativeItemEntity decorativeItem)
        {
            // A removed decorative item goes back to the treasure chest data, and the chest button
            // is shown.
            SingletonComponent<TreasureChestManager>.Instance.AddDecorativeItemData(decorativeItem.DecorationType);
            SingletonComponent<TreasureChestManager>.Instance.ShowTreasureChestButton();
            EntityManager.Instance.RemoveEntity(decorativeItem);
            PuffPuffDestroy(decorativeItem);

            if (m_OnEntityRemoved != null)
            {
                m_OnEntityRemoved();
            }
        }

        /// <summary>
        /// Only one entity can await destruction at a time: a second call before the timer fires
        /// destroys the first at once.
        /// </summary>
        protected void PuffPuffDestroy(Entities.Entity entityToRemove)
        {
            // we can stop all tweens here because we currently only use
            // hardcoded positions and not relative ones (i.e. Vector3.zero)
            iTween.Stop(entityToRemove.gameObject);

            DestroyEntity();
            m_EntityToDestroy = entityToRemove;
            // The clip named "Puff" is sped up by the factor above before it plays.
            Animation puff = GetAvailablePuffAnimation();
            puff["Puff"].speed = PUFF_ANIMATION_SPEED;
            // Plants puff at their zoom centre. Other entities puff at their transform position.
            puff.transform.position = (entityToRemove is PlantEntity) ? (entityToRemove as PlantEntity).ZoomCenter.position : entityToRemove.transform.position;
            puff.transform.position -= PUFF_CENTER_OFFSET;
            puff.Play();

            // Restarting the timer gives the puff its destroy delay before the entity is removed.
            m_DestroyEntityTimer.Start();
        }

        protected void RemoveWeed(Entities.Entity weedToRemove)
        {
            Telemetry.Garden_UprootWeed();

            EntityManager.Instance.RemoveEntity(weedToRemove);
            // Uprooting a weed plays its feedback voice line and stops the inactivity timers.
            SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_WEED_MOLE_UPROOT_FEEDBACK_ALL);
            SingletonComponent<InactivityVOController>.Instance.StopInactivityTimers();

            PuffPuffDestroy(weedToRemove);
            
            if (m_OnEntityRemoved != null)
            {
                m_OnEntityRemoved();
            }
        }
        
        protected virtual void SetupPlant(Entities.Entity entity, Vector3 location)
        {
            entity.transform.position = location;
            entity.transform.SetParent(m_PlantContainer);

            // Depth is recomputed after the new position and parent are set.
            CustomStaticAutoDepth depth = entity.GetFirstEntityComponent<CustomStaticAutoDepth>();
            if (depth != null)
            {
                depth.Reposition();
            }
        }

        protected virtual void SetupDecorativeItem(Entities.Entity entity, Vector3 location)
        {
            // We need to down the Z to it gets properly raycast
            Vector3 modLocation = location;
            modLocation.z--;
            
            entity.transform.position = modLocation;
            entity.transform.SetParent(m_DecorativeContainer);

            // The draggable's initial position keeps the caller's z, not the lowered one.
            entity.GetComponent<DraggableEntity>().InitialPosition = location;
        }

        protected virtual void SetupPlant(Entities.Entity entity)
        {
            SetupPlant(entity, entity.transform.position);
        }

        /// <summary>
        /// For example, 7 plants and items with the default limits of 5 and 10 select the second
        /// layer, and 10 or more select the third. Nothing plays while music is muted.
        /// </summary>
        protected void SetGardenMusic(bool crossFade = false)
        {
            int numPlantsAndItems = 0;
            foreach (Entities.Entity i in EntityManager.Instance.Entities)
            {
                if (i is PlantEntity || i is DecorativeItemEntity)
                {
                    numPlantsAndItems++;
                }
            }

            string layer;
            if (numPlantsAndItems < ConfigurationManager.Instance.GetIntValue("Level1_Progression_Limit", 5))
            {
                layer = "SSCCG_MUSIC_IG_Layer1";
            }
            else if (numPlantsAndItems < ConfigurationManager.Instance.GetIntValue("Level2_Progression_Limit", FULLY_DECORATIVE_NUMBER_PLANTS))
            {
                layer = "SSCCG_MUSIC_IG_Layer2";
            }
            else
            {
                layer = "SSCCG_MUSIC_IG_Layer3";
            }

            if (!AudioManager.Instance.IsMusicMuted)
            {
                AudioManager.Instance.PlayGardenMusic(layer, crossFade);
            }
        }
        
        private void InitializeGarden()
        {
            // A saved count of zero is replaced by 2 and written back.
            if (NumberGardenExtensions == 0)
            {
                NumberGardenExtensions = 2;
            }

            EntityManager.Instance.Initialize();
            TouchManager.Instance.Initialize();
            CameraManager.Instance.Initialize();
            
            // Saved entities load only after the managers they depend on are initialized, and
            // before the clouds, camera context and initializers run.
            DataManager.Instance.LoadSavedEntities();
            FinishInitializationOfGarden();
        
            // The initializers, such as the background layouts, run after loading, so they can
            // read the saved extension count and register fade entities.
            m_Initializers.ForEach(x => x.Initialize());
            InitMusic();
            
            SingletonComponent<ThoughtBubbleManager>.Instance.ShowRandomPlantThoughtBubble();
        }

        private Animation GetAvailablePuffAnimation()
        {
            // Returns the first puff that is not playing and creates and pools a new one only when
            // all are busy.
            foreach (Animation i in m_AvailablePuffAnimations)
            {
                if (!i.isPlaying)
                {
                    return i;
                }
            }

            Animation newPuff = CreateAnimation(PUFF_OF_SMOKE_PREFAB_PATH);
            m_AvailablePuffAnimations.Add(newPuff);
            return newPuff;
        }
        
        private Animation CreateAnimation(string prefabPath)
        {
            Animation puff = Instantiate((GameObject)Resources.Load(prefabPath)).GetComponent<Animation>();
            // New animations are parented under the manager.
            puff.transform.parent = transform;
            return puff;
        }
        
        private void OnPlantUpRooted(UnityEngine.Object entity)
        {
            // The incoming object is cast to an entity and passed to the puff-and-destroy path.
            PuffPuffDestroy((Entities.Entity)entity);
        }
        
        private void DestroyEntity()
        {
            if (m_EntityToDestroy != null)
            {
                // Saved data is cleared only if it exists, and then the game object is destroyed.
                if (DataManager.Instance.DataExists<EntityData>(m_EntityToDestroy))
                {
                    DataManager.Instance.ClearData(m_EntityToDestroy.EntityID);
                }
                UnityEngine.Object.Destroy(m_EntityToDestroy.gameObject);
            }
        }

        private void TelemetryFullyPlantedGarden()
        {
            // For example, going from 9 to 10 plants sends the event and sets the latch. Dropping
            // to 9 resets it, and reaching 10 again sends it again.
            if (PlantEntities.Count < FULLY_DECORATIVE_NUMBER_PLANTS)
            {
                m_IsGardenFullPlants = false;
            }

            if (PlantEntities.Count >= FULLY_DECORATIVE_NUMBER_PLANTS &&
                !m_IsGardenFullPlants)
            {
                Telemetry.Garden_Decorated_All();
                m_IsGardenFullPlants = true;
            }
        }

        public delegate void OnEntityAddedDelegate();
        public delegate void OnEntityRemovedDelegate();
    }
}
