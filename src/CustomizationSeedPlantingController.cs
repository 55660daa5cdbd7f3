/*
 * Seed planting variant whose per-frame update does nothing. A release over a plantable spot hides
 * the dragged seed and notifies observers. A drop is forwarded to the base at most once per drag,
 * and each move re-arms it.
 */
using UnityEngine;
using WorldMap.Grid;
using WorldMap.Entities;

public class CustomizationSeedPlantingController : SeedPlantingController
{
    protected bool m_ItemDropped;
    
    protected override void Update()
    {
    }
    
    protected override void OnSeedReleaseOverPlantableLocation()
    {
        // The seed can no longer go back to the tray, and pending touches are cancelled before it
        // is hidden.
        m_CurrentDragEntity.CanReturnToTray = false;
        TouchManager.Instance.CancelAllTouches();
        m_CurrentDragEntity.gameObject.SetActive(false);
        
        NotifyObservers(m_CurrentDragEntity);
    }
    
    public override void OnSeedBagTouchMove(SeedDraggableEntity draggableEntity)
    {
        m_ItemDropped = false;
        base.OnSeedBagTouchMove(draggableEntity);
    }
    
    public override void OnSeedBagTouchDrop(DraggableEntity draggableEntity)
    {
        if (!m_ItemDropped)
        {
            // Repeated drop calls without a move in between are ignored.
            m_ItemDropped = true;
            base.OnSeedBagTouchDrop(draggableEntity);
        }
    }
}
