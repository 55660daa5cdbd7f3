/*
 * Type-safe enum of game flow state ids. The implicit conversion maps a string through the base
 * ImplicitOperator and gives null when the result is not an eStateId.
 */
namespace WorldMap.GameFlow
{
	public class eStateId : TypeSafeEnum
	{
		public eStateId() { }

		public static readonly eStateId	LOADING_STATE = new eStateId();
		public static readonly eStateId	INTRO_STATE = new eStateId();
		public static readonly eStateId	RUNNING_STATE = new eStateId();
		public static readonly eStateId	PAYOFF_STATE = new eStateId();

		public static implicit operator eStateId(string value)
		{
			return ImplicitOperator(value) as eStateId;
		}
	}
}
