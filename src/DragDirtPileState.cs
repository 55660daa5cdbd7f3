using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Planting step in which every dirt patch must be dragged into the hole before moving on.
/// </summary>
public class DragDirtPileState : State {
	protected const float END_HOLE_SCALE = 0.75f;
	protected const float FILL_HOLE_PUFF_TIME = 0.0727f;

	protected const float DIRT_MOVE_TIME = 1.0f;

	[SerializeField]
	protected List<DirtPatch> m_DirtPatches;
	[SerializeField]
	protected AlriLix m_HoleSprite;
	[SerializeField]
	protected Animation m_FillHoleAnimation;

	[SerializeField]
	protected GameObject m_DirtAssets;

	[SerializeField]
	protected List<AudioClip> m_DirtPileDragSFX;
	[SerializeField]
	protected AudioClip m_DirtPileSparkleSFX;

	[TypeSafeEnum(typeof(ePlantingStateId))]
	public string m_CurrentState;
	[TypeSafeEnum(typeof(ePlantingStateId))]
	public string m_NextState;

	// must keep track of which dirt patches have been dragged fully
	private List<DirtPatch> m_DragCompleteDirtPatches = new List<DirtPatch>();
	protected float m_InitialHoleScale;
	protected int m_SFXIndex = 0;

	// Timers.
	protected Timer m_FillHolePuffTimer;

	protected virtual void Awake()
	{
		StateId = m_CurrentState;
		NextStateID = m_NextState;
	}

	public override void OnBegin()
	{
		base.OnBegin();

		(m_CurrentContext.GetState(m_NextStateID) as PayoffState).LoadPayoffObject();

		m_FillHolePuffTimer = new Timer(FILL_HOLE_PUFF_TIME);
		m_FillHolePuffTimer.m_OnDone += delegate() {
			m_DirtAssets.SetActive(false);

			// The state ends only after the fill puff has played for FILL_HOLE_PUFF_TIME.
			m_IsDone = true;
		};

		m_InitialHoleScale = m_HoleSprite.transform.localScale.x;

		m_DirtPatches.ForEach(delegate(DirtPatch x) {
			// Set up components on dirt patches.
			x.Init();
		});

		ShowHint(false);

		// Call VO for dragging the earth.
		SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.HOLE_FINISH_PLANTING_DRAG_EARTH_ALL);
	}

	public override void UpdateState()
	{
		base.UpdateState();

		// Update fill hole puff timer.
		m_FillHolePuffTimer.Update();
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (m_IsRunning) {
			if (subject is DirtPatch) {
				// Test for dirt patch events.
				switch ((DirtPatch.eDirtPatchEvents)args) {
					case DirtPatch.eDirtPatchEvents.PLAY_SFX: {
						// Play sound.
						AudioManager.Instance.PlaySFX(m_DirtPileDragSFX[Mathf.Clamp(m_SFXIndex++, 0, m_DirtPileDragSFX.Count - 1)]);
					} break;
					case DirtPatch.eDirtPatchEvents.UPDATE_DRAG: {
						// Update the scale of the hole.
						UpdateHoleScale();

						HideHint();
					} break;
					case DirtPatch.eDirtPatchEvents.DRAG_COMPLETE: {
						// Track which objects are done.
						m_DragCompleteDirtPatches.Add((DirtPatch)subject);

						OnMoveDirtToHoleComplete();
					} break;
					case DirtPatch.eDirtPatchEvents.DRAG_INCOMPLETE: {
						ShowHint((DirtPatch)subject, true);
					} break;
				}
			}
		}
	}

	/// <summary>
	/// Checks whether all dirt patches have been dragged into the hole.
	/// </summary>
	protected void OnMoveDirtToHoleComplete()
	{
		// All patches done: play the fill effect; otherwise hint at a remaining patch.
		if (m_DragCompleteDirtPatches.Count >= m_DirtPatches.Count) {
			Telemetry.CandyTree_DragEarth();

			// Play sparkle sound.
			AudioManager.Instance.PlaySFX(m_DirtPileSparkleSFX);

			// Show dirt pile fill effect.
			m_FillHoleAnimation.gameObject.SetActive(true);
			m_FillHoleAnimation.Play();

			// Start a timer before hiding the dirt.
			m_FillHolePuffTimer.Start();
		} else {
			ShowHint();
		}
	}

	/// <summary>
	/// Updates the hole scale.
	/// </summary>
	protected void UpdateHoleScale()
	{
		// Once every patch is done the hole keeps its final scale.
		if (m_DragCompleteDirtPatches.Count == m_DirtPatches.Count) {
			return;
		}
		
		// Example: initial 1.0, end 0.75, two patches gives -0.125 per fully dragged patch.
		float incrementingScale = (END_HOLE_SCALE - m_InitialHoleScale) / m_DirtPatches.Count;
		float totalScale = m_InitialHoleScale;
		
		foreach (DirtPatch dirtPatch in m_DirtPatches) {
			// Sum percent complete.
			totalScale += dirtPatch.PercentComplete * incrementingScale;
		}
		
		m_HoleSprite.transform.localScale = new Vector3(totalScale, totalScale, 1.0f);
	}

	private void ShowHint(bool delayOnStart = true) {
		ShowHint(GetRandomDirtPatchNotDragged(), delayOnStart);
	}

	private void ShowHint(DirtPatch availableDirtPatch, bool delayOnStart) {
		// Null when every patch is done, so no hint is shown.
		if (availableDirtPatch != null) {
			// Show a drag hint from the dirt patch to the hole.
			HintController.Instance.ShowHint(HintController.eHintType.DRAG,
			                              availableDirtPatch.transform,
			                              Vector3.zero,
			                              null,
			                              m_HoleSprite.transform,
			                              true,
			                              false,
			                              5.0f,
			                              false,
			                              true,
			                              delayOnStart);
		}
	}

	private void HideHint() {
		HintController.Instance.StopHint(false);
	}

	private DirtPatch GetRandomDirtPatchNotDragged() {
		List<DirtPatch> availableDirtPatches = new List<DirtPatch>(m_DirtPatches);

		for (int i = availableDirtPatches.Count - 1; i >= 0; i--) {
			if (m_DragCompleteDirtPatches.Contains(availableDirtPatches[i])) {
				availableDirtPatches.Remove(availableDirtPatches[i]);
			}
		}

		if (availableDirtPatches.Count > 0) {
			return availableDirtPatches[UnityEngine.Random.Range(0, availableDirtPatches.Count)];
		} else {
			return null;
		}
	}
}
