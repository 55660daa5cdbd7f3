/*
 * Shared static helpers for popups, layer changes, screen and camera geometry, random picks,
 * reward and store-banner checks, and a telemetry timer, all driven through other game singletons.
 * The popup helpers fill a parameter dictionary and pass it to FlowManager.TriggerAction with a
 * view key. Reward checks walk every DecorativeItemType value and test it against lock, pack,
 * achievement and placement data. The only state is the two static timer fields plus the store
 * banner counter kept in SaveManager, which persists across sessions.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;
using WorldMap.Grid;
using WorldMap.Camera;
using WorldMap.Entities;
using WorldMap;

public class GenericFunctions : MonoBehaviour
{
    private const string STORE_BANNER_FREQUENCY_KEY = "StoreBannerFrequency";
    private const int STORE_BANNER_FREQUENCY_VALUE = 5;
    private const string STORE_BANNER_COUNT_KEY = "StoreBannerCount";

    private const string RATE_THIS_APP_AGE_GATE_VIEW_NAME = "AGE_GATE_POPUP";
    private const string AGE_GATE_SUCCESS_TAG = "SUCCESS";

    private static string m_PlantEntityIdTimerStarter; // To prevent the start timer to be called multiple times
    private static bool m_IsTimerStarter;

    #region Popups

    /// <summary>
    /// Falls back to the raw key when the localized title or message comes back null or empty, so a
    /// missing translation still shows text; the button text has no such fallback.
    /// </summary>
    public static void ShowNativePopup(string titleKey, string messageKey, string buttonKey)
    {
        string title = LocalizationManager.Instance.GetLocalizedString(titleKey);
        string message = LocalizationManager.Instance.GetLocalizedString(messageKey);
        string button = LocalizationManager.Instance.GetLocalizedString(buttonKey);
        Utils.ShowNativePopup(string.IsNullOrEmpty(title) ? titleKey : title, string.IsNullOrEmpty(message) ? messageKey : message, button);
    }

    public static void ShowMessageBox(string title, string message, string actionKey = "GO_TO_MESSAGE_BOX_POPUP", Dictionary<string, object> parameters = null)
    {
        // A caller's dictionary is filled in place rather than copied, so one that already holds
        // any of these four keys makes Dictionary.Add throw.
        Dictionary<string, object> actionParameters = parameters != null ? parameters : new Dictionary<string, object>();
        actionParameters.Add("MESSAGE", message);
        actionParameters.Add("TITLE", title);
        actionParameters.Add("YES_BUTTON", LocalizationManager.Instance.GetLocalizedString("CONFIRM_BUTTON_MSG"));
        actionParameters.Add("NO_BUTTON", "X");

        FlowManager.Instance.TriggerAction(actionKey, actionParameters);
    }

    public static void ShowPlayMiniGamePopup(string message, string actionKey = "GO_TO_PLAY_MINIGAME_POPUP", Dictionary<string, object> parameters = null)
    {
        Dictionary<string, object> actionParameters = parameters != null ? parameters : new Dictionary<string, object>();
        actionParameters.Add("MESSAGE", message);

        FlowManager.Instance.TriggerAction(actionKey, actionParameters);
    }

    public static void ShowYesNoMessageBox(string message, string actionKey = "GO_TO_YES_NO_POPUP", Dictionary<string, object> parameters = null)
    {
        Dictionary<string, object> actionParameters = parameters != null ? parameters : new Dictionary<string, object>();
        actionParameters.Add("MESSAGE", message);
        actionParameters.Add("TITLE", string.Empty);
        actionParameters.Add("YES_BUTTON", LocalizationManager.Instance.GetLocalizedString("RESET_YES"));
        actionParameters.Add("NO_BUTTON", LocalizationManager.Instance.GetLocalizedString("RESET_NO"));
       

        FlowManager.Instance.TriggerAction(actionKey, actionParameters);
    }

    public static void ShowNoInternetPopup()
    {
        ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("NO_INTERNET_POPUP_TITLE"), LocalizationManager.Instance.GetLocalizedString("NO_INTERNET_POPUP_MSG"), "GO_TO_MESSAGE_BOX_POPUP");
    }

    public static void ShowInAppPurchasesDisabledPopup()
    {
        ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("STORE_PURCHASE_FAIL"), LocalizationManager.Instance.GetLocalizedString("STORE_IAP_DISABLED"), "GO_TO_MESSAGE_BOX_POPUP");
    }

    #endregion

    public static void ChangeLayersRecursively(GameObject gameObject, string name, List<string> layersToIgnore = null)
    {
        string go_current_layer = LayerMask.LayerToName(gameObject.layer);
        // The ignore check uses each object's own current layer name, so a skipped parent does not
        // stop its children from being changed.
        if (layersToIgnore == null || !layersToIgnore.Contains(go_current_layer))
            gameObject.layer = LayerMask.NameToLayer(name);
        // Recursion continues into every child whether or not this object was changed.
        foreach (Transform child in gameObject.transform)
        {
            ChangeLayersRecursively(child.gameObject, name, layersToIgnore);
        }
    }

    public static bool IsTablet()
    {
        // Both sides are rounded first, so 1.3333f becomes 1.33 and any ratio that rounds to 1.33
        // or less counts as a tablet.
        return TwoDecimalsFloat(HardwareManager.Instance.ScreenRatio) <= TwoDecimalsFloat(1.3333f);
    }

    public static Vector3 GetWorldMapPosition(Vector3 guiWorldPosition)
    {
        //convert x,y between 0 (bottom left) and 1 (top right in viewport space
        Vector3 viewport = CameraManager.Instance.GUICamera.WorldToViewportPoint(guiWorldPosition);
        //convert viewport space to the world space of the map camera
        return WorldMap.Camera.CameraManager.Instance.Camera.ViewportToWorldPoint(viewport);
    }

    public static int GetScreenNumber(Vector3 position)
    {
        // With W as the reference width, x = W/2 gives 0 and ceil(1) = 1, while x = W gives 0.5
        // and ceil(1.5) = 2, so each screen spans one width starting half a width past the origin.
        float screenNumberFloat = (position.x - GameConstants.IPAD_RESOLUTION.x / 2f) / GameConstants.IPAD_RESOLUTION.x; 

        return Mathf.CeilToInt(screenNumberFloat + 1);
    }

    public static void ClearConsole()
    {
    }

    public static int GetLayerInt(string layerName)
    {
        // Returns a bit mask, not the layer index; for an unknown name NameToLayer returns -1 and
        // C# masks the shift count, giving 1 << 31.
        return 1 << LayerMask.NameToLayer(layerName);
    }

    /// <summary>
    /// Picks distinct values from min inclusive to max exclusive, for example 3 from (0, 10) gives
    /// three different numbers from 0 to 9.
    /// </summary>
    public static List<int> RandomNumbersInRange(int numberOfNumbers, int min, int max)
    {
        List<int> allNumbers = new List<int>();
        List<int> chosenNumbers = new List<int>();

        for (int i = min; i < max; ++i)
        {
            allNumbers.Add(i);
        }

        // Asking for more values than the range holds returns null rather than a shorter list.
        if (numberOfNumbers > max - min)
        {
            return null;
        }
        else if (numberOfNumbers == max - min)
        {
            // Asking for exactly the whole range returns every value in ascending order, not
            // shuffled.
            chosenNumbers = allNumbers;
        }
        else
        {
            for (int i = 0; i < numberOfNumbers; ++i)
            {
                int randomNumber = allNumbers[Random.Range(0, allNumbers.Count)];
                chosenNumbers.Add(randomNumber);
                // Removing the pick from the pool is what keeps the results distinct.
                allNumbers.Remove(randomNumber);
            }
        }
        return chosenNumbers;
    }

    public static List<GameEnums.DecorativeItemType> GetAllAvailableRewards()
    {
        // Stays true only when every enum value is unlocked.
        bool allPerksAreAchievements = true;
        List<GameEnums.DecorativeItemType> availableRewards = new List<GameEnums.DecorativeItemType>();
        System.Array values = System.Enum.GetValues(typeof(GameEnums.DecorativeItemType));
        foreach (GameEnums.DecorativeItemType type in values)
        {
            if (LockableItem.IsItemUnlocked(type.ToString().EnumToAssetName()))
            {
                availableRewards.Add(type);
            }
            else
            {
                allPerksAreAchievements = false;
            }
        }

        //Remove the perks already added in environments
        List<GameEnums.DecorativeItemType> existingDecorations = new List<GameEnums.DecorativeItemType>();
        List<Entity> decorationsList = new List<Entity>(EntityManager.Instance.Entities);
        decorationsList.RemoveAll(x => (!(x is DecorativeItemEntity)));

        decorationsList.ForEach(x => existingDecorations.Add(((DecorativeItemEntity)x).DecorationType));

        SingletonComponent<TreasureChestManager>.Instance.TreasureData.ForEach(x => existingDecorations.Add(x.m_DecorativeType));

        // The placed-decoration filter runs only when at least one type is still locked; once all
        // are unlocked, every type is returned even if already placed or stored in a treasure
        // chest.
        if (!allPerksAreAchievements)
        {
            availableRewards.RemoveAll(x => existingDecorations.Contains(x));
        }
        return availableRewards;
    }

    public static bool AreAllDecorativeItemsUnlocked()
    {
        System.Array values = System.Enum.GetValues(typeof(GameEnums.DecorativeItemType));
        foreach (GameEnums.DecorativeItemType type in values)
        {
            if (!LockableItem.IsItemUnlocked(type.ToString().EnumToAssetName()))
            {
                return false;
            }
        }

        return true;
    }

    public static bool AreAllFreeItemsEarned()
    {
        System.Array values = System.Enum.GetValues(typeof(GameEnums.DecorativeItemType));
        foreach (GameEnums.DecorativeItemType type in values)
        {
            string item = type.ToString().EnumToAssetName();
            bool itemIsntUnlockAllGroup = PackDefinition.Instance.GetPackForItem(item) != PackDefinitionData.UnlockAll;
            Achievement achievement = AchievementManager.Instance.GetAchievementByReward(item);
            // An item blocks the result only when it is active, outside the UnlockAll pack, and
            // tied to an achievement not yet completed; items with no achievement never block.
            if (!ActiveItemManager.Instance.IsInactive(item) && itemIsntUnlockAllGroup && achievement != null && !achievement.IsCompleted)
            {
                return false;
            }
        }

        return true;
    }

    public static void TriggerPopups()
    {
        // The loop count is raised before the rate popup is tried, so that check sees the new
        // value.
        RateThisAppManager.Instance.GameLoopsCompleted++;
        TriggerRateThisAppOrChartboost();
    }

    public static bool TriggerStoreBanner()
    {
        if (!InAppStore.Instance.IsProductUnlocked("UnlockAll") && AreAllFreeItemsEarned())
        {
            // The key is registered with SaveManager before it is read or written.
            SaveManager.Instance.AddEncryptedKey(STORE_BANNER_COUNT_KEY);
            int count = SaveManager.Instance.Load<int>(STORE_BANNER_COUNT_KEY, 0);
            count++;
            SaveManager.Instance.Save(STORE_BANNER_COUNT_KEY, count);

            // The configured frequency must be positive, since zero makes the int modulo throw.
            int storeBannerFrequency = (int)ConfigurationManager.Instance.GetIntValue(STORE_BANNER_FREQUENCY_KEY, STORE_BANNER_FREQUENCY_VALUE);
            // With the default of 5, the banner opens on every fifth qualifying call, and the
            // counter is saved back as 0 so counting restarts.
            if ((count % storeBannerFrequency) == 0)
            {
                count = 0;
                FlowManager.Instance.TriggerAction("GO_TO_STORE_BANNER_POPUP");
                SaveManager.Instance.Save(STORE_BANNER_COUNT_KEY, count);
                return true;
            }
        }

        return false;
    }

    public static Rect GetAvailableRectSize()
    {
        // Each edge is one camera-centred bound clamped into the plantable collider's bounds;
        // horizontally the rect spans half the reference width on each side.
        float xMin = Mathf.Clamp(WorldMap.Camera.CameraManager.Instance.Camera.transform.position.x - GameConstants.IPAD_RESOLUTION.x / 2f, GardenManager.Instance.PlantableCollider.bounds.min.x, GardenManager.Instance.PlantableCollider.bounds.max.x);
        float xMax = Mathf.Clamp(WorldMap.Camera.CameraManager.Instance.Camera.transform.position.x + GameConstants.IPAD_RESOLUTION.x / 2f, GardenManager.Instance.PlantableCollider.bounds.min.x, GardenManager.Instance.PlantableCollider.bounds.max.x);
        // Below the camera the rect reaches half the reference height, while the top edge reaches
        // only a quarter, so with camera y = 0 and height H the raw range is -H/2 to H/4.
        float yMin = Mathf.Clamp(WorldMap.Camera.CameraManager.Instance.Camera.transform.position.y - GameConstants.IPAD_RESOLUTION.y / 2f, GardenManager.Instance.PlantableCollider.bounds.min.y, GardenManager.Instance.PlantableCollider.bounds.max.y);
        float yMax = Mathf.Clamp(WorldMap.Camera.CameraManager.Instance.Camera.transform.position.y + GameConstants.IPAD_RESOLUTION.y / 4f, GardenManager.Instance.PlantableCollider.bounds.min.y, GardenManager.Instance.PlantableCollider.bounds.max.y); // Only available for 1/4 at the top

        return new Rect()
        {
            xMax = xMax,
            yMax = yMax,
            xMin = xMin,
            yMin = yMin
        };
    }

    public static bool IsObjectWithinCamera(Vector3 position)
    {
        Rect rect = GetAvailableRectSize();
        // Comparisons are strict, so a position lying exactly on an edge counts as outside.
        if (position.x < rect.xMax && position.x > rect.xMin &&
            position.y < rect.yMax && position.y > rect.yMin)
        {
            return true;
        }

        return false;
    }

    public static float GetZoomOutOrthographicSize(PlantEntity plantEntity)
    {
        // A null plant, or any treat other than the three listed, gets the smaller size of 62.
        if (plantEntity != null)
        {
            if (plantEntity.SeedData.m_Treat == GameEnums.eTreat.EGG_CANDY ||
               plantEntity.SeedData.m_Treat == GameEnums.eTreat.GUMMY_BEAR ||
               plantEntity.SeedData.m_Treat == GameEnums.eTreat.CANDY_CANE)
            {
                return 110f;
            }
        }
        return 62f;
    }

    public static void StartPlantCreatedTimer(string EntityId)
    {
        // Once set, the flag stays true within this class, so later calls with any id neither
        // start the timer nor replace the stored id.
        if (!m_IsTimerStarter)
        {
            m_IsTimerStarter = true;
            m_PlantEntityIdTimerStarter = EntityId;
            Telemetry.Timer_CandyTree_Start_Timer();
        }
    }

    public static void StopPlantCreatedTimer(string EntityId)
    {
        // Only the id that started the timer can end it; other ids are ignored.
        if (m_PlantEntityIdTimerStarter == EntityId)
        {
            Telemetry.Timer_CandyTree_End_Timer();
        }
    }

    public static Shader GetDefaultColorRampShader()
    {
        return Shader.Find("TelraTia/Color Ramp");
    }

	public static void GetScrollToParameters(List<GameObject> itemContainers, ref string firstLockedItem, ref string firstUnlockedItem)
	{
        // A null or empty list leaves both ref values unchanged.
        if(itemContainers == null || itemContainers.Count <= 0)
        {
            return;
        }

        // Each container must carry an ItemContainer component, and a ref value that already holds
        // an id is never overwritten, so callers should pass empty strings to get the first
        // matches.
        foreach (GameObject container in itemContainers)
        {
            string itemId = container.GetComponent<ItemContainer>().m_ItemId;
            if(string.IsNullOrEmpty(firstLockedItem) && !CandyGardenLockableItem.IsItemUnlocked(itemId))
            {
                firstLockedItem = itemId;
            }
            else if (string.IsNullOrEmpty(firstUnlockedItem) && CandyGardenLockableItem.IsItemUnlocked(itemId))
            {
                firstUnlockedItem = itemId;
            }
        }
	}

    public static void OnReturnFromRateThisAppAgeGate(bool forceCloseView = false)
    {
        // The rate action runs only when returning from the age gate view and the last action was
        // the success tag.
        if (FlowManager.Instance.FromViewKey.CompareTo(RATE_THIS_APP_AGE_GATE_VIEW_NAME) == 0 &&
            FlowManager.Instance.PreviousActionKey.CompareTo(AGE_GATE_SUCCESS_TAG) == 0)
        {
            RateThisAppManager.Instance.HandleRateItPressed();
            if (forceCloseView)
            {
                FlowManager.Instance.TriggerAction("CLOSE");
            }
        }
    }

    private static void TriggerRateThisAppOrChartboost()
    {
        bool didTriggerPopup = RateThisAppManager.Instance.TriggerPopup();
        if (!didTriggerPopup)
        {
            // The interstitial is shown only when the rate popup did not appear, so the two never
            // show from the same call.
            CBWrapper.ShowInterstitial("Activity");
        }
    }

    /** Returns f rounded to two decimals as float.
    Mainly useful when a function compares float values (such as in IsTablet),
    to make sure floats are identical even if their real values differ very slightly. */
    private static float TwoDecimalsFloat(float value)
    {
        // For example 1.3333 becomes 133.33, rounds to 133, and returns 1.33.
        return Mathf.Round(value * 100.0f) / 100.0f;
    }
}
