/*
 * Ties a plant GameObject to its PlantContext state machine and persists it. Awake hands the
 * context this entity and listens for state changes, and leaving the transition state saves the
 * plant as PlantEntityData. Loading reverses that: it restores the seed data and rebuilds the
 * plant builder data for the transition and harvest states. It then puts the context into the
 * saved state and restores the timer progress and the sprinkle flag. Taps and thought bubble calls
 * are forwarded to whichever state is current.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace WorldMap.Entities
{
	public class PlantEntity : TappablePlantEntity
	{
		#region SerializedData

		[SerializeField]
		protected PlantContext m_PlantContext;

		[SerializeField]
		protected SeedData m_SeedData;

		[SerializeField]
		protected SprinkleCanvasRenderer m_CanvasRenderer;

        [SerializeField]
        protected Transform m_HarvestZoomCenter;

        [SerializeField]
        protected GameObject m_SeedDirtPileSprite;

		#endregion

		#region Attributes

        private const int MAX_CANVASES = 4;
		protected Dictionary<string, object> m_PlantBuilderData;

		#endregion

		#region Properties

		public PlantContext PlantContext
		{
			get { return m_PlantContext; }
		}

		public SeedData SeedData
		{
			get { return m_SeedData; }
			set { m_SeedData = value; }
		}

		public bool IsInHarvestState
		{
			get 
			{ 
				if(m_PlantContext.CurrentState != null)
				{
					// False whenever the context has no current state; IsTransitioning works the
					// same way.
					return (m_PlantContext.CurrentState.StateId == eEntityStateId.HARVEST_STATE);
				}

				return false;
			}
		}

		public bool IsTransitioning
		{
			get 
			{ 
				if(m_PlantContext.CurrentState != null)
				{
					return (m_PlantContext.CurrentState.StateId == eEntityStateId.TRANSITION_STATE);
				}

				return false;
			}
		}

        public Vector3 SpawnPosition
        {
            get
            {
                // Falls back to the plant's own position when no dirt pile sprite is assigned.
                if(null != m_SeedDirtPileSprite)
                {
                    return m_SeedDirtPileSprite.transform.position;
                }
                return transform.position;
            }
        }

		public Dictionary<string, object> PlantBuilderData { get{ return m_PlantBuilderData; } }

        public Transform HarvestZoomCenter { get { return m_HarvestZoomCenter; } }

        public Roots Roots { get { return m_Roots; } }

		#endregion

		#region Events

        public EntityCallback OnEntityDestroyed;

		#endregion

		#region Private methods

		protected override void Awake()
		{
			base.Awake();

			// Without a context, the plant gets no state change callbacks and so never saves on
			// leaving a transition.
			if(m_PlantContext != null)
			{
				m_PlantContext.Entity = this;
				m_PlantContext.OnStateChanged += OnPlantStateChanged;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

            if(m_PlantContext != null)
            {
                m_PlantContext.OnStateChanged -= OnPlantStateChanged;
            }
		}

        public override void Save()
        {
            PersistentData.DataManager.Instance.SaveEntity<PlantEntityData>(EntityID, this);
        }

        public override void Load()
        {
            LoadFromEntityData<PlantEntityData>(PersistentData.DataManager.Instance.GetPersistentData<PlantEntityData>(this));
        }

		public virtual void SetPlantBuilderData(Dictionary<string, object> plantBuilderData)
		{
			// The transition state receives the color ramps for the harvestable items and the
			// plant, and the harvest state receives the harvestable items. The small sprinkle
			// texture is rendered last, after the harvest state has its items.
			m_PlantBuilderData = plantBuilderData;
			(m_PlantContext.GetState(eEntityStateId.TRANSITION_STATE) as PlantTransitionState).SetColorRampHarvestableItems(plantBuilderData);
			(m_PlantContext.GetState(eEntityStateId.TRANSITION_STATE) as PlantTransitionState).SetColorRamps(plantBuilderData);
			(m_PlantContext.GetState(eEntityStateId.HARVEST_STATE) as HarvestState).SetHarvestableItems(m_PlantBuilderData);
			SetSprinkleSmallPlantRenderer();
		}

        public virtual void SetPlantCanvasGroup()
		{
		    (m_PlantContext.GetState(eEntityStateId.HARVEST_STATE) as HarvestState).SetGroupCanvases();
		}

		public virtual void SetSprinkleSmallPlantRenderer()
		{
            (m_PlantContext.GetState(eEntityStateId.HARVEST_STATE) as HarvestState).RenderSprinkleTexture();
		}

		public void ClearCanvasTextures()
		{
			// With no sprinkle image directory, nothing is deleted and the harvest state's small
			// texture is left as it is.
			if(!Directory.Exists(GameConstants.SPRINKLES_IMAGES_PATH))
				return;

			for(int i=0; i<MAX_CANVASES; i++)
			{
				// Files are named EntityID_0 to EntityID_3. File.Delete does nothing for a file
				// that does not exist, so fewer saved canvases are fine.
				string path = System.IO.Path.Combine(GameConstants.SPRINKLES_IMAGES_PATH, EntityID + "_" + i);
				File.Delete(path);
			}

			(m_PlantContext.GetState(eEntityStateId.HARVEST_STATE) as HarvestState).ClearSmallSprinkleTexture();
		}

		#endregion

		#region Protected methods

		public override void OnEntityTap()
		{
			base.OnEntityTap();

			if(m_PlantContext.CurrentState != null)
			{
                // Telemetry is sent only when there is a current state to forward the tap to.
                Telemetry.CandyTree_Tapped();
                (m_PlantContext.CurrentState as PlantState).OnEntityTouched();
			}
		}

		public override void ShowThoughtBubble(bool immediate)
		{
			// The state's own bubble is always shown non-immediately, whatever immediate says.
			base.ShowThoughtBubble(immediate);

			// Avoid showing when idle
			if(m_PlantContext.CurrentState != null)
			{
				(m_PlantContext.CurrentState as PlantState).ShowThoughtBubble(false);
			}
		}
		
		public override void HideThoughtBubble(Action callback = null)
		{
			// The base bubble is hidden at once without the callback, and the callback is passed
			// only to the current state, or called at once when there is none, so it fires once at
			// most.
			base.HideThoughtBubble(null);

			if(m_PlantContext.CurrentState != null)
			{
				(m_PlantContext.CurrentState as PlantState).HideThoughtBubble(callback);
			}
			else if(callback != null)
			{
				callback();
			}
		}

        public void TurnOffPlantForCustomizationScene()
        {
            // Only entries that are PlantStates are hidden; TurnOnPlantAfterCustomizationScene
            // shows the same set.
            foreach(var item in m_PlantContext.m_States)
            {
                if(item is PlantState)
                {
                    (item as PlantState).HidePlantState();
                }
            }
        }

        public void TurnOnPlantAfterCustomizationScene()
        {
            foreach(var item in m_PlantContext.m_States)
            {
                if(item is PlantState)
                {
                    (item as PlantState).ShowPlantState();
                }
            }
        }

		public void SetCanvasRenderer()
		{
			if(m_CanvasRenderer != null)
			{
                // Applies the m_Treat value of the current seed data, and does nothing without a
                // renderer.
                m_CanvasRenderer.ApplyTexture(m_SeedData.m_Treat);
			}
		}

        protected override void LoadFromEntityData<EntityData>(EntityData entityData)
        {
            base.LoadFromEntityData<EntityData>(entityData);
			
			PlantEntityData plantEntityData = entityData as PlantEntityData;
			if(plantEntityData != null)
			{
                // The seed data has to be set first, because the plant builder data below is built
                // from it.
                m_SeedData = plantEntityData.SeedData;

				(m_PlantContext.GetState(eEntityStateId.TRANSITION_STATE) as TransitionState).TurnOffAllAssets();

				// All transition assets are turned off before the builder data is applied and the
				// assets are updated for the saved state.
				SetPlantBuilderData(PlantBuilder.Instance.GetPlantBuilderData(m_SeedData));

                (m_PlantContext.GetState(eEntityStateId.TRANSITION_STATE) as TransitionState).UpdateAssets(plantEntityData.CurrentState);
				// The state was saved by name, with a transition stored as the state before it, so
				// this resumes a settled state.
				m_PlantContext.SetCurrentState(plantEntityData.CurrentState);

				State state = m_PlantContext.CurrentState;
				// The ratio is restored after SetCurrentState, so it goes to the state that has
				// just become current, and the timer UI is then refreshed to match.
				if(state is TimerState)
				{
					(state as TimerState).CurrentRatio = plantEntityData.TimerRatio; 
					(state as TimerState).UpdateTimerUI();
				}

                (m_PlantContext.GetState(eEntityStateId.HARVEST_STATE) as HarvestState).SprinkleThresholdReached = plantEntityData.SprinkleThresholdReached;
            }
        }

		protected virtual void OnPlantStateChanged(EntityState stateFrom, EntityState stateTo)
		{
			// A save happens each time the plant leaves the transition state, capturing the state
			// it has moved to.
			if(stateFrom != null && stateFrom.StateId == eEntityStateId.TRANSITION_STATE)
			{
				// Save me, something changed here
                Save();
			}
			if(stateFrom != null && stateFrom.StateId == eEntityStateId.NEED_WATER_2_DELAY_STATE)
			{
				// Plant is no longer dry so notify it has been watered twice.
                PlantContext.IsPlantWateredTwice = true;
			}
		}

		#endregion
	}
}
