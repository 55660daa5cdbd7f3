/*
 * Specializes the garden scroll controller for the treasure chest tray. Touches stop any running
 * hint, and the scroll data can be reset to its initial set or torn down. Draggable item
 * containers are built as decorative containers that take the controller's drag and touch
 * settings.
 */
using UnityEngine;
using System;

public class TreasureChestScrollItemController : CandyGardenScrollItemController
{
	[SerializeField]
	private GameObject m_DecorativeScrollDataItem;

	public override bool OnTouchStart(ScrollTouchController touchCtrl)
	{
	   // Stopping the hint before the base touch handling keeps it from staying visible while the
	   // tray is touched.
	   HintController.Instance.StopHint();

      return base.OnTouchStart(touchCtrl);
   }

   /// <summary>
   /// Clears and destroys the gameobjects in scroll data,
   /// and item container lists.
   /// </summary>
   public void ClearScrollData()
   {
      // Each item's game object is destroyed first and both lists are then emptied, so neither
      // list keeps destroyed objects.
      var componentsList = m_ScrollData.ComponentList;

      for (int i = 0; i < componentsList.Count; ++i)
      {
         Destroy(componentsList[i].gameObject);
      }

      for (int j = 0; j < m_ItemContainers.Count; ++j)
      {
         Destroy(m_ItemContainers[j].gameObject);
      }

      m_ItemContainers.Clear();
      componentsList.Clear();
   }
   
   /// <summary>
   /// Initializes the initial scroll data, by setting the scroll data
   /// and initial scroll data to on initial scroll data..
   /// </summary>
   public void InitializeScrollData()
   {
         // The chained assignment sets the field first, then gives the property the same initial
         // data.
         ScrollData = m_ScrollData = m_InitialScrollData;
   }

   protected override void CreateItemContainer(String itemContainerName )
   {
      if (!m_ItemContainerIsDraggable)
      {
         base.CreateItemContainer(itemContainerName);
      }
      else
      {
         GameObject itemContainer = new GameObject(itemContainerName);
         DecorativeItemContainer itemContainerComp = null;

         itemContainerComp = itemContainer.AddComponent<DecorativeItemContainer>();
         
         itemContainerComp.m_IsVertical = m_IsVertical;
         itemContainerComp.m_DragDeltaTolerance = m_ItemDragDeltaTolerance;
         itemContainerComp.ScrollController = this;
         itemContainerComp.ItemContainersManager = m_ItemContainersManager;
         itemContainerComp.TouchPriority = m_TouchPriority;
         itemContainerComp.m_AutoDestroy = m_AutoDestroyDraggableItemContainer;
         itemContainerComp.m_HandleTouchesOutOfBounds = m_HandleTouchesOutOfBounds;

         // Containers go under the containers manager when one is set, otherwise under this
         // controller, with zeroed local position and rotation and unit scale.
         GameObject parent = m_ItemContainersManager != null ? 
                             m_ItemContainersManager.gameObject :
                             gameObject;
         itemContainer.transform.parent = parent.transform;
         itemContainer.transform.localPosition = Vector3.zero;
         itemContainer.transform.localEulerAngles = Vector3.zero;
         itemContainer.transform.localScale = Vector3.one;
         itemContainer.AddComponent<BoxCollider>();

         // Tracking the container here lets ClearScrollData destroy it later.
         m_ItemContainers.Add(itemContainer);
      }
   }
}
