/*
 * Handles touch input for garden plants and weeds that can be tapped or dragged. A touch becomes a
 * drag once the finger moves at least TAP_THRESHOLD from its start; otherwise, on release, it
 * counts as a tap. During a drag the dirt mound is moved under the entity's parent, and hidden for
 * plants. It is restored at its saved local position when the move completes or the placed visuals
 * are set. Weeds tilt toward the drag and are removed once pulled DRAG_MAX_DISTANCE. Plants whose
 * current state is a TransitionState ignore touches.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using WorldMap.Entities;

public class TappablePlantEntity : DraggableEntity, IThoughtBubbleHandler
{
    #region members
        #region constants
            /// <summary>
            /// Distance from the start position at which a weed is pulled out.
            /// </summary>
            public const float           DRAG_MAX_DISTANCE         = 200f;
            private const float          ROTATION_SPEED            = 1f;
            private const float          TAP_THRESHOLD             = 5f;
            private const float          DRAG_TOO_LOW_THRESHOLD    = 10f;
        #endregion

        #region exposed to editor
            [SerializeField] protected Transform            m_ZoomCenter;
            [SerializeField] protected PlantEntity          m_PlantEntity;
            [SerializeField] protected Roots                m_Roots;

            [SerializeField] protected GameObject           m_DirtMound;
        #endregion

        #region private
            /// <summary>
            /// Set once a weed's removal starts, after which touch begin and end are ignored.
            /// </summary>
            private bool                  m_WaitingForDestruction;
            /// <summary>
            /// True from the move that crosses TAP_THRESHOLD until the touch ends.
            /// </summary>
            private bool                  m_IsBeingDrag;
            private Vector3               m_DirtMoundLocalPosition;
            /// <summary>
            /// Set true only for a PlantEntity whose mound was active, so the restore steps
            /// re-enable the mound only in that case.
            /// </summary>
            private bool                  m_DirtMoundWasActiveAtTouchBegin;
        #endregion
    #endregion

    #region accessors
        public Transform ZoomCenter { get { return m_ZoomCenter; } }
        public PlantEntity PlantEntity { get { return m_PlantEntity; } set { m_PlantEntity = value; } }

        public GameObject DirtMound { get { return m_DirtMound; } }
    #endregion

    #region methods
        protected override void Awake()
        {
            base.Awake();
            m_IsPlacedOnGarden = true;
        }

        public virtual void GoToCustomization()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The entity itself is passed under this key; its thought bubble is hidden before the
            // flow action fires.
            parameters.Add("TAPPABLE_PLANT_LOCATION_KEY", this);
            SingletonComponent<ThoughtBubbleManager>.Instance.OnPlantEntityForceHideThoughtBubble(this, null);
            FlowManager.Instance.TriggerAction("GO_TO_WISH_CUSTOMIZATION", parameters, null);
        }

        public virtual void ShowThoughtBubble(bool immediate = false)
        {
        }

        public virtual void HideThoughtBubble(System.Action callBack = null)
        {
        }

        public override void OnTouchBegan(Vector3 touchPosition)
        {
            // Touches are ignored while removal is pending, while any iTween runs on this object,
            // or while the plant sits in a TransitionState.
            bool isWaitingForHarvest = (this is PlantEntity) && (((PlantEntity)this).PlantContext.CurrentState as PlantState) is TransitionState;
            if(m_WaitingForDestruction || iTween.Count(gameObject) > 0 || isWaitingForHarvest)
                return;

            base.OnTouchBegan(touchPosition);

            // Drag positions are measured from this point.
            m_InitialPosition = transform.position;
        }

        public override void OnTouchMove(Vector3 touchPosition)
        {
            bool isWaitingForHarvest = (this is PlantEntity) && (((PlantEntity)this).PlantContext.CurrentState as PlantState) is TransitionState;
            if(isWaitingForHarvest)
                return;

            // Example: with the touch started at (0,0), a move to (3,4) is 5 away, which reaches
            // the threshold and starts the drag.
            if(Vector2.Distance(m_StartTouchFingerPosition, touchPosition) >= TAP_THRESHOLD && !m_IsBeingDrag)
            {
                m_IsBeingDrag = true;
                if(m_Roots != null && this is WeedEntity)
                {
                    m_Roots.StartRootsPulling();
                }
                if(null != m_DirtMound)
                {
                    m_DirtMoundLocalPosition = m_DirtMound.transform.localPosition;
                    // Re-parenting to the entity's parent keeps the mound in place while the
                    // entity follows the finger.
                    m_DirtMound.transform.parent = transform.parent;
                    m_DirtMoundWasActiveAtTouchBegin = false;
                    if( (this is PlantEntity) && m_DirtMound.activeInHierarchy)
                    {
                        m_DirtMoundWasActiveAtTouchBegin = true;
                        m_DirtMound.SetActive(false);
                    }
                }
            }

            if(!m_IsBeingDrag)
                return;

            float plantZPosition = m_InitialPosition.z;
            if(this is PlantEntity && m_IsBeingDrag)
            {
                // A dragged plant is held at a fixed z of -980; a weed keeps its initial z.
                plantZPosition = -980;
            }

            Vector3 relativeMove = touchPosition - m_StartTouchFingerPosition;
            Vector3 currentPosition = new Vector3(m_InitialPosition.x + relativeMove.x, m_InitialPosition.y + relativeMove.y, plantZPosition);
            base.OnTouchMove(currentPosition);

            if(m_Roots != null && this is WeedEntity)
            {
                SetPlantRotation(currentPosition);
            }

            if(this is WeedEntity)
            {
                // Removal triggers only once. With no roots, or when ReturnRoots returns false,
                // OnRootsReturned runs immediately; otherwise it is passed to ReturnRoots.
                if(!m_WaitingForDestruction && Vector3.Distance(currentPosition, m_InitialPosition) >= DRAG_MAX_DISTANCE)
                {
                    m_WaitingForDestruction = true;
                    if(m_Roots == null || !m_Roots.ReturnRoots(OnRootsReturned))
                    {
                        OnRootsReturned();
                    }
                }

                // Example: an initial y of 100 and a current y of 89 give -11, which is below -10,
                // so all touches are cancelled and the weed snaps back.
                if(currentPosition.y - m_InitialPosition.y < -DRAG_TOO_LOW_THRESHOLD)
                {
                    TouchManager.Instance.CancelAllTouches();
                    ReturnToOriginalPosition();
                }
            }
        }

        public override void OnTouchEnd(Vector3 touchPosition)
        {
            bool isWaitingForHarvest = (this is PlantEntity) && (((PlantEntity)this).PlantContext.CurrentState as PlantState) is TransitionState;
            if(m_WaitingForDestruction || isWaitingForHarvest)
                return;

            // The roots-pull loop is stopped on every touch end that is not ignored.
            AudioManager.Instance.StopLoopingSFX("RootsPull", false);
            if (!m_IsBeingDrag)
            {
                OnEntityTap();
            }
            else
            {
                Vector3 relativeMove = touchPosition - m_StartTouchFingerPosition;
                // The end position keeps the initial z, unlike moves, which use -980 for plants.
                Vector3 currentPosition = new Vector3(m_InitialPosition.x + relativeMove.x, m_InitialPosition.y + relativeMove.y, m_InitialPosition.z);
                base.OnTouchEnd(currentPosition);
            }
            m_IsBeingDrag = false;
        }

        public virtual void OnEntityTap()
        {
            if(m_DirtMound != null)
            {
                // On a tap the mound is re-parented to this entity; it was only detached if a drag
                // had started.
                m_DirtMound.transform.parent = transform;
            }
            if (m_Roots != null)
                m_Roots.CurrentState = Roots.eState.IDLE;
        }

        protected override bool CanBePlaced()
        {
            bool canBePlaced = base.CanBePlaced();
            // Weeds and other non-plant entities can never be placed.
            return canBePlaced && (this is PlantEntity);
        }

        protected override void ReturnToOriginalPosition()
        {
            base.ReturnToOriginalPosition();
            Hashtable hash = new Hashtable();
            hash.Add("rotation", Vector3.zero);
            hash.Add("speed", m_SnapToVelocity);
            hash.Add("easetype", iTween.EaseType.easeInSine);
            // Also rotates back to zero at the snap speed, undoing the tilt from the drag.
            iTween.RotateTo(gameObject, hash);

            if(null != m_Roots)
            {
                m_Roots.PlayReleaseSFX();
            }
        }

        protected override void OnMoveToComplete()
        {
            if(m_Roots != null)
                m_Roots.HideRoots();
            if(m_DirtMound != null)
            {
                // OnMoveToComplete and SetPlacedVisuals restore the mound in the same way.
                if(m_DirtMoundWasActiveAtTouchBegin)
                {
                    m_DirtMound.SetActive(true);
                }
                m_DirtMound.transform.parent = transform;
                m_DirtMound.transform.localPosition = m_DirtMoundLocalPosition;
            }
        }

        protected override void SetPlacedVisuals()
        {
            base.SetPlacedVisuals();
            if(m_DirtMound != null)
            {
                if(m_DirtMoundWasActiveAtTouchBegin)
                {
                    m_DirtMound.SetActive(true);
                }
                m_DirtMound.transform.parent = transform;
                m_DirtMound.transform.localPosition = m_DirtMoundLocalPosition;
            }
        }

        private void OnRootsReturned()
        {
            WorldMap.Grid.GardenManager.Instance.RemoveGardenItem(this);
            // Removes this entity from the garden and destroys the detached mound.
            Destroy(m_DirtMound);
        }

        private void SetPlantRotation(Vector3 currentPosition)
        {
            Vector3 direction = (currentPosition - m_InitialPosition).normalized;
            // A downward drag aims upright instead. Because Lerp uses deltaTime times
            // ROTATION_SPEED, each move turns the entity only part of the way.
            if(direction.y < 0) {direction = Vector3.up;}
            transform.up = Vector3.Lerp(transform.up, direction, Time.deltaTime * ROTATION_SPEED);
        }
    #endregion
}
