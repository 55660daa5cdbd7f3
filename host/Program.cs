using System;
using System.Globalization;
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

		public static void Main()
		{
			GardenScene.Build();
			Run(0.5f);
			Started();
			Report();
			string line;
			while ((line = Console.ReadLine()) != null)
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
					case "wait": Run(n[0]); break;
					case "quit": return;
					default: Console.WriteLine("commands: tap X Y | drag X1 Y1 X2 Y2 | pinch X1 Y1 X2 Y2 D | wait SECONDS | quit"); continue;
				}
				Report();
			}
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
		/// One frame with these fingers (ids 0, 1...) in this phase.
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
			Input.SetTouches();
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
				string.Join(" ", WorldMap.Entities.EntityManager.Instance.Entities.ConvertAll(e => e.GetType().Name))));
		}

		private static Vector3 MainCameraPosition()
		{
			return GardenScene.MainCamera.transform.position;
		}
	}
}
