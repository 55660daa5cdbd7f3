/*
 * Pools confetti objects and animates them falling through the area of this object's BoxCollider.
 * Start fills a dead pool with inactive instances parented here. While active, Update turns
 * accumulated time into spawns, which move dead pieces to the alive list just above the collider's
 * top at a random x. Each frame every alive piece moves and spins; once wholly below the collider
 * it is deactivated and pooled again. After End, observers are notified when the last alive piece
 * leaves.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class ConfettiMaker : Subject
{
	/// <summary>
	/// When empty, no pieces are ever created and spawning does nothing.
	/// </summary>
	public Confetti[] m_ConfettiPrefabs;
	public const float MIN_POSITION_VELOCITY = 500.0f;
	public const float MAX_POSITION_VELOCITY = 600.0f;
	public const int SPAWN_RATE = 50;
	public const int INITIAL_DEAD_CONFETTI_COUNT = 50;
	public const float MIN_ROTATION_VELOCITY = 30.0f;
	public const float MAX_ROTATION_VELOCITY = 180.0f;
	/// <summary>
	/// Must hold at least one color whenever a piece spawns on a device not reported as low-end,
	/// since one is picked by random index.
	/// </summary>
	public Color[] m_RandomColors;
	public bool m_IsActive = false;
	private BoxCollider m_BoxCollider;
	private float m_LastSpawnTime;
	/// <summary>
	/// Advances only while active; m_LastSpawnTime marks when the last spawn batch ran.
	/// </summary>
	private float m_Time;
	private List<Confetti> m_DeadConfettis = new List<Confetti>();
	private List<Confetti> m_AliveConfettis = new List<Confetti>();

	protected virtual void Start()
	{
		m_BoxCollider = GetComponent<Collider>() as BoxCollider;

		for (int i = 0; i < INITIAL_DEAD_CONFETTI_COUNT; i++)
		{
			FeedDeadConfetti();
		}

		m_LastSpawnTime = m_Time;
	}

	/// <summary>
	/// make all alive confettis move down
	/// </summary>
	protected virtual void Update()
	{
		if (m_IsActive)
		{
			m_Time += Time.deltaTime;

			float delta = m_Time - m_LastSpawnTime;
			// At 50 per second a 0.05 s gap gives 2 pieces and the leftover fraction is dropped
			// when m_LastSpawnTime is reset, while a gap under 0.02 s spawns none and keeps
			// accumulating.
			int numConfettiToSpawn = (int)(delta * SPAWN_RATE);

			if (numConfettiToSpawn > 0)
			{
				for (int i = 0; i < numConfettiToSpawn; i++)
				{
					SpawnConfetti();
				}
				m_LastSpawnTime = m_Time;
			}
		}

		// Walks backwards so RemoveAt does not shift entries not yet visited.
		for (int i = m_AliveConfettis.Count - 1; i >= 0; i--)
		{
			// move
			m_AliveConfettis[i].transform.position += m_AliveConfettis[i].PositionVelocity * Time.deltaTime;

			// rotate
			if (m_AliveConfettis[i].m_UseRotation)
			{
				m_AliveConfettis[i].transform.localEulerAngles += new Vector3(0, 0, m_AliveConfettis[i].RotationVelocity * Time.deltaTime);
			}

			// if went through bottom, move this confetti to dead confetti list
			if (m_AliveConfettis[i].GetComponent<Renderer>().bounds.max.y <= m_BoxCollider.bounds.min.y)
			{
				m_AliveConfettis[i].gameObject.SetActive(false);
				m_DeadConfettis.Add(m_AliveConfettis[i]);
				m_AliveConfettis.RemoveAt(i);

				// Notification only happens on a removal, so End with no alive pieces sends none.
				if (!m_IsActive && m_AliveConfettis.Count <= 0)
				{
					this.NotifyObservers(null);
				}
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		for (int i = 0; i < m_AliveConfettis.Count; i++)
		{
			if (m_AliveConfettis[i] != null)
			{
				Destroy(m_AliveConfettis[i].gameObject);
			}
		}
		m_AliveConfettis.Clear();

		for (int i = 0; i < m_DeadConfettis.Count; i++)
		{
			if (m_DeadConfettis[i] != null)
			{
				Destroy(m_DeadConfettis[i].gameObject);
			}
		}
		m_DeadConfettis.Clear();
	}

	public void Begin()
	{
		m_IsActive = true;
		m_Time = 0.0f;
		m_LastSpawnTime = m_Time;
	}

	public void End()
	{
		// Stops spawning only; alive pieces keep falling in Update until they leave.
		m_IsActive = false;
		m_Time = 0.0f;
		m_LastSpawnTime = m_Time;
	}

	private void FeedDeadConfetti()
	{
		if (m_ConfettiPrefabs.Length > 0)
		{
			Confetti confetti = Instantiate(m_ConfettiPrefabs[Random.Range(0, m_ConfettiPrefabs.Length)]);
			confetti.gameObject.layer = LayerMask.NameToLayer("GUI");
			confetti.transform.parent = transform;
			confetti.transform.localPosition = Vector3.zero;
			confetti.gameObject.SetActive(false);
			m_DeadConfettis.Add(confetti);
		}
	}

	private void SpawnConfetti()
	{
		// The pool grows on demand, so the alive count has no fixed cap.
		if (m_DeadConfettis.Count == 0)
		{
			FeedDeadConfetti();
		}

		if (m_DeadConfettis.Count > 0)
		{
			int randomIndex = Random.Range(0, m_DeadConfettis.Count);
			Confetti newConfetti = m_DeadConfettis[randomIndex];

			// just move straight down
			newConfetti.PositionVelocity = new Vector3(0.0f, -1.0f, 0.0f) * Random.Range(MIN_POSITION_VELOCITY, MAX_POSITION_VELOCITY);

			if ( !HardwareManager.Instance.IsLowEndDevice() )
			{
				newConfetti.GetComponent<Renderer>().material.color = m_RandomColors[Random.Range(0, m_RandomColors.Length)];
			}

			if (newConfetti.m_UseRotation)
			{
				// X and y are zero for 2D world confetti 

				// random initial z location
				newConfetti.transform.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0.0f, 270.0f));

				// random spin direction and velocity
				float direction = Random.Range(0, 2) == 1 ? -1 : 1;
				// Random.Range(0, 2) yields 0 or 1, giving a spin of either sign at 30 to 180
				// degrees per second.
				newConfetti.RotationVelocity = direction * Random.Range(ConfettiMaker.MIN_ROTATION_VELOCITY, ConfettiMaker.MAX_ROTATION_VELOCITY);
			}

			// random initial x position
			float startingX = Random.Range(m_BoxCollider.bounds.min.x, m_BoxCollider.bounds.max.x);
			// Adding the renderer's half-height to the collider top starts the piece above the
			// collider's top edge.
			float startingY = m_BoxCollider.bounds.max.y + newConfetti.GetComponent<Renderer>().bounds.extents.y;
			newConfetti.transform.position = new Vector3(startingX, startingY, this.transform.position.z);

			newConfetti.gameObject.SetActive(true);
			m_DeadConfettis.Remove(newConfetti);
			m_AliveConfettis.Add(newConfetti);
		}
	}
}
