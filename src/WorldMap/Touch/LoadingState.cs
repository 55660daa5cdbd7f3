/*
 * A touch state that marks itself done as soon as it begins, so control passes straight to the
 * selection state.
 */
using BRADALIN.Tuples;
using UnityEngine;

namespace WorldMap.Touch
{
	public class LoadingState : TouchState 
    {
		public LoadingState() { }


		public override void OnBegin()
		{
            base.OnBegin();

            m_IsDone = true;
		}

		public override void OnEnd()
		{
            base.OnEnd();
		}

        public override void UpdateState()
        {
            base.UpdateState();
        }


        public override string GetNextStateId()
		{
            return eStateId.SELECTION_STATE;
		}
    }
}
