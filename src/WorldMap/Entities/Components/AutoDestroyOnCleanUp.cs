/*
 * Destroys its own game object when its OnCleanUp handler, whose signature fits an EventHandler,
 * is invoked.
 */
using System;
using TelraTia.Time;
using TelraTia.Animation.Tweening;

namespace WorldMap.Entities.Components
{
	public class AutoDestroyOnCleanUp : EntityComponent
	{
		#region AutoDestroyOnCleanUp_Custom
		public virtual void OnCleanUp(object sender, EventArgs args)
		{
			if (gameObject != null)
			{
				Destroy(gameObject);
			}
		}
		#endregion
	}
}
