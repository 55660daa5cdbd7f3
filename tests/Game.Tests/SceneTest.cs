using System;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts from an empty engine, a fresh save folder and the garden scene as the host
	/// builds it.
	/// </summary>
	public abstract class SceneTest : IDisposable
	{
		/// <param name="seed">The random seed the scene is built with, where a test needs one.</param>
		protected SceneTest(int? seed = null)
		{
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "garden-tests", Guid.NewGuid().ToString("N"));
			Restart();
			PlayerPrefs.DeleteAll();
			if (seed.HasValue)
			{
				UnityEngine.Random.seed = seed.Value;
			}
			Program.Start();
		}

		/// <summary>
		/// What quitting the app does: the scene is gone and so are the game's plain singletons; what
		/// was saved on disk stays.
		/// </summary>
		protected static void Restart()
		{
			string saves = Application.persistentDataPath;
			Engine.Reset();
			Application.persistentDataPath = saves;
			foreach (Type type in typeof(GardenView).Assembly.GetTypes())
			{
				FieldInfo instance = type.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic) ?? type.GetField("s_Instance", BindingFlags.Static | BindingFlags.NonPublic);
				if (instance != null && !type.ContainsGenericParameters)
				{
					instance.SetValue(null, null);
				}
			}
		}

		protected static void Press(Vector3 world)
		{
			Vector2 p = GardenScene.MainCamera.WorldToScreenPoint(world);
			Program.Fingers(TouchPhase.Began, (p.x, p.y));
		}

		protected static void MoveTo(Vector3 from, Vector3 to, int steps = 10)
		{
			for (int i = 1; i <= steps; i++)
			{
				Vector2 p = GardenScene.MainCamera.WorldToScreenPoint(Vector3.Lerp(from, to, (float)i / steps));
				Program.Fingers(TouchPhase.Moved, (p.x, p.y));
			}
		}

		protected static void Release(Vector3 world)
		{
			Vector2 p = GardenScene.MainCamera.WorldToScreenPoint(world);
			Program.Fingers(TouchPhase.Ended, (p.x, p.y));
		}

		public void Dispose()
		{
			// The pause is the game's own state, not the engine's: a view left open keeps it.
			PauseManager.Instance.Resume();
			Restart();
		}
	}
}
