/// <summary>
/// The popup asking the player to rate the app. Its buttons act through their flow action keys
/// (a "later" button closes it); subclasses add the rate button.
/// </summary>
public class RateThisAppView : View
{
}
