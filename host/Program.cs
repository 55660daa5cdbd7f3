using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The start: does Unity's part. Builds the garden scene, runs the frame loop and feeds the
	/// touches read from standard input.
	/// </summary>
	public static class Program
	{
		public const float FRAME = 1f / 30f;

		/// <summary>
		/// Where the held finger (id 0) stands, between down and up.
		/// </summary>
		private static Vector2? s_Held;

		public static void Main()
		{
			AudioSource.Started = clip => Console.WriteLine("plays " + clip.name);
			Start();
			Started();
			Report();
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				float[] n = Array.ConvertAll(words[1..], w => float.Parse(w, CultureInfo.InvariantCulture));
				switch (words[0])
				{
					case "tap": Tap(n[0], n[1]); break;
					case "drag": Drag(n[0], n[1], n[2], n[3]); break;
					case "pinch": Pinch(n[0], n[1], n[2], n[3], n[4]); break;
					case "down": Down(n[0], n[1]); break;
					case "move": Move(n[0], n[1]); break;
					case "up": Up(); break;
					case "wait": Run(n[0]); break;
					case "pause": Engine.SetApplicationPaused(true); break;
					case "resume": Engine.SetApplicationPaused(false); break;
					case "look": Look(); continue;
					default: Console.WriteLine("commands: tap X Y | drag X1 Y1 X2 Y2 | pinch X1 Y1 X2 Y2 D | down X Y | move X Y | up | wait SECONDS | pause | resume | look | quit"); continue;
				}
				Report();
			}
			// Leaving the app, as a phone does: it goes to the background first.
			Engine.SetApplicationPaused(true);
		}

		/// <summary>
		/// The app's start: the save is loaded once, as the splash scene before the garden would,
		/// then the garden scene is built and runs for half a second.
		/// </summary>
		public static void Start()
		{
			PersistentData.DataManager.Instance.Initialize();
			GardenScene.Build();
			Run(0.5f);
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += FRAME)
			{
				Engine.Step(FRAME);
			}
		}

		public static void Tap(float x, float y)
		{
			Fingers(TouchPhase.Began, (x, y));
			Fingers(TouchPhase.Ended, (x, y));
			Run(0.1f);
		}

		public static void Drag(float x1, float y1, float x2, float y2, int steps = 10)
		{
			Fingers(TouchPhase.Began, (x1, y1));
			for (int i = 1; i <= steps; i++)
			{
				Fingers(TouchPhase.Moved, (x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps));
			}
			Fingers(TouchPhase.Ended, (x2, y2));
			Run(0.1f);
		}

		/// <summary>
		/// The finger touches down and stays there, held still, until it moves or lifts.
		/// </summary>
		public static void Down(float x, float y)
		{
			Fingers(TouchPhase.Began, (x, y));
			s_Held = new Vector2(x, y);
			Run(0.1f);
		}

		public static void Move(float x, float y, int steps = 10)
		{
			if (s_Held is Vector2 from)
			{
				for (int i = 1; i <= steps; i++)
				{
					Fingers(TouchPhase.Moved, (from.x + (x - from.x) * i / steps, from.y + (y - from.y) * i / steps));
				}
				s_Held = new Vector2(x, y);
				Run(0.1f);
			}
		}

		public static void Up()
		{
			if (s_Held is Vector2 at)
			{
				s_Held = null;
				Fingers(TouchPhase.Ended, (at.x, at.y));
				Run(0.1f);
			}
		}

		/// <summary>
		/// Two fingers at the two points, moved apart (or together, when d is negative) by d each.
		/// </summary>
		public static void Pinch(float x1, float y1, float x2, float y2, float d, int steps = 10)
		{
			Vector2 a = new Vector2(x1, y1), b = new Vector2(x2, y2);
			Vector2 away = (b - a).normalized;
			Fingers(TouchPhase.Began, (a.x, a.y), (b.x, b.y));
			for (int i = 1; i <= steps; i++)
			{
				Vector2 da = a - away * (d * i / steps), db = b + away * (d * i / steps);
				Fingers(TouchPhase.Moved, (da.x, da.y), (db.x, db.y));
			}
			Vector2 ea = a - away * d, eb = b + away * d;
			Fingers(TouchPhase.Ended, (ea.x, ea.y), (eb.x, eb.y));
			Run(0.1f);
		}

		/// <summary>
		/// One frame with these fingers (ids 0, 1...) in this phase; then the held finger, if any, stays
		/// still (TouchPhase.Stationary) in the frames that follow.
		/// </summary>
		public static void Fingers(TouchPhase phase, params (float x, float y)[] points)
		{
			Touch[] touches = new Touch[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				touches[i] = new Touch { fingerId = i, position = new Vector2(points[i].x, points[i].y), phase = phase, deltaTime = FRAME };
			}
			Input.SetTouches(touches);
			Engine.Step(FRAME);
			Input.SetTouches(s_Held is Vector2 held ? new[] { new Touch { fingerId = 0, position = held, phase = TouchPhase.Stationary, deltaTime = FRAME } } : new Touch[0]);
		}

		/// <summary>
		/// What the garden's start did.
		/// </summary>
		private static void Started()
		{
			var garden = WorldMap.Grid.GardenManager.Instance;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
				"garden started: {0} extensions, {1} entities, {2} clouds, camera bound {3}x{4}, music {5}, view {6}",
				garden.NumberGardenExtensions, WorldMap.Entities.EntityManager.Instance.Entities.Count, garden.CloudManager.Clouds.Count,
				WorldMap.Camera.CameraManager.Instance.CameraBound.width, WorldMap.Camera.CameraManager.Instance.CameraBound.height,
				Wiring.Get<string>(AudioManager.Instance, "m_CurrentMusicName"),
				FlowManager.IsInstanceNull || FlowManager.Instance.CurrentView == null ? "none" : FlowManager.Instance.CurrentView.name));
		}

		private static void Report()
		{
			Vector3 position = MainCameraPosition();
			WorldMap.Entities.State touchState = WorldMap.Touch.TouchManager.Instance.Context.CurrentState;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera {0:0.#} {1:0.#} zoom {2:0.#} | touch {3} | view {4} | entities {5}",
				position.x, position.y, GardenScene.MainCamera.orthographicSize, touchState != null ? touchState.StateId : "none",
				FlowManager.Instance.CurrentView != null ? FlowManager.Instance.CurrentView.name : "none",
				string.Join(", ", WorldMap.Entities.EntityManager.Instance.Entities.ConvertAll(e =>
					e.GetType().Name + " " + Pixels(GardenScene.MainCamera.WorldToScreenPoint(e.transform.position)) + State(e.gameObject)))));
		}

		/// <summary>
		/// What a finger can touch on the screen now: each enabled collider of an active object that
		/// takes touches (an enabled touch handler, or a garden entity's touchable) and that the garden
		/// or GUI camera draws, at the middle of its part inside the screen, with the sprite and the
		/// state of a state machine on it.
		/// </summary>
		private static void Look()
		{
			List<(GameObject go, Bounds bounds)> colliders = new List<(GameObject, Bounds)>();
			foreach (Collider collider in UnityEngine.Object.FindObjectsOfType<Collider>())
			{
				if (collider.enabled)
				{
					colliders.Add((collider.gameObject, collider.bounds));
				}
			}
			foreach (Collider2D collider in UnityEngine.Object.FindObjectsOfType<Collider2D>())
			{
				if (collider.enabled)
				{
					colliders.Add((collider.gameObject, collider.bounds));
				}
			}
			// The open view's backdrop takes every touch that would reach what lies behind it: the
			// garden and the views it opened over.
			float front = colliders.Where(c => c.go.name == "Backdrop").Select(c => c.bounds.max.z).DefaultIfEmpty(float.MaxValue).Min();
			UnityEngine.Camera[] cameras = front < float.MaxValue ? new[] { GardenScene.GUICamera } : new[] { GardenScene.MainCamera, GardenScene.GUICamera };
			foreach (var (go, bounds) in colliders.Where(c => TakesTouches(c.go) && c.bounds.min.z <= front))
			{
				foreach (UnityEngine.Camera camera in cameras)
				{
					if (!camera.isActiveAndEnabled || (camera.cullingMask & (1 << go.layer)) == 0)
					{
						continue;
					}
					Vector3 min = camera.WorldToScreenPoint(bounds.min), max = camera.WorldToScreenPoint(bounds.max);
					min = Vector3.Max(min, Vector3.zero);
					max = Vector3.Min(max, new Vector3(Screen.width, Screen.height));
					if (min.x < max.x && min.y < max.y)
					{
						AlriLix sprite = On<AlriLix>(go).FirstOrDefault(s => s.SpriteName != "");
						Console.WriteLine(go.name + " " + Pixels((min + max) / 2) + (sprite != null ? " " + sprite.SpriteName : "") + State(go));
					}
				}
			}
		}

		private static bool TakesTouches(GameObject go)
		{
			return go.GetComponent<WorldMap.Entities.Components.Touchable>() != null
				|| go.GetComponents<MonoBehaviour>().Any(b => b is ITouchable && b.isActiveAndEnabled && !(b is UIButton button && !button.m_IsEnabled));
		}

		private static string Pixels(Vector3 screen)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0}", screen.x, screen.y);
		}

		/// <summary>
		/// The current state of the first state machine on the object, if any.
		/// </summary>
		private static string State(GameObject go)
		{
			WorldMap.Entities.Context context = On<WorldMap.Entities.Context>(go).FirstOrDefault(c => c.CurrentState != null);
			return context != null ? " " + context.CurrentState.StateId : "";
		}

		/// <summary>
		/// The components on the object or under it, short of a child that a finger touches on its
		/// own (one with a collider).
		/// </summary>
		private static IEnumerable<T> On<T>(GameObject go) where T : Component
		{
			foreach (T component in go.GetComponentsInChildren<T>())
			{
				Transform owner = component.transform;
				while (owner != go.transform && owner.GetComponent<Collider>() == null && owner.GetComponent<Collider2D>() == null)
				{
					owner = owner.parent;
				}
				if (owner == go.transform)
				{
					yield return component;
				}
			}
		}

		private static Vector3 MainCameraPosition()
		{
			return GardenScene.MainCamera.transform.position;
		}
	}
}
