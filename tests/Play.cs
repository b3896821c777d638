using APB.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace APB.Tests
{
	/// <summary>Drives the engine stand-in the way the start does: its scenes, keys and frames.</summary>
	public static class Play
	{
		/// <summary>A fresh world with the start's scenes, running the named one.</summary>
		public static void Start(string scene = "TitleScene")
		{
			Host.Reset();
			Scenes.Register();
			Host.LoadScene(scene);
			Host.Step(3);
		}

		public static void Tap(KeyCode key, int frames = 3)
		{
			Host.Press(key);
			Host.Step(frames);
			Host.Release(key);
			Host.Step(frames);
		}

		public static string Scene { get { return SceneManager.GetActiveScene().name; } }
	}
}
