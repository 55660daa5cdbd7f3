/*
 * Runs a plant's harvest phase. Treats appear as draggable objects, and this state observes each
 * one, counting basket landings until all big items have landed, then firing
 * m_OnAllItemsHarvested. Items leave the pool of pickable items when they are dropped in the zone
 * or when the shake button flings a random one into the basket. Alongside this it averages
 * sprinkle canvas coverage against a threshold, shows a saved sprinkle texture on a small
 * renderer, and switches the thought bubble between a sprinkles visual and a wish basket visual.
 * SetHarvestableItems registers the state as observer of each big item, and OnDestroy unregisters
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

public class HarvestState : GaugeState
{
	#region Variables
	protected const float SHAKE_TIME = 0.3f;
	/// <summary>
	/// Horizontal amplitude passed to iTween.ShakePosition when the plant is shaken.
	/// </summary>
	protected const float SHAKE_DISTANCE = 30;
	protected const string NEXT_STATE_ON_PLANT_HARVESTED = "FRUIT_HARVESTED_STATE";
	protected const string NEXT_STATE_TIMER = "HARVEST_SAD_STATE";

	[SerializeField]protected GameObject m_DraggableHarvestObject;
	[SerializeField]protected SprinklesCanvas[] m_Canvases;
	[SerializeField]protected SprinkleCanvasGroup m_CanvasGroup;

	/// <summary>
	/// Average canvas completion must be strictly greater than this, so a mean of exactly 0.3 does
	/// not count.
	/// </summary>
	protected const float SPRINKLE_THRESHOLD = 0.3f;
	/// <summary>
	/// Set true once a saved zoom-in sprinkle texture has been applied;
	/// PlantContext.SetCurrentState reads it to take the plant off the thought bubble list.
	/// </summary>
	public bool m_HasSprinkles = false;
	/// <summary>
	/// Invoked when the basket landing count reaches the number of big items.
	/// </summary>
	public Action m_OnAllItemsHarvested;

	[SerializeField] protected List<HarvestableObject> m_DraggableHarvestObjectsBig;
	[SerializeField] protected UIButton m_ShakeHarvestButton;
	[SerializeField] protected Renderer m_SprinkleSmallRenderer;
	[SerializeField] protected GameObject m_SprinklesThoughtBubbleVisual;
	[SerializeField] protected GameObject m_BasketThoughtBubbleVisual;
	[SerializeField] protected AlriLix m_BowBasketSprite;
	/// <summary>
	/// Incremented for every ON_ITEM_LANDED_IN_BASKET event and compared with the big item count in
	/// OnNotify.
	/// </summary>
	protected int m_NumHarvested = 0;
	[SerializeField] protected Transform m_SprinkleRendererTransform;
	/// <summary>
	/// Items that can still be picked: refilled from the big item list in OnBegin, then reduced on
	/// a zone drop or a shake.
	/// </summary>
	protected List<HarvestableObject> m_CurrentlyHarvestingItems = new List<HarvestableObject>();
	protected bool m_SprinkleThresholdReached = false;
	
	#endregion
	//------------------------------------------------------------------------

	#region Properties
	public SprinklesCanvas[] Canvases
	{
		get{ return m_Canvases; }
	}
	public SprinkleCanvasGroup CanvasGroup
	{
		get { return m_CanvasGroup; }
	}
	public bool SprinkleThresholdReached
	{
		get { return m_SprinkleThresholdReached; }
		set { m_SprinkleThresholdReached = value; }
	}
	#endregion
	//------------------------------------------------------------------------

	#region MonoBehavior Functions
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_DraggableHarvestObjectsBig.ForEach( x => x.UnregisterObserver( this ));}
	//------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
		// The shake button is optional; without it, items are harvested only by tapping or
		// dragging.
		if ( null != m_ShakeHarvestButton )
			m_ShakeHarvestButton.ButtonFiredResponse += ShakeToHarvest;
	}
	#endregion
	//------------------------------------------------------------------------

	#region Harvest State Functions
	public void GenerateCanvasCheckpoints()
	{
		foreach( var canvas in m_Canvases )
			canvas.GenerateEvaluationCheckpoints();
	}
	//------------------------------------------------------------------------
	public bool UpdateCanvasThreshold()
	{
		// Averages completion over all canvases. For example, 0.2 and 0.5 give 0.35, which passes.
		// With no canvases the sum stays 0 and the division is skipped, so the result is false.
		float percentComplete = 0;
		foreach( var canvas in m_Canvases )
			percentComplete += canvas.PercentComplete;

		if ( m_Canvases.Length > 0 )
			percentComplete /= m_Canvases.Length;

		m_SprinkleThresholdReached = percentComplete > SPRINKLE_THRESHOLD;
		
		return m_SprinkleThresholdReached;
	}
	//------------------------------------------------------------------------
	public void SetGroupCanvases()
	{
		if ( m_CanvasGroup != null )
			m_CanvasGroup.RegisterCanvases( m_Canvases );
	}
	//------------------------------------------------------------------------
	public virtual void ShowHarvestableItems(bool show = true)
	{
		// A single draggable object, when assigned, takes the place of the list of big items.
		if (null != m_DraggableHarvestObject)
		{
			m_DraggableHarvestObject.SetActive(show);
		}
		else
		{
			m_DraggableHarvestObjectsBig.ForEach(x => x.gameObject.SetActive(show));
		}
	}
	public void RenderSprinkleTexture()
	{
		if(m_SprinkleSmallRenderer != null)
		{
			// The texture file is named from the entity ID plus "_ZoomIn";
			// ClearSmallSprinkleTexture builds the same name to delete it.
			string fileName = (m_CurrentContext as PlantContext).PlantEntity.EntityID + "_ZoomIn";
			Texture2D tex = ImageManager.LoadTextureFromDisk(GameConstants.SPRINKLES_IMAGES_PATH, fileName);
			if(tex != null)
			{
				float currentOrthographicSize = GenericFunctions.GetZoomOutOrthographicSize((m_CurrentContext as PlantContext).PlantEntity);
				// Scale is taken relative to an orthographic size of 384. For example, a zoom-out
				// size of 768 gives a ratio of 2, so the quad becomes 1800 by 1800.
				float scaleRatio = currentOrthographicSize / 384;

				m_HasSprinkles = true;
				m_SprinkleSmallRenderer.material.SetTexture("_MainTex", tex);
				Vector3 pos = (m_CurrentContext as PlantContext).PlantEntity.HarvestZoomCenter.position;
				// Takes x and y from the plant's harvest zoom centre but keeps the depth of
				// m_SprinkleRendererTransform.
				pos.z = m_SprinkleRendererTransform.position.z;
				m_SprinkleSmallRenderer.transform.position = pos;
				m_SprinkleSmallRenderer.transform.localScale = new Vector3(900 * scaleRatio, 900 * scaleRatio, 0 );
			}
		}
	}
	public void ClearSmallSprinkleTexture()
	{
		string path = Path.Combine( GameConstants.SPRINKLES_IMAGES_PATH, (m_CurrentContext as PlantContext).PlantEntity.EntityID + "_ZoomIn" );
		// File.Delete does not throw when the file is absent. Setting the scale to zero hides the
		// small quad without deactivating it.
		File.Delete(path);
		if ( null != m_SprinkleSmallRenderer )
			m_SprinkleSmallRenderer.transform.localScale = Vector3.zero;
	}
	//------------------------------------------------------------------------
	public virtual void SetHarvestableItems( Dictionary<string, object> plantBuilderInfo ) 
	{
		m_DraggableHarvestObjectsBig.ForEach(x => x.RegisterObserver(this));
	}
	//------------------------------------------------------------------------
	#endregion
	//------------------------------------------------------------------------

	#region State Functions
	//------------------------------------------------------------------------
	public override void OnBegin()
	{
		base.OnBegin();
		// Planting-complete telemetry and the plant-created timer stop are sent each time this
		// state begins.
		TelemetryPlantingEventEnded();
		ShowHarvestableItems();
		m_CurrentlyHarvestingItems.Clear();
		// Every big item becomes pickable again at the start of the state.
		m_CurrentlyHarvestingItems.AddRange( m_DraggableHarvestObjectsBig );
		PlantContext pc =  m_CurrentContext as PlantContext;
		bool isOnWishList = AchievementManager.Instance.IsOnWishList( pc.PlantEntity.SeedData );
		
		// A plant watered twice has its flag cleared here. It triggers popups only when it is not
		// on the wish list; wish-list plants get the wish-fulfilled voice-over instead.
		if (pc.IsPlantWateredTwice)
		{
			pc.IsPlantWateredTwice = false;
			if( !isOnWishList )
				GenericFunctions.TriggerPopups();
		}

		if( isOnWishList )
		{
			SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_WISH_FULFILL_ALL);
		}
	}
	//------------------------------------------------------------------------

	public void HideHarvestObject()
	{
		SprinkleThresholdReached = false;
		if( null != m_DraggableHarvestObject )
			m_DraggableHarvestObject.SetActive( false );
		else
		{
			foreach( var harvestObject in m_DraggableHarvestObjectsBig )
			{
				harvestObject.ResetPosition();
				harvestObject.gameObject.SetActive( false );
			}
		}
	}

	public bool CheckWishState(Wish wish)
	{
		SeedData sd = (m_CurrentContext as PlantContext).PlantEntity.SeedData;
		// True only for a non-null, incomplete wish whose seed data equals this plant's.
		return wish != null && wish.m_SeedData.Equals(sd) && !wish.m_IsComplete ? true : false;
	}
	#endregion
	//------------------------------------------------------------------------
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		// Only HarvestableObject subjects sending their own event enum are handled here; any other
		// notification reaches only the base.
		if( subject is HarvestableObject && args is HarvestableObject.eHarvestableObjectEvent )
		{
			var evt = (HarvestableObject.eHarvestableObjectEvent)args;
			switch ( evt )
			{
			case  HarvestableObject.eHarvestableObjectEvent.ON_ITEM_DROPPED_IN_ZONE :
				// A dropped item is already flying to the basket. Removing it from the pool keeps
				// a later shake from launching it again.
				m_CurrentlyHarvestingItems.Remove( subject as HarvestableObject );
				break;

			case HarvestableObject.eHarvestableObjectEvent.ON_ITEM_LANDED_IN_BASKET:
				m_NumHarvested++;
				// For example, with three big items, the first two landings play praise and the
				// third plays congratulations.
				if ( m_NumHarvested == m_DraggableHarvestObjectsBig.Count )
				{
					SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.WISH_HARVEST_CONGRATS_01);
					// m_IsDone is set only when a callback is attached; with none, the state is
					// not marked done even after every item lands.
					if( m_OnAllItemsHarvested != null )
					{
						m_OnAllItemsHarvested();
						m_IsDone = true;
					}
				}
				else
				{
					SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.WISH_HARVEST_PRAISE_ALL);
				}
				break;
			}
		}
	}

	public void SetHarvestable(bool enable)
	{
		// Enables or disables touch on every big item and on the shake button together.
		m_DraggableHarvestObjectsBig.ForEach(x => x.TouchCollider.IsActive = enable);
		if (null != m_ShakeHarvestButton)
		{
			m_ShakeHarvestButton.SetEnabled(enable);
		}
	}
	//------------------------------------------------------------------------
	public void SetHarvestBasket(HarvestBasket basket)
	{
		m_DraggableHarvestObjectsBig.ForEach(x => x.InitBasket(basket));
	}

	//------------------------------------------------------------------------
	#region Virtual Functions
	public override void ShowThoughtBubble( bool immediate )
	{
		// The visual is chosen before the base shows the bubble, so the bubble opens with the
		// right content.
		SetThoughtBubbleVisual();
		base.ShowThoughtBubble( immediate );
	}
	
	// customization state
	public override void OnEntityTouched()
	{
		// Tap telemetry depends on whether the seed is on the wish list. Either way the plant then
		// goes to customization.
		if( AchievementManager.Instance.IsOnWishList( (m_CurrentContext as PlantContext).PlantEntity.SeedData ) )
		{
			Telemetry.CandyTree_Judge_Wish_Tapped( (m_CurrentContext as PlantContext).PlantEntity.SeedData.ToString() );
		}
		else
		{
			Telemetry.CandyTree_Tree_Sprinkle_Tapped();
		}
		
		(m_CurrentContext as PlantContext).PlantEntity.GoToCustomization();
	}
	//------------------------------------------------------------------------
	public override void HidePlantState()
	{
		base.HidePlantState();
		// Needs m_SprinkleSmallRenderer to be assigned, since it is used here without a check.
		m_SprinkleSmallRenderer.gameObject.SetActive(false);
	}
	//------------------------------------------------------------------------
	public override void ShowPlantState()
	{
		base.ShowPlantState();
		m_SprinkleSmallRenderer.gameObject.SetActive(true);
	}
	//------------------------------------------------------------------------
	protected override void OnThoughtBubbleTapped()
	{
		base.OnThoughtBubbleTapped();
		// Tapping the thought bubble then acts like tapping the plant itself.
		OnEntityTouched();
	}
	#endregion
	//------------------------------------------------------------------------

	#region Minigame Callback Functions

	protected void ShakeToHarvest()
	{
		// Once every item has been dropped or shaken out, the button does nothing, not even the
		// shake.
		if ( m_CurrentlyHarvestingItems.Count == 0 )
			return;

		iTween.ShakePosition(
			(m_CurrentContext as PlantContext).PlantEntity.gameObject, 
			new Vector3(SHAKE_DISTANCE,0,0), 
			SHAKE_TIME);
		// Integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
		// chosen. Removing the item means each shake launches a different one.
		HarvestableObject item = m_CurrentlyHarvestingItems[UnityEngine.Random.Range(0,m_CurrentlyHarvestingItems.Count)];
		item.FlyIntoBasket();
		m_CurrentlyHarvestingItems.Remove(item);
	}

	#endregion
	//------------------------------------------------------------------------

	#region Helper Functions	
	//------------------------------------------------------------------------
	private void SetThoughtBubbleVisual()
	{
		if(AchievementManager.Instance.IsOnWishList( (m_CurrentContext as PlantContext).PlantEntity.SeedData))
		{
			m_SprinklesThoughtBubbleVisual.SetActive( false );
			// The bow icon comes from the character of the first wish that contains this seed.
			GameEnums.eCharacter characterType =  AchievementManager.Instance.GetFirstWishContainingSeed(
				(m_CurrentContext as PlantContext ).PlantEntity.SeedData).m_Character;
			m_BowBasketSprite.gameObject.SetActive( true );
			m_BowBasketSprite.SwitchSprite( GameConstants.BOW_CHARACTER_ICONS[characterType] );
			m_BasketThoughtBubbleVisual.SetActive( true );
		}
		else
		{
			m_SprinklesThoughtBubbleVisual.SetActive( true );
			m_BasketThoughtBubbleVisual.SetActive( false );
			m_BowBasketSprite.gameObject.SetActive( false );
		}
	}
	//------------------------------------------------------------------------
	private void TelemetryPlantingEventEnded()
	{
		Telemetry.CandyTree_Phase2_Complete();
		GenericFunctions.StopPlantCreatedTimer( (m_CurrentContext as PlantContext).PlantEntity.EntityID );
				
		Telemetry.CandyTree_Completed( (m_CurrentContext as PlantContext).PlantEntity.SeedData.ToString() );
				
		// Completion telemetry is split into paid or trial depending on whether the "UnlockAll"
		// product is unlocked.
		if( InAppStore.Instance.IsProductUnlocked( "UnlockAll" ) )
		{
			Telemetry.CandyTree_Completed_Paid( (m_CurrentContext as PlantContext).PlantEntity.SeedData.ToString() );
		}
		else
		{
			Telemetry.CandyTree_Completed_Trial( (m_CurrentContext as PlantContext).PlantEntity.SeedData.ToString() );
		}
	}
	#endregion
	//------------------------------------------------------------------------
}
