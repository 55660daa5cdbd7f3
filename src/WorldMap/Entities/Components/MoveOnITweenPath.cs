/*
 * Moves the target entity along one of two named iTween paths, picked by direction, and stops it
 * when iTween reports the end. StartMoving builds the tween, and OnPathCompleted runs Stop, which
 * raises OnEntityStop.
 */
using UnityEngine;
using System.Collections;
using WorldMap.Path;

namespace WorldMap.Entities.Components
{
    public class MoveOnITweenPath : MoveComponent
    {
        [SerializeField]
        protected StaticITweenPath m_StaticITweenPath;
        [SerializeField]
        protected float m_TimeToTravel;

        #region MoveOnITweenPath_Custom
        public virtual void StartMoving()
        {
            string pathName = (m_PathDirection == ePathDirection.Forward) ? m_StaticITweenPath.iTweenForwardPath.pathName : m_StaticITweenPath.iTweenBackwardPath.pathName;
            Vector3[] path = iTweenPath.GetPath(pathName);
            Hashtable hash = new Hashtable();
            hash.Add("path", path);
            // A non-zero travel time takes priority over speed, so 3 means 3 s for the whole path
            // whatever its length; 0 falls back to m_Speed.
            if (m_TimeToTravel != 0.0f) hash.Add("time", m_TimeToTravel);
            else hash.Add("speed", m_Speed);
            hash.Add("easetype", iTween.EaseType.linear);
            hash.Add("oncomplete", "OnPathCompleted");
            // The tween moves the entity's object, but the completion message goes by method name
            // to this component's object, so OnPathCompleted must keep its name.
            hash.Add("oncompletetarget", gameObject);
            iTween.MoveTo(m_TargetEntity.gameObject, hash);
        }
        protected virtual void OnPathCompleted()
        {
            Stop();
        }
        #endregion
    }
}
