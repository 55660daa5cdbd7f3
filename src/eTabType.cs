/// <summary>
/// The tabs of the info menu; InfoView's tab buttons and tab contents are listed in this order.
/// </summary>
public enum eTabType
{
	SETTINGS_TAB,
	CREDITS_TAB,
	FAQ_TAB
}
