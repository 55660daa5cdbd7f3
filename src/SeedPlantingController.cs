/*
 * Coordinates planting seeds from a tray into dirt holes. Each new hole is recorded and opens the
 * tray. A close timer restarts on open and on every drag move, and when it runs out it destroys
 * all holes and closes the tray. While a seed bag is dragged, the hole under it becomes the
 * selection. Dropping over a hole closes the tray and destroys the bag; dropping elsewhere hands
 * the bag to the garden manager for removal. Store purchases rebuild the tray's list.
 */
using UnityEngine;
using System.Collections.Generic;
using WorldMap.Grid;
using WorldMap.Entities;
using WorldMap.Entities.Components;

public class SeedPlantingController : Subject
{
	protected const float DEFAULT_SEED_TRAY_HIDE_TIME = 10.0f;
	protected const string KEY_SEED_TRAY_HIDE_TIME = "SeedTrayHideTime";

	[SerializeField]
	protected SeedTrayController m_SeedTray = null;

	public SeedTrayController SeedTray
	{
		get	{ return m_SeedTray; }
		set
		{
			m_SeedTray = value;
			// The back link is set on the assigned tray, so the value must not be null.
			m_SeedTray.SeedPlantingController = this;
		}
	}
	protected Timer m_SeedTrayTimer;
	protected PlantableLocationEntity m_SelectedPlantableLocation;
	protected SeedDraggableEntity m_CurrentDragEntity;
	/// <summary>
	/// Filled by OnSeedHoleAdded and emptied by RemoveAllPlantableLocation. An empty list makes
	/// OpenSeedTrayAttempt do nothing.
	/// </summary>
	protected List<PlantableLocationEntity> m_AvailablePlantableLocations = new List<PlantableLocationEntity>();
	public List<PlantableLocationEntity> DirtLocations
	{
		get
		{
			return m_AvailablePlantableLocations;
		}
	}

	void Awake()
	{
		// The hide delay comes from configuration, defaulting to 10 seconds, so
		// ConfigurationManager must exist before this Awake.
		m_SeedTrayTimer = new Timer(ConfigurationManager.Instance.GetFloatValue(KEY_SEED_TRAY_HIDE_TIME, DEFAULT_SEED_TRAY_HIDE_TIME));
		m_SeedTrayTimer.m_OnDone = OnSeedTrayTimerDone;
		// Unsubscribed in OnDestroy only if the store still exists at that point.
		InAppStore.Instance.m_PurchaseSucceeded += OnPurchaseSuccess;
	}

	protected virtual void Update()
	{
		m_SeedTrayTimer.Update();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (!InAppStore.IsInstanceNull)
		{
			InAppStore.Instance.m_PurchaseSucceeded -= OnPurchaseSuccess;
		}
	}

	public void OpenSeedTrayAttempt()
	{
		if (m_AvailablePlantableLocations.Count > 0)
		{
			m_SeedTray.OpenTray();
			m_SeedTrayTimer.Start();
		}
	}

	public void ResetTrayCloseTimer()
	{
		m_SeedTrayTimer.Start();
	}

	public virtual void OnSeedBagTouchMove(SeedDraggableEntity draggableEntity)
	{
		ResetTrayCloseTimer();
		if (draggableEntity != null)
		{
			// The bag is reparented under this controller and remembered, because the drop
			// handlers act on m_CurrentDragEntity.
			draggableEntity.transform.parent = transform;
			m_CurrentDragEntity = draggableEntity;
			// The selection is recomputed on every move, so dragging off a hole clears it before
			// the drop.
			PlantableLocationEntity plantableLocationEntity = TouchedPlantableLocationEntity(m_CurrentDragEntity.transform.position);

			if (plantableLocationEntity != null)
			{
				m_SelectedPlantableLocation = plantableLocationEntity;
			}
			else
			{
				m_SelectedPlantableLocation = null;
			}
		}
	}

	public virtual void OnSeedBagTouchDrop(DraggableEntity draggableEntity)
	{
		// The outcome rests on the selection from the last move event, not on the drop position.
		if (m_SelectedPlantableLocation != null)
		{
			m_SeedTray.CloseTray();
			OnSeedReleaseOverPlantableLocation();
		}
		else
		{
			OnSeedReleaseNotOverPlantableLocation();
		}
	}

	public void OnSeedHoleAdded(PlantableLocationEntity plantableLocationEntity)
	{
		m_AvailablePlantableLocations.Add(plantableLocationEntity);
		m_SeedTray.OpenTray();
		// Each new hole reopens the tray and restarts the countdown.
		m_SeedTrayTimer.Start();
	}

	public void RemoveAllPlantableLocation()
	{
		foreach(PlantableLocationEntity plantableLocation in m_AvailablePlantableLocations)
		{
			Destroy(plantableLocation.gameObject);
		}
		// Entries are destroyed before the list is cleared, so no references to destroyed holes
		// remain.
		m_AvailablePlantableLocations.Clear();
	}

	protected virtual void OnSeedReleaseOverPlantableLocation()
	{
		// Stopping the timer keeps OnSeedTrayTimerDone from later wiping the holes after a
		// successful drop.
		m_SeedTrayTimer.Stop();
		if (m_CurrentDragEntity != null)
		{
			Destroy(m_CurrentDragEntity.gameObject);
		}
	}

	protected virtual void OnSeedReleaseNotOverPlantableLocation()
	{
		// Removes the bag remembered from the last move, not the argument passed to the drop.
		GardenManager.Instance.RemoveGardenItem(m_CurrentDragEntity);
	}
	
	protected virtual PlantableLocationEntity ClosestPlantableLocationEntity(Vector3 position)
	{
		if (m_AvailablePlantableLocations.Count == 0)
		{
			return null;
		}

		float closest = float.MaxValue;
		PlantableLocationEntity result = null;
		foreach (PlantableLocationEntity plantableLocation in m_AvailablePlantableLocations)
		{
			position.z = plantableLocation.Center.z;
			// Vector2.Distance ignores z. For example, from (10, 0) a hole at (0, 0) is 10 away
			// and one at (30, 40) about 44.7, so the first wins. Ties keep the earlier hole
			// because the test is strict.
			float dist = Vector2.Distance(plantableLocation.Center, position);
			if (dist < closest)
			{
				closest = dist;
				result = plantableLocation;
			}
		}

		return result;
	}

	protected virtual PlantableLocationEntity TouchedPlantableLocationEntity(Vector3 touchPosition)
	{
		foreach (PlantableLocationEntity plantableLocation in m_AvailablePlantableLocations)
		{
			// Holes are tested in list order, so the first overlapping one wins.
			if (plantableLocation.Collider.OverlapPoint(touchPosition))
			{
				return plantableLocation;
			}
		}
		return null;
	}
	
	protected void OnSeedTrayTimerDone()
	{
		RemoveAllPlantableLocation();
		m_SeedTray.CloseTray();
	}
	
	/// <summary>
	/// Same branching as a drop, but without closing the tray first.
	/// </summary>
	protected void OnSelectHoleTimerDone()
	{
		if (m_SelectedPlantableLocation != null)
		{
			OnSeedReleaseOverPlantableLocation();
		}
		else
		{
			OnSeedReleaseNotOverPlantableLocation();
		}
	}

	protected void OnPurchaseSuccess(string productName)
	{
		if (m_SeedTray != null)
		{
			// The component list is refreshed before the scroll controller is reset, so the reset
			// works on the new items.
			m_SeedTray.m_ScrollData.RefreshComponentList();
			m_SeedTray.ScrollItemController.ResetScrollController();
		}
	}
}
