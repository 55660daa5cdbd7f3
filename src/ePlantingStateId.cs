/// <summary>
/// Declares the six planting state ids as static instances of a type-safe enum. The implicit
/// conversion turns a string into an id through ImplicitOperator, giving null if that result is not
/// an ePlantingStateId.
/// </summary>
public class ePlantingStateId : TypeSafeEnum 
{
	public static readonly ePlantingStateId PLANT_TREAT_STATE = new ePlantingStateId();
	public static readonly ePlantingStateId TREAT_DROP_STATE = new ePlantingStateId();
	public static readonly ePlantingStateId PLANT_FRUIT_STATE = new ePlantingStateId();
	public static readonly ePlantingStateId FRUIT_DROP_STATE = new ePlantingStateId();
	public static readonly ePlantingStateId DRAG_DIRT_PILE_STATE = new ePlantingStateId();
	public static readonly ePlantingStateId PAYOFF_STATE = new ePlantingStateId();
	
	public static implicit operator ePlantingStateId(string value)
	{
		return ImplicitOperator(value) as ePlantingStateId;
	}
}
