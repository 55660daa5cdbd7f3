/// <summary>
/// Type-safe set of dynamic entity state ids, with one static instance per state. A string converts
/// implicitly through TypeSafeEnum.ImplicitOperator. The as cast gives null when the result is not
/// an eDynamicEntityStateId.
/// </summary>
public class eDynamicEntityStateId : TypeSafeEnum
{
    public static readonly eDynamicEntityStateId LOADING_STATE = new eDynamicEntityStateId();
    public static readonly eDynamicEntityStateId WALK_STATE = new eDynamicEntityStateId();
    public static readonly eDynamicEntityStateId IDLE_STATE = new eDynamicEntityStateId();
    public static readonly eDynamicEntityStateId LOCKED_STATE = new eDynamicEntityStateId();
    public static readonly eDynamicEntityStateId SELECTED_STATE = new eDynamicEntityStateId();
    public static readonly eDynamicEntityStateId DISABLED_STATE = new eDynamicEntityStateId();
    public static readonly eDynamicEntityStateId UNLOCKED_STATE = new eDynamicEntityStateId();

    public static implicit operator eDynamicEntityStateId(string value)
    {
        return TypeSafeEnum.ImplicitOperator(value) as eDynamicEntityStateId;
    }
}
