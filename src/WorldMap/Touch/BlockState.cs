/*
 * A touch state that cancels all active touches on entering and again on leaving, so no touch
 * spans the block. Its next state is always the selection state.
 */
using BRADALIN.Tuples;
using UnityEngine;

namespace WorldMap.Touch
{
    public class BlockState : TouchState
    {
        public BlockState() { }

        public override void OnBegin()
        {
            base.OnBegin();
            global::TouchManager.Instance.CancelAllTouches();
        }

        public override void OnEnd()
        {
            base.OnEnd();
            global::TouchManager.Instance.CancelAllTouches();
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
