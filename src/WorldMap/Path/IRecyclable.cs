namespace WorldMap.Path
{
	/// <summary>
	/// An object the FactoryManager can pool; CleanUp readies it for its next use.
	/// </summary>
	public interface IRecyclable
	{
		void CleanUp();
	}
}
