/*
 * Empty Context subclass that GameFlowState casts its context to.
 */
namespace WorldMap.GameFlow
{
	public class GameFlowContext : Context
	{
	}
}
