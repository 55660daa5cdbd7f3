/*
 * Turns a press into an OnFired event. OnPressed wraps the TouchEvent in TouchEventArgs and marks
 * the entity's position with a green gizmo dot. It then raises the event with this component as
 * sender.
 */
using System;
using UnityEngine;

namespace WorldMap.Entities.Components
{
	[RequireComponent(typeof(Collider2D))]
	public class Touchable : EntityComponent
	{
		public event EventHandler<TouchEventArgs> OnFired = null;

		//Events
		public virtual void OnPressed(TouchEvent evt)
		{
			TouchEventArgs args = new TouchEventArgs();
			args.TouchEvent = evt;

			GizmoManager.Instance.DrawGizmoDot(transform.position, Color.green, 5f, true, 1f);

			//Fire Event
			if(OnFired != null)
				OnFired (this, args);
		}
	}

	#region Event Implementation
	public class TouchEventArgs : EventArgs
	{
		public TouchEvent TouchEvent { get; set; }
	}
	#endregion
}
