/*
 * Base class for touch states. Awake copies the inspector id into StateId, and Start caches the
 * context as a TouchContext. The touch handlers are empty hooks that subclasses override.
 */
using UnityEngine;

namespace WorldMap.Touch
{
	public class TouchState : State
	{
		[TypeSafeEnum(typeof(eStateId))]
		public string m_TouchStateId;

		protected TouchContext m_TouchContext;

		protected virtual void Awake ()
		{
			// Runs in Awake, so the id is set before any Start code runs.
			StateId = m_TouchStateId;
		}
		protected override void Start ()
		{
			base.Start ();

			// Stays null until Start runs, and is also null if the context is not a TouchContext.
			m_TouchContext = m_CurrentContext as TouchContext;
		}
		
		public override void OnBegin ()
		{
			base.OnBegin ();
		}
		
		public override void OnEnd ()
		{
			base.OnEnd ();
		}
		
		public override void UpdateState ()
		{
			base.UpdateState ();
		}

		#region Handling Touch Events
		public virtual void OnTouchBegan ( TouchEvent touchEvent )
		{

		}
		public virtual void OnTouchMove ( TouchEvent touchEvent )
		{
			
		}
		public virtual void OnMoveThresholdExceeded ( Vector3 lastWorldPosition, Vector3 newWorldPosition )
		{
			
		}
		public virtual void OnTouchEnded ( TouchEvent touchEvent )
		{
			
		}
		#endregion
	}
}
