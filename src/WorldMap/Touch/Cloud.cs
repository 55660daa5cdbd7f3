using UnityEngine;

namespace WorldMap.Touch
{
	/// <summary>
	/// A draggable rain cloud. It rains while held, shrinks as it rains, and vanishes when it runs dry.
	/// </summary>
	public class Cloud : DraggableSkyObject
	{
		/// <summary>
		/// The cloud size enum.
		/// We have small and big clouds. Each of them has different water amount and size.
		/// </summary>
		public enum eCloudSize
		{
			SMALL,
			LARGE,
		}

		// constants
		private const float COLLIDER_START_POSITION = 0.0f;
		private const float COLLIDER_FINAL_POSITION = -230.0f;

		private const float BOUNCE_OFFSET_MIN = 0.0f;
		private const float BOUNCE_OFFSET_MAX = 5.0f;
		private const float CLOUD_START_RATIO = 1.0f;
		private const float CLOUD_RESPAWN_SCALE_TIME = 2.0f;
		private const float CLOUD_MIN_SCALE = 0.5f;
		private const float RAIN_TWEEN_TIME = 1.0f;
		private const string RAIN_TWEEN_NAME = "Rain";
		private const float CLOUD_DESTROY_TIME = 0.4f;
		private const float SHADOW_MAX_ALPHA = 0.4f;

		// exposed fields
		//----------------------
		[SerializeField]
		protected Vector3 m_BounceMaxHeight = new Vector3(0.0f, 3.0f, 0.0f);

		/// <summary>
		/// The container of the actual assets for the cloud that will shrink and grow
		/// </summary>
		[Tooltip( "The container of the actual assets for the cloud that will shrink and grow")]
		[SerializeField] protected Transform m_CloudContainer;
		[SerializeField] protected ParticleSystem m_ParticleSystem;
		[SerializeField] protected Transform m_MiniClouds;
		[SerializeField] protected AlriLix m_CloudSprite;

		[SerializeField] protected AlriLix m_ShadowSprite;
		[SerializeField] protected Sun m_Sun;
		[SerializeField] protected AudioClip m_VanishSFX;
		[SerializeField] protected AudioClip m_NewCloudSFX;

		// members, primitive
		//----------------------
		// protected
		protected float m_BounceOffset;
		protected Vector3 m_InitialScale;
		protected eCloudSize m_CloudSize;

		protected float m_CloudFullRatio = CLOUD_START_RATIO;
		protected float m_CloudEmptyRatio;
		protected float m_CloudLife = 10;
		protected Vector3 m_MinScale = Vector3.one * CLOUD_MIN_SCALE;
		protected bool m_IsDestroying = false;
		protected AlriLix[] m_MiniCloudSprites;
		// private
		private bool m_IsScalingUp = false;

		// members, complex objects
		//----------------------
		// protected
		protected Timer m_HoldTimer = new Timer(0.0f);


		public eCloudSize CloudSize
		{
			get { return m_CloudSize; }
		}

		#region Monobehaviour


		protected override void Start()
		{
			base.Start();

			m_CloudEmptyRatio = ConfigurationManager.Instance.GetFloatValue( "Cloud_EmptyRatio", 0.25f);

			m_MiniCloudSprites = m_MiniClouds.GetComponentsInChildren<AlriLix>();
		}


		protected virtual void Update()
		{
			if (PauseManager.Instance.IsPaused)
			{
				return;
			}
			if (m_HoldTimer != null)
			{
				m_HoldTimer.Update();
			}

			if (CurrentState == eSkyObjectState.RAIN)
			{
				// only update bounce while in the rain
				transform.localPosition = m_InitialPosition + m_BounceMaxHeight * Mathf.Sin(m_BounceOffset + (Time.time * Mathf.PI));
			}
			else if (CurrentState == eSkyObjectState.DRAGGING && m_IsOutputting)
			{
				// shrink the cloud as it rains
				m_CloudFullRatio = Mathf.Clamp01( m_CloudFullRatio - Time.deltaTime / m_CloudLife);
				// This interpolates from the initial scale down to the minimum scale. For example,
				// with a ratio of 0.5 and a scale of 1, the result is 0.5 + 0.5 × 0.5 = 0.75.
				m_CloudContainer.localScale = m_MinScale + (m_InitialScale - m_MinScale) * m_CloudFullRatio;
			
				// m_IsDestroying keeps DestroyCloud from starting a second time while the vanish
				// tween is still running.
				if (m_CloudFullRatio == 0 && m_IsDestroying == false)
				{
					this.DestroyCloud();
				}
			}
		}

		#endregion



		public virtual void Setup( eCloudSize size, bool reset = false)
		{
			//whats the health of each cloud type?
			string configKey = (size == eCloudSize.SMALL) ? "Cloud_Small_Life" : "Cloud_Large_Life";
			float defaultValue = (size == eCloudSize.SMALL) ? 3.0f : 6.0f;
			
			//And what's the size of the cloud?
			m_InitialScale = (size == eCloudSize.SMALL) ? GameConstants.SMALL_CLOUD_SIZE : GameConstants.LARGE_CLOUD_SIZE;
			
			m_CloudLife = ConfigurationManager.Instance.GetFloatValue(configKey, defaultValue);
			m_CloudFullRatio = CLOUD_START_RATIO;
			// A random phase keeps several clouds from bobbing in step.
			m_BounceOffset = Random.Range( BOUNCE_OFFSET_MIN,BOUNCE_OFFSET_MAX);
			m_CloudSize = size;
			if (reset)
			{
				Reset();
			}
			else
			{
				m_CloudContainer.localScale = m_InitialScale;
			}
		}

		/// <summary>
		/// Resets the cloud after being rained out. 
		/// Shows the cloud and replays it scale animation.
		/// </summary>
		private void Reset()
		{
			ChangeState(eSkyObjectState.RESET);
			m_MiniClouds.localScale = Vector3.zero;
			m_IsDestroying = false;
			// The collider is moved back to the start position because the rain tween may have
			// left it lowered.
			m_TouchableCollider.transform.localPosition = Vector3.zero;
			m_CloudContainer.localScale = Vector3.zero;
			UpdateCloudAlpha(1.0f);
			gameObject.SetActive( true);
            m_IsScalingUp = true;


			iTween.ScaleTo( m_CloudContainer.gameObject, iTween.Hash(
				"time", CLOUD_RESPAWN_SCALE_TIME,
				"scale", m_InitialScale,
				"easetype", iTween.EaseType.easeOutElastic,
				"oncompletetarget", gameObject,
				"oncomplete", "OnScaleUpComplete"));
			AudioManager.Instance.PlaySFX(m_NewCloudSFX);
		}

		
		protected override void OnEventInputStarted()
		{
			base.OnEventInputStarted();
			m_HoldTimer.Start(m_CloudLife);
		}


		#region Touch Events

		protected override void OnTouchBegan( TouchEvent evt)
		{
			// Touches are ignored during the respawn scale-up; OnScaleUpComplete clears this flag.
			if( m_IsScalingUp == true)
			{
				return;
			}

			base.OnTouchBegan( evt);

			Telemetry.CandyTree_DragCloud( );
			iTween.ValueTo( this.gameObject, iTween.Hash(
				"from", COLLIDER_START_POSITION,
				"to", COLLIDER_FINAL_POSITION,
				"onupdatetarget", this.gameObject,
				"onupdate", "UpdateColliderPosition",
				"name", RAIN_TWEEN_NAME,
				"time", RAIN_TWEEN_TIME	));



			m_ParticleSystem.Play();

			m_Sun.LookAt( m_TouchableCollider.transform);
		}

		protected virtual void UpdateColliderPosition( float y)
		{
			Vector2 colliderLocalPosition = m_SkyInteractiveElement.transform.localPosition;
			colliderLocalPosition.y = y;
			m_SkyInteractiveElement.transform.localPosition = colliderLocalPosition;

			// The ratio goes from 0 at rest to 1 at the fully lowered collider; for example, y =
			// -115 gives 0.5 and a shadow alpha of 0.2.
			float currentRainRatio = Mathf.Clamp01( (COLLIDER_START_POSITION + y) / COLLIDER_FINAL_POSITION);

			if( m_ShadowSprite != null)
			{
				m_ShadowSprite.Alpha = Mathf.Clamp01( currentRainRatio * SHADOW_MAX_ALPHA);
			}
		}


		protected override void OnTouchEnded( TouchEvent evt)
		{
			if( m_IsScalingUp == true)
			{
				return;
			}
			iTween.StopByName( RAIN_TWEEN_NAME);
			UpdateColliderPosition( COLLIDER_START_POSITION);
			m_ParticleSystem.Stop();

			if( CurrentState == eSkyObjectState.RETURNING)
			{
				m_SkyInteractiveElement.gameObject.SetActive( false);
			}

			// Holding longer than the rain tween counts as raining, and the cloud is used up; a
			// shorter hold restores it to full.
			if( m_HoldTimer.TimeSpent > RAIN_TWEEN_TIME)
			{
				if( m_IsDestroying == false)
				{
					this.DestroyCloud();
				}
			}
			else
			{
				m_CloudFullRatio = CLOUD_START_RATIO;
				iTween.ScaleTo( m_CloudContainer.gameObject, m_InitialScale, CLOUD_MIN_SCALE);
				base.OnTouchEnded( evt);
			}
			m_HoldTimer.Stop();
			m_Sun.ResetLookAt();
		}
		
		#endregion

		protected virtual void DestroyCloud()
		{
			m_IsDestroying = true;
			iTween.ValueTo( this.gameObject, 
			               iTween.Hash(
							"from", 1.0f,
							"to", 0.0f,
							"time", CLOUD_DESTROY_TIME,
							"onupdatetarget", this.gameObject,
							"onupdate", "OnDestroyUpdate",
							"oncompletetarget", gameObject,
							"oncomplete", "OnCloudDestroyed",
							"easetype", iTween.EaseType.easeOutSine));
			m_ParticleSystem.Stop();

			StopMainSkySFX();

			m_SkyInteractiveElement.StopInput();

			// SFX
			AudioManager.Instance.PlaySFX(m_VanishSFX);
		}

		protected virtual void OnDestroyUpdate( float value)
		{
			// Scaling starts from the size the rain left, so the cloud shrinks from there toward
			// zero while the mini clouds grow in.
			m_CloudContainer.transform.localScale = (m_MinScale + (m_InitialScale - m_MinScale) * m_CloudFullRatio) * value;
			m_MiniClouds.localScale = Vector3.one * (1.0f - value);
			UpdateCloudAlpha( value);
		}


		protected virtual void OnCloudDestroyed()
		{
			m_SkyInteractiveElement.gameObject.SetActive( false);
			NotifyObservers();
		}

		protected override void OnStateChanged (eSkyObjectState previousState, eSkyObjectState newState)
		{
			base.OnStateChanged (previousState, newState);
			// we want to ignore that ball if we started to drag it some point.
			// that means no events should be raised while this sky object is being dragged. (but is still continueing to move around the screen because of the finger lag)
			if( previousState == eSkyObjectState.DRAGGING) {
				// Once a drag ends, the cloud stops reacting until it reaches RAIN again.
				m_TouchableCollider.IsDraggable = false;
			}
			
			if( newState == eSkyObjectState.RAIN) { // state we return to after we can secondary input again.
				m_ParticleSystem.Stop();
				m_TouchableCollider.IsDraggable = true;
			}
		}

		private void OnScaleUpComplete(){
			m_IsScalingUp = false;
			ChangeState( eSkyObjectState.IDLE);
		}

		private void UpdateCloudAlpha( float alpha)
		{
			foreach( AlriLix miniCloudSprite in m_MiniCloudSprites)
			{
				miniCloudSprite.Alpha = alpha;
			}

			m_CloudSprite.Alpha = alpha;
		}
	}
}
