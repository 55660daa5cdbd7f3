using System.Collections.Generic;

/**
 * This script is a wrapper around each of the external telemetry
 * service. All LogEvents calls should go through here. This allows switching
 * out analytics service consistently without changing the game play logic.
 * 
 * Events may be conveniently grouped and given prefixes for ease of navigation in graphs.
 */
static public class Telemetry {
	/**
	 * Timer for Apple Metrics Kit
	 * This is the time it takes After the app is launched until the store returns a purchase is complete
	 */
	static public void Timer_IAPFirstServed_Start_Timer() {
		// The timer is linked to its end call only by the string "Timer.IAPFirstServed". It must
		// stay identical to the name in Timer_IAPFirstServed_End_Timer, or the two calls no longer
		// pair.
		LandanoTelemetryWrapper.StartTimedEvent("Timer.IAPFirstServed", null);
	}

	static public void Timer_IAPFirstServed_End_Timer() {
		// Nothing here checks that the start call ran first. Ending a timer that was never
		// started, or ending it twice, is left to LandanoTelemetryWrapper.
		LandanoTelemetryWrapper.EndTimedEvent("Timer.IAPFirstServed", null);
	}
	
	/**
	 * Timer for Apple Metrics Kit
	 * This is the time it takes to launch the home screen
	 */
	static public void Timer_AppLaunchToHome_Start_Timer() {
		// The same pairing rule applies: this name must match the one in
		// Timer_AppLaunchToHome_End_Timer character for character.
		LandanoTelemetryWrapper.StartTimedEvent("Timer.AppLaunchToHome", null);
	}
	
	static public void Timer_AppLaunchToHome_End_Timer() {
		// This must use the same string as Timer_AppLaunchToHome_Start_Timer, or this end call
		// will not match that start.
		LandanoTelemetryWrapper.EndTimedEvent("Timer.AppLaunchToHome", null);
	}

    /// <summary>
    // Landano Intro
    /// </summary>
    static public void LandanoIntro_Completed(string result)
    {
        // A new dictionary is built on every call, so no values carry over between events.
        // Dictionary accepts a null value, so a null result is passed to LogEvent unchanged rather
        // than failing here.
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        // Every single-value event in this class sends its value under the key "result". Values
        // from different events are told apart only by the event name.
        returnVals["result"] = result;
        // This event and GameIntro_Completed, ParentsCornerButton_Tapped, Session_User_Type,
        // MainMenu_PrivacyPolicy and StrawberrySafe_Tapped have no dotted group prefix. They sit
        // outside the grouped names the class comment describes.
        LandanoTelemetryWrapper.LogEvent("LandanoIntro_Completed", returnVals);
    }

    /// <summary>
    // Game Intro
    /// </summary>
    static public void GameIntro_Completed(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("GameIntro_Completed", returnVals);
    }

    /// <summary>
    /// Tapped parent corner button
    /// </summary>
    static public void ParentsCornerButton_Tapped(string location)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["location"] = location;
        LandanoTelemetryWrapper.LogEvent("ParentsCornerButton_Tapped", returnVals);
    }

    /// <summary>
    /// The session guests or [user name]
    /// </summary>
    static public void Session_User_Type(string result) {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("Session_User_Type", returnVals);
    }

    /// <summary>
    /// The privacy policy 
    /// </summary>
    static public void MainMenu_PrivacyPolicy()
    {
        // Events with no value pass null instead of an empty dictionary.
        LandanoTelemetryWrapper.LogEvent("MainMenu_PrivacyPolicy", null);
    }

    /// <summary>
    /// Click to load the safe site.
    /// </summary>
    static public void StrawberrySafe_Tapped()
    {
        LandanoTelemetryWrapper.LogEvent("StrawberrySafe_Tapped", null);
    }

    /// <summary>
    /// Currently paid or unpaid
    /// </summary>
    static public void Gift_Received(string result) {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        // The paid or trial split is carried in the event name (Gift.Received_Paid,
        // Gift.Received_Trial), not in a parameter. The caller chooses which method to call, and
        // this general event carries no such flag.
        LandanoTelemetryWrapper.LogEvent("Gift.Received", returnVals);
    }

    /// <summary>
    /// Currently paid or unpaid
    /// </summary>
    static public void Gift_Received_Paid(string result) {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("Gift.Received_Paid", returnVals);
    }

    /// <summary>
    /// Currently paid or unpaid
    /// </summary>
    static public void Gift_Received_Trial(string result) {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("Gift.Received_Trial", returnVals);
    }

    /// <summary>
    /// Currently paid or unpaid
    /// </summary>
    static public void Gift_Selected_Paid(string result) {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("Gift.Selected_Paid", returnVals);
    }

    /// <summary>
    /// Currently paid or unpaid
    /// </summary>
    static public void Gift_Selected_Trial(string result) {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("Gift.Selected_Trial", returnVals);
    }

    /// <summary>
    /// Gift selected
    /// </summary>
    static public void Gift_Selected(string result) {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("Gift.Selected", returnVals);
    }

    /// <summary>
    /// Garden fully decorated
    /// </summary>
    static public void Garden_Decorated_All()
    {
        // The "Garden." prefix is part of the event string itself, and it groups these events
        // together. Changing it to match a method name would move the event out of its group.
        LandanoTelemetryWrapper.LogEvent("Garden.Decorated_All", null);
    }

    /// <summary>
    /// Gift moved
    /// </summary>
    static public void Garden_Gift_Moved()
    {
        LandanoTelemetryWrapper.LogEvent("Garden.Gift_Moved", null);
    }

    /// <summary>
    /// Remove tree
    /// </summary>
    static public void Garden_UprootTree()
    {
        LandanoTelemetryWrapper.LogEvent("Garden.UprootTree", null);
    }

    /// <summary>
    /// Remove weed
    /// </summary>
    static public void Garden_UprootWeed()
    {
        LandanoTelemetryWrapper.LogEvent("Garden.UprootWeed", null);
    }

    /// <summary>
    /// Remove moles
    /// </summary>
    static public void Garden_UprootMoles()
    {
        LandanoTelemetryWrapper.LogEvent("Garden.UprootMoles", null);
    }

    /// <summary>
    /// Timer for Apple Metrics Kit
    /// This is the time a user uses the candy tree
    /// </summary>
    static public void Timer_CandyTree_Start_Timer()
    {
        // As with the other timers, this string must match the one in Timer_CandyTree_End_Timer.
        LandanoTelemetryWrapper.StartTimedEvent("Timer.CandyTree", null);
    }

    static public void Timer_CandyTree_End_Timer()
    {
        // This must use the same name as Timer_CandyTree_Start_Timer above, or the duration is not
        // tied to that start.
        LandanoTelemetryWrapper.EndTimedEvent("Timer.CandyTree", null);
    }

    static public void CandyTree_Started(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        // As with the gift events, the paid and trial variants are separate event names, not a
        // parameter on this one. Callers pick the method that matches.
        LandanoTelemetryWrapper.LogEvent("CandyTree.Started", returnVals);
    }

    static public void CandyTree_Completed(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("CandyTree.Completed", returnVals);
    }

    static public void CandyTree_Started_Paid(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("CandyTree.Started_Paid", returnVals);
    }

    static public void CandyTree_Completed_Paid(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("CandyTree.Completed_Paid", returnVals);
    }

    static public void CandyTree_Started_Trial(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("CandyTree.Started_Trial", returnVals);
    }

    static public void CandyTree_Completed_Trial(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("CandyTree.Completed_Trial", returnVals);
    }

    /// <summary>
    /// CandyTree.TapToPlant
    /// When kid taps the seed.
    /// </summary>
    static public void CandyTree_TapToPlant()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.TapToPlant", null);
    }

    /// <summary>
    /// CandyTree.SeedSelected
    /// When kid taps the Choice button for chocolate and vanilla.  
    /// </summary>
    static public void CandyTree_SeedSelected(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("CandyTree.SeedSelected", returnVals);
    }
    /// <summary>
    /// CandyTree.FruitFlavourSelected
    /// When kid taps the Fruit Flavour selector. 
    /// </summary>
    static public void CandyTree_FruitFlavourSelected(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("CandyTree.FruitFlavourSelected", returnVals);
    }


    /// <summary>
    /// CandyTree.DragEarth
    /// </summary>
    static public void CandyTree_DragEarth()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.DragEarth", null);
    }

    /// <summary>
    /// CandyTree.DragCloud
    /// When user drags the cloud with the water drop on it over the sprouted candy tree
    /// </summary>
    static public void CandyTree_DragCloud()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.DragCloud", null);
    }

    /// <summary>
    /// CandyTree.DragSun
    /// When user drags the sun over the grown candy tree
    /// </summary>
    static public void CandyTree_DragSun()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.DragSun", null);
    }

    /// <summary>
    /// CandyTree.Phase1_Complete
    /// All parts of phase 1 have been completed.
    /// </summary>
    static public void CandyTree_Phase1_Complete()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.Phase1_Complete", null);
    }

    /// <summary>
    /// CandyTree.Phase2_Complete
    ///  All parts of phase 2 have been completed.
    /// </summary>
    static public void CandyTree_Phase2_Complete()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.Phase2_Complete", null);
    }

    /// <summary>
    /// CandyTree.Tapped
    /// When user taps the grown candy tree
    /// </summary>
    static public void CandyTree_Tapped()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.Tapped", null);
    }

    /// <summary>
    /// CandyTree.Tree_Sprinkle_Tapped
    /// When user taps the sprinkle icon of the tree.
    /// </summary>
    static public void CandyTree_Tree_Sprinkle_Tapped()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.Tree_Sprinkle_Tapped", null);
    }

    /// <summary>
    /// CandyTree.Judge_Wish_Tapped
    /// When user taps on the judge in the wish view
    /// </summary>
    static public void CandyTree_Judge_Wish_Tapped(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("CandyTree.Judge_Wish_Tapped", returnVals);
    }

    /// <summary>
    /// CandyTree.SparkleColorSelected
    /// When kid taps the colors in the Sparkle layer of the tree.
    /// </summary>
    static public void CandyTree_SparkleColorSelected(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("CandyTree.SparkleColorSelected", returnVals);
    }

    /// <summary>
    /// CandyTree.TapCandyToBasket
    /// When kid taps (no drag) the candy to put in the basket beside the tree.
    /// </summary>
    static public void CandyTree_TapCandyToBasket()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.TapCandyToBasket", null);
    }

    /// <summary>
    /// CandyTree.EatingScene
    /// When kid taps the talking pieces of candy in the baskets beside the tree.
    /// </summary>
    static public void CandyTree_EatingScene()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.EatingScene", null);
    }

    /// <summary>
    /// CandyTree.Judge_Payoff
    /// Kid taps on the judge after completing wish phase.
    /// </summary>
    static public void CandyTree_Judge_Payoff()
    {
        LandanoTelemetryWrapper.LogEvent("CandyTree.Judge_Payoff", null);
    }

    /// <summary>
    /// Current language of app
    /// </summary>
    static public void Settings_Settings_Language(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        // The event string repeats "Settings" after the group prefix, and the method name mirrors
        // that full string.
        LandanoTelemetryWrapper.LogEvent("Settings.Settings_Language", returnVals);
    }

    /// <summary>
    /// Music setting
    /// </summary>
    static public void Settings_Settings_Music(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("Settings.Settings_Music", returnVals);
    }

    /// <summary>
    /// Sound FX setting
    /// </summary>
    static public void Settings_Settings_SoundEffects(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("Settings.Settings_SoundEffects", returnVals);
    }

    /// <summary>
    /// Rate this app setting
    /// </summary>
    static public void Settings_Settings_RateThisApp()
    {
        LandanoTelemetryWrapper.LogEvent("Settings.Settings_RateThisApp", null);
    }

    /// <summary>
    /// Sound Voiceovers setting
    /// </summary>
    static public void Settings_Settings_VoiceOvers(string result)
    {
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        LandanoTelemetryWrapper.LogEvent("Settings.Settings_VoiceOvers", returnVals);
    }

    /// <summary>
    /// Reset app
    /// </summary>
    static public void Settings_Settings_GameReset()
    {
        LandanoTelemetryWrapper.LogEvent("Settings.Settings_GameReset", null);
    }

    /// <summary>
    /// Select credits button
    /// </summary>
    static public void Settings_Credits()
    {
        LandanoTelemetryWrapper.LogEvent("Settings.Credits", null);
    }

    /// <summary>
    /// Select help button
    /// </summary>
    static public void Settings_Help()
    {
        LandanoTelemetryWrapper.LogEvent("Settings.Help", null);
    }

    static public void Settings_RestorePurchases()
    {
        // This is logged with no parameters, so it carries no outcome. Store results with a value
        // go through Store() instead.
        LandanoTelemetryWrapper.LogEvent("Settings.RestorePurchases", null);
    }

    //Store Status
    static public void Store(string result, string location)
    {
        // This is the only event with two parameters. Both keys are always set, even when a value
        // is null.
        Dictionary<string, string> returnVals = new Dictionary<string, string>();
        returnVals["result"] = result;
        // The indexer assigns rather than adds, so distinct key strings are what keep "result" and
        // "location" separate. Reusing a key would overwrite the earlier value instead of
        // throwing.
        returnVals["location"] = location;
        LandanoTelemetryWrapper.LogEvent("Store", returnVals);
    }
}
