using System;
using System.IO;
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
		protected SceneTest()
		{
			Engine.Reset();
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "garden-tests", Guid.NewGuid().ToString("N"));
			PlayerPrefs.DeleteAll();
			GardenScene.Build();
			Program.Run(0.5f);
		}

		public void Dispose()
		{
			Engine.Reset();
		}
	}
}
