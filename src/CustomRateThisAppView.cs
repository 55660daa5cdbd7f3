using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tweaks the base view to our own needs.
/// Mainly, it hands the rate button to the rate manager
/// and accepts the age gate when returning from rating.
/// </summary>
public class CustomRateThisAppView : RateThisAppView
{
   public UIButton m_RateButton;

   #region View implementation
   public override void OnViewLoaded( Dictionary<string, object> parameters )
   {
      // Parent
      base.OnViewLoaded( parameters );

      // Button
      m_RateButton.ButtonFiredResponse += delegate { HandleRateThisAppPressed(); };
   }

   protected override void OnFocusGain()
   {
      base.OnFocusGain();

      // Accept age gate if we're back from rating
      GenericFunctions.OnReturnFromRateThisAppAgeGate(true);
   }
   #endregion

   protected void HandleRateThisAppPressed()
   {
      RateThisAppManager.Instance.HandleRateItPressed();
   }
}
