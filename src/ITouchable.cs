/// <summary>
/// Receives touches through a TouchableComponent. Returning false from OnTouchBegan refuses the
/// touch: it goes on to the touchables below, and this one gets none of its moves or its end.
/// </summary>
public interface ITouchable
{
	bool OnTouchBegan(TouchEvent evt);
	void OnTouchMoved(TouchEvent evt);
	void OnTouchEnded(TouchEvent evt);
}
