/*
 * Type-safe identifiers for the touch states. A string converts to one through
 * TypeSafeEnum.ImplicitOperator, and the as-cast yields null when the result is not an eStateId.
 */
namespace WorldMap.Touch
{
	public class eStateId : TypeSafeEnum
	{
		public static readonly eStateId CAMERADRAG_STATE, SELECTION_STATE, PATH_STATE, LOADING_STATE, BLOCK_STATE, PINCHZOOM_STATE, ENTITYDRAG_STATE;

		static eStateId ()
		{
			ENTITYDRAG_STATE = new eStateId();
			CAMERADRAG_STATE = new eStateId();
			SELECTION_STATE = new eStateId();
			PATH_STATE = new eStateId();
			LOADING_STATE = new eStateId();
			BLOCK_STATE = new eStateId();
			PINCHZOOM_STATE = new eStateId();
		}

		public static implicit operator eStateId ( string value ) { return TypeSafeEnum.ImplicitOperator( value ) as eStateId; }
	}
}
