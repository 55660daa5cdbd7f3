/*
 * Holds a single lock flag for an entity, locked from the start until code sets Locked to false.
 */
namespace WorldMap.Entities.Components
{
	public class ProgressionLock : EntityComponent
	{
        protected bool m_Locked = true;

        #region Accessors
        public bool Locked { get { return m_Locked; } set { m_Locked = value; } }
        #endregion

        #region ProgressionLock_Custom
		#endregion
	}
}
