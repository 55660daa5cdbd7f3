using DataDefinitions;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the list of earned decorative items, saves it through SaveManager and drives the tray's
/// open and close animation and its hit tests.
/// </summary>
public class TreasureChestManager : SingletonComponent<TreasureChestManager>
{
   /// <summary>
   /// Static so the static save and reset methods can reach it; it is shared by every instance and
   /// outlives scene reloads.
   /// </summary>
   static List<DecorativeItemData> m_TreasureData = new List<DecorativeItemData>();

   const String TREASURE_CHEST_KEY = "TreasureChestData";
   const string OPEN_BUTTON_PUSHED_SPRITE_NAME = "TreasurePushed";
   const string OPEN_BUTTON_RELEASED_SPRITE_NAME = "Treasure";

   [SerializeField]
   protected UIPanel 						     m_TreasureChestAllComponentsPanel;
   [SerializeField]
   protected UIPanel 						     m_TreasureChestUIPanel;
   [SerializeField]
   protected UIPanel 						     m_TreasureChestSubUIPanel;
   [SerializeField]
	protected TreasureChestScrollItemController   m_TreasureChestScrollitemController;
   [SerializeField]
   protected GameObject                          m_OpenTreasureChestButton;
   [SerializeField]
   protected PulseHint                           m_NewItemPulseHint;
   [SerializeField]
   protected AudioClip                           m_OpenTraySFX;
   [SerializeField]
   protected AudioClip                           m_CloseTraySFX;
   [SerializeField]
   protected Transform                           m_DragHintTarget;

   public List<DecorativeItemData> TreasureData { get { return m_TreasureData; } }

   public Vector3 OpenButtonPosition { get { return m_OpenTreasureChestButton.transform.position; } }
   
   public Transform OpenButtonTransform { get { return m_OpenTreasureChestButton.transform; } }

   public float OpenButtonOffset { get { return m_OpenButtonOffset; } }
    
   public Animation PuffAnimation { get { return m_PuffAnimation; } set { m_PuffAnimation = value; } }

   public TreasureChestScrollItemController ScrollItemController { get { return m_TreasureChestScrollitemController; } }

   /// <summary>
   /// Gets the tray, this does not get all the compintents of the tray
   /// </summary>
   public UIPanel TreasureChestTrayPanel { get { return m_TreasureChestUIPanel; } }

   /// <summary>
   /// Gets all the components of the tray includes the black background the
   /// tray and the open button.
   /// </summary>
   public UIPanel TreasureChestButtonPanel { get { return m_TreasureChestAllComponentsPanel; } }

   public Transform DragHintTarget 
   {
      get
      {
         if(m_DragHintTarget == null)
         {
            m_DragHintTarget = new GameObject().transform;
            // Parented to the manager at its origin so the fallback target follows the manager's
            // position.
            m_DragHintTarget.transform.parent = transform;
            m_DragHintTarget.transform.localPosition = Vector3.zero;
         }

         return m_DragHintTarget;
      }
   }

   #region OpenButton
   [SerializeField]
   private float     m_OpenButtonOffset;
   [SerializeField]
   private Animation m_PuffAnimation;

   private bool      m_IsTrayOpen;

   #region thresholds
   [SerializeField]
   private Transform  m_TrayShowThreshold;

   [SerializeField]
   private Transform  m_TrayDeletionThreshold;

   private float      m_ShowHeight;

   /// <summary>
   /// The min height to fire the deletion of the tray, if return is below
   /// this current height.
   /// </summary>
   private float      m_DeletionHeight;

   /// <summary>
   /// Animating 
   /// </summary>
   private bool       m_IsMoving;

   public bool IsMoving { get { return m_IsMoving; } }
   #endregion


   #endregion

   protected override void Awake()
   {
      // Loads before base.Awake so the list is filled as soon as this instance is set up.
      LoadTreasureChestData();
      if (InAppStore.Instance != null)
      {
         // Removed again in OnDestroy, so the store keeps no reference to a destroyed instance.
         InAppStore.Instance.m_PurchaseSucceeded += OnPurchaseSuccess;
      }
      // Only the sub panel's completion clears m_IsMoving, so its animation decides when the tray
      // counts as still.
      m_TreasureChestSubUIPanel.PanelAnimationComplete += OnPanelAnimationCompleted;
      base.Awake();
   }

   protected override void OnDestroy()
   {
      // Assigning null drops every listener on these panels, including any added by other classes.
      m_TreasureChestUIPanel.PanelAnimationComplete = null;
      m_TreasureChestSubUIPanel.PanelAnimationComplete = null;
      // The store can be destroyed first during teardown, so it is checked before unsubscribing.
      if (!InAppStore.IsInstanceNull)
      {
         InAppStore.Instance.m_PurchaseSucceeded -= OnPurchaseSuccess;
      }
      base.OnDestroy();
   }

   /// <summary>
   /// Tells if the user has found all of the treaure
   /// </summary>
   /// <returns></returns>
   public bool HasEarnedAllItems()
   {
      // Every value of the enum must be present; a value added to the enum counts as unearned
      // until it is added to the list.
      foreach(GameEnums.DecorativeItemType decorativeData in Enum.GetValues(typeof(GameEnums.DecorativeItemType)))
      {
         if (!ContainsDecorativeItem(decorativeData))
         {
            return false;
         }
      }

      return true;
   }
   /// <summary>
   /// Will me add or remove all of the item to the treaure chest.
   /// </summary>
   /// <param name="earned"></param>
   public void EarnedAllItems(bool earned)
   {
      // Each add or remove saves on its own, so this writes the save once for every enum value.
      foreach(GameEnums.DecorativeItemType decorativeData in Enum.GetValues(typeof(GameEnums.DecorativeItemType)))
      {
         if (earned)
         {
            AddDecorativeItemData(decorativeData);
         }
         else
         {
            RemoveItemInTreasureChest(decorativeData);
         }
      }
   }

   /// <summary>
   /// Calls the RefreshComponentList and ResetScrollController from the
   /// tray Containers.
   /// </summary>
   public void RefreshTray()
   {
      m_TreasureChestScrollitemController.ScrollData.RefreshComponentList();
      m_TreasureChestScrollitemController.ResetScrollController();
   }

   /// <summary>
   /// Checks the treasure data to see if it contains that particular
   /// decorative item.
   /// </summary>
   public bool ContainsDecorativeItem(GameEnums.DecorativeItemType decorativeType)
   {
      // A fresh item with only its type set is used as a probe, so Contains finds a match only if
      // DecorativeItemData equality compares the type.
      DecorativeItemData decorative = new DecorativeItemData();
      decorative.m_DecorativeType = decorativeType;

      return m_TreasureData.Contains(decorative);
   }

   /// <summary>
   /// Serializes and saves the file.
   /// </summary>
   public static void SaveTreasureChestData()
   {
      Hashtable jsonTable = new Hashtable();
      // The list is stored as one serialized string under the key inside a JSON table, and that
      // JSON is saved again under the same key.
      jsonTable.Add(TREASURE_CHEST_KEY, TreasureChestData.Serialize(m_TreasureData));
      string json = MiniJSON.jsonEncode(jsonTable);
      SaveManager.Instance.Save(TREASURE_CHEST_KEY, json);
      // The second Save call with no arguments writes the stored values out.
      SaveManager.Instance.Save();
   }

   /// <summary>
   /// Deserialize and loads the previous save file.
   /// </summary>
   public void LoadTreasureChestData()
   {
      // Cleared first so an empty or missing save leaves the list empty.
      m_TreasureData.Clear();

      String json = SaveManager.Instance.Load(TREASURE_CHEST_KEY, String.Empty);

      if (!String.IsNullOrEmpty(json))
      {
         Hashtable treasure = MiniJsonExtensions.hashtableFromJson(json);

         // Each value replaces the list, so if the table holds several entries only the last one
         // is kept.
         foreach(string jsonStrings in treasure.Values)
         {
            // Assignment replaces the static list, so anything holding the old list from
            // TreasureData keeps a stale copy.
            m_TreasureData = TreasureChestData.Deserialize(jsonStrings);
         }
      }
   }

   /// <summary>
   /// Clears the treasure container and resaves the file.
   /// </summary>
   public static void ResetTreasureChestData()
   {
      m_TreasureData.Clear();
      SaveTreasureChestData();
   }

   /// <summary>
   /// Adds a particular decorative item to the list of treasure data,
   /// only if the it does not have that item.
   /// </summary>
   /// <param name="type"></param>
   public void AddDecorativeItemData(GameEnums.DecorativeItemType type)
   {
      DecorativeItemData decorativeItemData = new DecorativeItemData();
      decorativeItemData.m_DecorativeType = type;

      // Duplicates are skipped, but the save still runs every time.
      if (!m_TreasureData.Contains(decorativeItemData))
      {
         m_TreasureData.Add(decorativeItemData);
      }

      SaveTreasureChestData();
   }
   /// <summary>
   /// Removes an item in the treasure chest and resaves the file.
   /// </summary>
   /// <param name="type"></param>
   public void RemoveItemInTreasureChest(GameEnums.DecorativeItemType type)
   {
      RemoveItemOfType(type);
      SaveTreasureChestData();
      // Removing an item always shows the button panel again.
      ShowTreasureChestButton();
   }

   /// <summary>
   /// Shows the tray, initializes the scroll data and plays the
   /// opening sound and voice over.
   /// </summary>
   public void ShowTray(bool playVOs = true)
   {
      m_IsTrayOpen = true;
      TreasureChestTrayPanel.gameObject.SetActive(true);
      // The scroll data goes back to its initial set before the panels animate in.
      m_TreasureChestScrollitemController.InitializeScrollData();

      m_TreasureChestUIPanel.Show(true);
      m_TreasureChestSubUIPanel.Show(true);

      // Stays true until OnPanelAnimationCompleted fires for the sub panel.
      m_IsMoving = true;

      if(m_OpenTraySFX != null)
      {
         AudioManager.Instance.PlaySFX(m_OpenTraySFX);
      }

      if(playVOs)
      {
         // With no items yet, a different prompt plays instead of the decorate prompt.
         if (m_TreasureData.Count > 0)
         {
            InactivityVOController.Instance.PlayVO(VOData.DECORATE_SLIDE_ALL);
         }
         else
         {
            InactivityVOController.Instance.PlayVO(VOData.GARDEN_WISH_ID_INACTIVITY_01);
         }
      }
   }
	/// <summary>
	/// Hides the tray, hides the wish popups of its items and stops the
   /// inactivity voices.
	/// </summary>
	public void HideTray()
   {
      if(m_CloseTraySFX != null)
      {
         AudioManager.Instance.PlaySFX(m_CloseTraySFX);
      }

		m_IsTrayOpen = false;
      m_TreasureChestUIPanel.Hide(true);
      m_TreasureChestSubUIPanel.Hide(true);
      m_IsMoving = true;

      HintController.Instance.StopHintType(HintController.eHintType.DRAG);

      foreach (ScrollDataItem scroll in m_TreasureChestScrollitemController.ScrollData.ComponentList)
      {
         // The as cast gives null for any item of another type, and the next line would then
         // throw.
         var decorativeItem = scroll as DecorativeItemScrollDataItem;
         if (decorativeItem.WishPopup != null)
         {
            decorativeItem.WishPopup.Show(false);
         }
      }

      //Need to stop voices, when you close the treasure chest.
      InactivityVOController.Instance.StopInactivityTimers();
   }

   /// <summary>
   /// Toggles the tray open and closed
   /// </summary>
   public void ToggleTray()
   {
      // Any tap on the chest stops the new-item pulse, whether it opens or closes the tray.
      m_NewItemPulseHint.StopPulsing(false,false);

      if (m_IsTrayOpen)
      {
         HideTray();
      }
      else
      {
         ShowTray();
      }
   }

   [SerializeField]
   private AudioClip m_SeedBagReleaseSFX;

   /// <summary>
   /// Animates the release of the particle system, when
   /// itemcontainer is released.
   /// </summary>
   public void PlayPuffAnimation()
   {
      m_PuffAnimation.gameObject.SetActive(true);
      m_PuffAnimation.Play();
      AudioManager.Instance.PlaySFX(m_SeedBagReleaseSFX);
   }
   
   /// <summary>
   /// Sets the treasure chest to a pressed state;
   /// </summary>
   /// <param name="pushed"></param>
   public void SetOpenButtonVisualPushState(bool pushed)
   {
      m_OpenTreasureChestButton.GetComponent<AlriLix>().SwitchSprite(pushed?OPEN_BUTTON_PUSHED_SPRITE_NAME : OPEN_BUTTON_RELEASED_SPRITE_NAME);
   }

   /// <summary>
   /// Shows the treasure chest button panel.
   /// </summary>
   public void ShowTreasureChestButton()
   {
      m_TreasureChestAllComponentsPanel.Show(true);
   }

   /// <summary>
   /// Checks to see if the colliders in RaycastWorldMapHelper are colliding the treasure chest.
   /// </summary>
   /// <returns></returns>
   public bool IsOverlappingTrayButton(Collider2D[] colliders)
   {
      foreach (Collider2D collider in colliders)
      {
         // The button position is converted into world map space so it matches the colliders being
         // tested.
         if(collider.OverlapPoint(GenericFunctions.GetWorldMapPosition(SingletonComponent<TreasureChestManager>.Instance.OpenButtonPosition)))
         {
            return true;
         }
      }

      return false;
   }

   /// <summary>
   /// Checks to see if the user is overlapping the tray.
   /// </summary>
   /// <param name="touchPosition"></param>
   /// <returns></returns>
   public bool IsOverlappingTray(Vector3 touchPosition)
   {
      //As long as the tray is up, and the touching is below a certain threshold, then the tray can be destroyed.
      if (!TreasureChestTrayPanel.IsHidden)
      {
         // The threshold is read again on each call, so a moving threshold object is always
         // followed.
         m_DeletionHeight = GenericFunctions.GetWorldMapPosition(m_TrayDeletionThreshold.position).y;
         // Lower y is the drop zone; a touch exactly on the line counts as overlapping.
         return touchPosition.y <= m_DeletionHeight;
      }

      return false;
   }

   /// <summary>
   /// Checks to see if the user is in the show tray area, if so the tray needs to come back out when
   /// the user releases the item container
   /// </summary>
   /// <param name="touchPosition"></param>
   /// <returns></returns>
   public bool IsInShowTrayArea(Vector3 touchPosition)
   {
      // With no hidden-state check, this is true even while the tray is shown.
      m_ShowHeight = GenericFunctions.GetWorldMapPosition(m_TrayShowThreshold.position).y;
      
      return touchPosition.y <= m_ShowHeight;
   }

   /// <summary>
   /// Passes a ground tap to the first locked item whose wish popup is showing; returns whether one
   /// was found.
   /// </summary>
   public bool HandleLockedItemGroundTapped()
   {
      foreach (ScrollDataItem scroll in m_TreasureChestScrollitemController.ScrollData.ComponentList)
      {
         var decorativeItem = scroll as DecorativeItemScrollDataItem;
         // WishPopup is not null-checked here, unlike in HideTray.
         if (decorativeItem != null && decorativeItem.WishPopup.IsShowing && !decorativeItem.IsUnlocked)
         {
            decorativeItem.HandleItemTapped();
            return true;
         }
      }

      return false;
   }

   /// <summary>
   /// Called when the user purchases an item, for right now will refresh the list.
   /// </summary>
   /// <param name="item"></param>
   void OnPurchaseSuccess(String item)
   {
      if (m_TreasureChestScrollitemController.ScrollData != null)
      {
         m_TreasureChestScrollitemController.ScrollData.RefreshComponentList();
      }
   }

   /// <summary>
   /// Called when the tray animation has completed.
   /// </summary>
   /// <param name="hidden"></param>
   void OnPanelAnimationCompleted(bool hidden)
   {
      m_IsMoving = false;
   }

   #region private members
   /// <summary>
   /// Loops through the temporary list and removes the decorative item
   /// that equals the type.
   /// </summary>
   /// <param name="type"></param>
   void RemoveItemOfType(GameEnums.DecorativeItemType type)
   {
      foreach(DecorativeItemData decorative in m_TreasureData)
      {
         if (decorative.m_DecorativeType == type)
         {
            // Returns right after Remove, because going on would break the foreach over a changed
            // list; only the first match is removed.
            m_TreasureData.Remove(decorative);
            return;
         }
      }
   }
   #endregion
}
