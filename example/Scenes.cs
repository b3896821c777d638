// The host's part of the start: each scene is code that creates the project's components and sets
// their inspector values, as the engine's scene files would. Behaviour lives in src/ and stubs/.
using TELRATEC.APB.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace APB.Example
{
	public static partial class Scenes
	{
		public static readonly string[] Levels = { "Level1", "Level2", "Level3" };

		/// <summary>Registers every scene in build order: the title, the level select, the levels.</summary>
		public static void Register()
		{
			Host.AddScene("TitleScene", Title);
			Host.AddScene("LevelSelectScene", LevelSelect);
			Host.AddScene(Levels[0], Level1);
			Host.AddScene(Levels[1], Level2);
			Host.AddScene(Levels[2], Level3);
			Host.AddScene("Menus", Menus);
			Host.AddScene("LegacyLevel", LegacyLevel);
		}

		internal static void MainCamera()
		{
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.transform.position = new Vector3(0, 0, -10);
			camera.AddComponent<Camera>();
		}

		static void Title()
		{
			MainCamera();
			var title = new GameObject("Title");
			title.AddComponent<TitleScreenController>().LevelSelectScene = "LevelSelectScene";
		}

		static void LevelSelect()
		{
			MainCamera();
			var events = new GameObject("EventSystem").AddComponent<EventSystem>();
			var menu = new GameObject("Level Select");
			for (int i = 1; i <= 3; i++)
			{
				var button = new GameObject("Level " + i) { tag = "Button" + i };
				button.transform.SetParent(menu.transform);
				button.AddComponent<Selectable>();
			}
			var select = menu.AddComponent<LevelSelectController>();
			Host.Set(select, "eventSystem", events);
			Host.Set(select, "timeBetweenNavigationMoves", 0.25f);
			select.level1Scene = Levels[0];
			select.level2Scene = Levels[1];
			select.level3Scene = Levels[2];
		}
	}
}
