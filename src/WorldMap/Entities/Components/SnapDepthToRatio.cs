/*
 * Sets an object's z to a fixed fraction of a constant depth value, either on Start or when
 * Reposition is called.
 */
using TelraTia.Time;
using TelraTia.Animation.Tweening;

namespace WorldMap.Entities.Components
{
	public class SnapDepthToRatio : EntityComponent
	{
		[UnityEngine.SerializeField]
		protected float m_Ratio;
		[UnityEngine.SerializeField]
		protected bool m_RepositionOnStart;
		
		#region SnapDepthToRatio_Custom
		protected virtual void Start()
        {
            if (m_RepositionOnStart)
				Reposition();
		}
		public virtual void Reposition()
		{
            UnityEngine.Vector3 newPos = transform.position;

			// Example: a ratio of 0.5 gives z = 1152; x and y stay unchanged.
			newPos.z = 2304f * m_Ratio;
			
			transform.position = newPos;
		}
		#endregion
	}
}
