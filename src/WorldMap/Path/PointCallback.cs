/*
 * Declares a callback type that receives one Point.
 */
namespace WorldMap.Path
{
	public delegate void PointCallback(Point point);
}
