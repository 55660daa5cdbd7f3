/*
 * Makes loading the info view request an interstitial with the "Parent" argument, and makes
 * switching to the credits or FAQ tab log a telemetry event.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tweaks the base InfoMenu to our own needs.
/// </summary>
public class CustomInfoMenuView : InfoView
{
   #region View implementation
   public override void OnViewLoaded(Dictionary<string, object> parameters)
   {
      // Parent copy
      base.OnViewLoaded(parameters);

      // Interstitial
      CBWrapper.ShowInterstitial("Parent");
   }

   /// <summary>
   /// The base tab toggle runs first. Only the credits and FAQ tabs are reported, and any other tab
   /// logs nothing.
   /// </summary>
   protected override void ToggleTabButtons(eTabType selectedTab)
   {
      base.ToggleTabButtons(selectedTab);

      // Analytics
      switch (selectedTab)
      {
         case eTabType.CREDITS_TAB:
            Telemetry.Settings_Credits();
            break;
         case eTabType.FAQ_TAB:
            Telemetry.Settings_Help();
            break;
      }
   }
   #endregion
}
