/*
 * Base wish bubble component. Its show, hide, state change and heart methods do nothing here,
 * leaving that behaviour to subclasses.
 */
using UnityEngine;
using WorldMap.Entities.Components;

namespace WorldMap.Entities.Components
{
	public class WishBubble : WorldMap.Entities.Components.EntityComponent 
	{

		protected string m_WishId;
		protected bool m_IsShown;

		public string WishId
		{
			get { return m_WishId; }
			set 
			{
				// Setting the id goes through OnWishInitialized, which stores it. An override that
				// skips the base call leaves WishId unchanged.
				OnWishInitialized(value);
			}
		}

		public bool IsShown
		{
			get { return m_IsShown; }
		}

		public virtual void ShowWishBubble(Entity entity)
		{

		}

		public virtual void HideWishBubble(Entity entity, bool stopCompletely = false)
		{

		}

		public virtual void OnStateChanged(DynamicEntityState previousState, DynamicEntityState newState)
		{

		}

		public virtual void PlayExplodingHeart(Vector3 targetPosition)
		{
			
		}

		protected virtual void OnWishInitialized(string wishId)
		{
			m_WishId = wishId;
		}

	}

}
