using UnityEngine;


public class CustomSettingsTabView : SettingsTabView
{
   #region memeber
   public UIButton m_ResetGame;
   #endregion

   public override void OnFocusGain()
   {
      base.OnFocusGain();

      // Reset confirmed
      if ( FlowManager.Instance.FromViewKey == "RESET_POPUP" &&
           FlowManager.Instance.PreviousActionKey == "OK" )
      {
         // reset all user data!
         SaveManager.Instance.FTUXTutorialsCompleted = 0;
         Telemetry.Settings_Settings_GameReset();

         //Reset all achievements.
         AchievementManager.Instance.ResetWishes();

         //Reset the seeds.
         SingletonComponent<SeedManager>.Instance.ResetSeedDatas();

         //Save the seeds.
         SingletonComponent<SeedManager>.Instance.SaveSeedDatas();

         //Reset the garden extensions to 2.
         SaveManager.Instance.Save("NumberGardenExtensions", 2);

         //Remove the garden's plants, decorations and weeds, or the next save writes them back.
         WorldMap.Entities.EntityManager.Instance.Entities.FindAll(x => x is WorldMap.Entities.PlantEntity || x is DecorativeItemEntity || x is WeedEntity).ForEach(WorldMap.Grid.GardenManager.Instance.RemoveGardenItem);

         //Reset the treasure chest items
         TreasureChestManager.ResetTreasureChestData();

         //Reset all popup key data for show new content button.
         SaveManager.Instance.ResetFTUXSaveData();
         //Reset PersistentGameData for decorative items.
         PersistentData.DataManager.Instance.ClearAllData();

         GenericFunctions.ShowMessageBox( LocalizationManager.Instance.GetLocalizedString("GAME_RESET_BTN"),
                                          LocalizationManager.Instance.GetLocalizedString("RESET_GAME_COMPLETE_MSG"),
                                          "GO_TO_MESSAGE_BOX_POPUP"
                                         );
      }

      // Always reset
      GenericFunctions.OnReturnFromRateThisAppAgeGate( false );
   }

   protected override void HandleRateThisAppPressed()
   {
      Telemetry.Settings_Settings_RateThisApp();

      RateThisAppManager.Instance.HandleRateItPressed();
   }

   protected virtual void HandleResetGamePressed()
   {
      InactivityVOController.Instance.PlayVO( VOData.INFO_SECTION_SETTINGS_RESET_POPUP );
      FlowManager.Instance.TriggerAction( "GO_TO_RESET_POPUP" );
   }

   public override void OnNotify(ISubject subject, object args)
   {
      base.OnNotify (subject, args);

      // Reset is checked after the base handling, so the base buttons still work.
      if ((subject is UIButton) && (subject as UIButton).IsFired (subject, args)) 
      {
         if (subject == m_ResetGame) {
            HandleResetGamePressed ();
         }
      }
   }
}
