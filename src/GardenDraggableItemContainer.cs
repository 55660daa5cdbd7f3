using WorldMap.Entities;
using UnityEngine;
using System;

/// <summary>
/// Base version of the DraggableItemContainer for the garden. Rather than make specific instances of a drag and drop container for every entity type we want to drag and drop, 
/// they all inherit from this. 
/// 
/// Subclasses provide the DraggableEntity instance that is dragged around.
/// </summary>
public abstract class GardenDraggableItemContainer : DraggableItemContainer
{
    #region Public Properties

    public DraggableEntity CurrentDraggableEntity
    {
        get { return m_CurrentDraggableEntity; }
    }

    public Action m_OnDragEnded;

    #endregion

    #region Protected Members

    //keep track of when this draggableItemContainer has been initialized. 
    //When you first start dragging one of these containers, an actual drag and drop item (seed) 
    //will instantiate and this will be set to true.
    protected bool m_HasBeenInitialized = false;

    protected DraggableEntity m_CurrentDraggableEntity;

    #endregion

    #region DraggableItemContainer Implementations

    public override void OnTouchMoved(TouchEvent evt)
    {
        base.OnTouchMoved(evt);

        // The dragged entity exists only once the touch has moved far enough for the base class to
        // clone the container; until then no entity follows the finger.
        if(HasBeenCloned)
        {
            // The entity is created on the first move rather than on touch start, so a tap without
            // dragging never spawns one.
            if (!m_HasBeenInitialized)
            {
                Initialize();
            }

            Vector3 worldPosition = WorldMap.Camera.CameraManager.Instance.Camera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y));
            // The depth is forced to a fixed value so the dragged entity draws in front of the
            // garden wherever the camera sits.
            worldPosition.z = -980.0f;
            if (m_CurrentDraggableEntity != null)
            {
                m_CurrentDraggableEntity.OnTouchMove(worldPosition);
            }
        }
    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        //send it to the current draggable entity before it's no longer relevant due to react base.
        if (m_CurrentDraggableEntity != null)
        {
            Vector3 newPos = WorldMap.Camera.CameraManager.Instance.Camera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y));
            newPos.z = m_CurrentDraggableEntity.transform.position.z;
            // The return position is refreshed on every drop so the entity always goes back to
            // where the container is now.
            m_CurrentDraggableEntity.InitialPosition = GetInitialPosition();
            m_CurrentDraggableEntity.OnTouchEnd(newPos);

            if (m_OnDragEnded != null)
            {
                m_OnDragEnded.Invoke();
                // The drag-ended callback runs once and is then cleared, so a listener must
                // register again for each drag.
                m_OnDragEnded = null;                
            }
        }

        base.OnTouchEnded(evt);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Called when an item is placed in the world on a site.
    /// </summary>
    public virtual void OnItemPlace()
    {
        // The callbacks are detached first so that tearing down the container cannot call back
        // into this method.
        UnRegisterDelegates();

        m_HasBeenInitialized = false;

        //clear out the drag and drop item.
        DestroyDraggableContainer();
    }

    /// <summary>
    /// Called when a drag and drop item is dragged off of a site.
    /// </summary>
    public void OnItemDraggedBackToTray()
    {
        UnRegisterDelegates();

        m_HasBeenInitialized = false;

        //clear out the drag and drop item.
        DestroyDraggableContainer();
    }

    /// <summary>
    /// Override. Return the position the draggable should return to when dropped or moved by an external system.
    /// </summary>
    /// <returns>The initial position of the draggable in world space coordinates.</returns>
    protected abstract Vector3 GetInitialPosition();

    #endregion

    #region Protected Methods

    /// <summary>
    /// Called when clicked on to initialize an instance of the draggable item if it hasn't already been.
    /// </summary>
    protected virtual void Initialize()
    {
        Entity entity = this.InstantiateNewItem();

        // When InstantiateNewItem returns null, the flag stays false and the next move tries
        // again, but the tray item is still hidden.
        if (entity != null)
        {
            m_HasBeenInitialized = true;

            // Subclasses must return a DraggableEntity; any other Entity makes this cast null and
            // the next line throws.
            m_CurrentDraggableEntity = entity as DraggableEntity;
            m_CurrentDraggableEntity.m_OnDragBackComplete = OnItemDraggedBackToTray;
            m_CurrentDraggableEntity.m_OnItemPlaced = OnItemPlace;

            AudioManager.Instance.PlaySFX("SSCCG_PO_TreasureItemSnap");
        }

        Item.SetActive(false);
    }

    /// <summary>
    /// Override. Return a fully instantiated instance of the item we're going to drag.
    /// </summary>
    /// <returns>A new instance of the instantiated item.</returns>
    protected abstract Entity InstantiateNewItem();

    /// <summary>
    /// Unregister delegates that are called when the item is dragged back or dropped to avoid
    /// a weird callback loop.
    /// </summary>
    protected void UnRegisterDelegates()
    {
        // This throws if no entity was ever created, so it should only be called after Initialize
        // has succeeded.
        m_CurrentDraggableEntity.m_OnDragBackComplete = null;
        m_CurrentDraggableEntity.m_OnItemPlaced = null;
    }

    protected abstract Transform GetParent();

    #endregion
}
