/// <summary>
/// Something in the garden that shows a thought bubble when ThoughtBubbleManager picks it.
/// </summary>
public interface IThoughtBubbleHandler
{
	void ShowThoughtBubble(bool immediate);
	void HideThoughtBubble(System.Action callBack);
}
