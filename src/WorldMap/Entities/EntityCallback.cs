/*
 * Declares a callback type that receives one Entity.
 */
namespace WorldMap.Entities
{
	public delegate void EntityCallback(Entity entity);
}
