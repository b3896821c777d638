// The level's HUD, lives and exit: the host's part (objects, components, inspector values), to be
// called from a level's builder after its player exists.
using System.Collections.Generic;
using System.Linq;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Prototype;
using TELRATEC.APB.Game.UI;
using TELRATEC.APB.Menu;
using UnityEngine;
using UnityEngine.UI;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]

namespace APB.Example
{
	public static partial class Scenes
	{
		static GameObject Child(GameObject parent, string name)
		{
			var child = new GameObject(name);
			child.transform.SetParent(parent.transform);
			return child;
		}

		/// <summary>The canvas: APBUIHub over the top bar, hearts and bomb count; the lives; the pause menu.</summary>
		internal static void AddHud()
		{
			var hud = new GameObject("HUD");
			hud.AddComponent<Canvas>();
			var toggler = hud.AddComponent<PauseToggler>();
			var topBar = Child(hud, "UITopBar");
			topBar.transform.localPosition = new Vector3(0, 255, 0);
			Child(topBar, "Text").AddComponent<Text>();
			Child(topBar, "Slider").AddComponent<Slider>();
			topBar.AddComponent<APBUITopBar>();
			var hearts = Child(hud, "Hearts").AddComponent<APBUIHeartContainers>();
			for (int i = 1; i <= 10; i++) hearts.hearts.Add(Child(hearts.gameObject, "Heart " + i));
			var spell = Child(hud, "Bombs").AddComponent<APBUISpellScript>();
			spell.spellText = Child(spell.gameObject, "Count").AddComponent<Text>();
			var lives = Child(hud, "Lives");
			lives.AddComponent<Text>();
			lives.AddComponent<APBUILivesCounter>();
			hud.AddComponent<APBUIHub>();

			var pause = Child(hud, "Pause Menu");
			pause.SetActive(false);
			toggler.pauseMenuMain = Child(pause, "Main");
			Child(pause, "Options").SetActive(false);
			toggler.pauseMenu = pause;
		}

		/// <summary>The train the players ride: Respawn makes a new player from the prefab while lives remain.</summary>
		internal static void AddTrain(GameObject playerPrefab)
		{
			var train = new GameObject("Train") { tag = "Train" };
			var respawn = train.AddComponent<Respawn>();
			respawn.respawnObject = playerPrefab;
			respawn.lives = 3;
		}

		/// <summary>The level's end: a trigger that fades out, shows the loading screen and loads the next level.</summary>
		internal static void AddLevelExit()
		{
			var exit = new GameObject("Level Exit");
			exit.transform.position = new Vector3(6, 0, 0);
			var area = exit.AddComponent<BoxCollider2D>();
			area.isTrigger = true;
			area.size = new Vector2(1, 10);
			var loader = exit.AddComponent<LevelLoadingScript>();
			loader.attachedtoTrigger = true;
			loader.levelName = Levels[1];
			loader.fadeDuration = 1;
			loader.fadeDelay = 0.5f;
			loader.loadingScreenObject = new GameObject("Loading Screen");
			loader.loadingScreenObject.AddComponent<Text>().text = "Loading...";
			loader.loadingScreenObject.SetActive(false);
		}

		static string screen = "";

		/// <summary>The start's view of the screen: prints the HUD, the pause menu, the fade and the loading screen when they change.</summary>
		internal static void PrintScreen()
		{
			var shown = new List<string>();
			foreach (var name in new[] { "Score", "Shot Type", "Lives", "Bombs" })
			{
				var text = GameObject.Find(name)?.GetComponentInChildren<Text>();
				if (text) shown.Add(name.ToLower() + " " + text.text);
			}
			var hearts = Object.FindObjectOfType<APBUIHeartContainers>();
			if (hearts) shown.Add("hearts " + hearts.hearts.Count(h => h && h.activeSelf));
			var legacyHearts = Object.FindObjectOfType<heartsUI>();
			if (legacyHearts) shown.Add("hearts " + legacyHearts.heartAmmo.Count(h => h && h.activeSelf));
			var legacyBombs = Object.FindObjectOfType<bombsUI>();
			if (legacyBombs) shown.Add("bombs " + legacyBombs.bombAmmo.Count(b => b && b.activeSelf));
			foreach (var name in new[] { "Pause Menu", "Loading Screen" })
				if (GameObject.Find(name)) shown.Add(name.ToLower());
			if (CameraFade.IsFading || CameraFade.CurrentColor.a > 0) shown.Add(CameraFade.IsFading ? "fading to black" : "black");
			var line = string.Join(", ", shown);
			if (line != screen) Debug.Log(Time.time + ": Screen: " + line);
			screen = line;
		}

		internal static MenuController Panel(string name, int menuType, bool looped, params Vector2[] items)
		{
			var panel = new GameObject(name);
			panel.AddComponent<Menu>().MenuName = name;
			for (int i = 0; i < items.Length; i++)
				Child(panel, name + " " + (i + 1)).AddComponent<Selectable>().transform.position = items[i];
			var controller = panel.AddComponent<MenuController>();
			Host.Set(controller, "menuType", menuType);
			Host.Set(controller, "isLooped", looped);
			return controller;
		}

		/// <summary>The menu panels MenuCore loads additively: the main list, the options row, the stage grid (its last row one short).</summary>
		static void Menus()
		{
			var main = Panel("Main", 1, true, new Vector2(0, -1), new Vector2(0, 0), new Vector2(0, 1)).gameObject;
			var anim = main.AddComponent<MenuAnimScript>();
			var animator = main.AddComponent<Animator>();
			anim.SpawnAnimEvent.AddListener(() => animator.SetTrigger("Spawn"));
			anim.AcceptEvent.AddListener(() => animator.SetTrigger("Accept"));
			anim.BackEvent.AddListener(() => animator.SetTrigger("Back"));
			var tutorial = main.AddComponent<TemporaryTutorialScript>();
			tutorial.acceptPressed.AddListener(anim.AcceptAnim);
			tutorial.backPressed.AddListener(anim.BackAnim);
			Panel("Options", 0, false, new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 0));
			var stages = new Vector2[8];
			for (int i = 0; i < 8; i++) stages[i] = new Vector2(i % 3, -(i / 3));
			Panel("Stages", 2, true, stages);
		}
	}
}
