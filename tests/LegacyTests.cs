#pragma warning disable 612, 618
using System.Collections.Generic;
using System.Linq;
using APBLegacyPrototype;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Legacy;
using TELRATEC.APB.Game.Prototype;
using UnityEngine;
using Xunit;

namespace APB.Tests
{
	/// <summary>The older scripts (global, APBLegacyPrototype, Game.Legacy, Game.Prototype) wired by messages and names.</summary>
	public class LegacyTests
	{
		static int Shown(string bar) { return GameObject.Find(bar).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }

		static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

		/// <summary>An object at (x, y) with a trigger box and the given components.</summary>
		static GameObject Box(string name, float x, float y, params System.Type[] components)
		{
			var g = new GameObject(name);
			g.transform.position = new Vector3(x, y);
			g.AddComponent<BoxCollider2D>().isTrigger = true;
			foreach (var t in components) g.AddComponent(t);
			return g;
		}

		static life Life(string name, float x, float y, int health, int damage = 1)
		{
			var l = Box(name, x, y, typeof(Rigidbody2D), typeof(life)).GetComponent<life>();
			l.health = health;
			l.damage = damage;
			return l;
		}

		[Fact]
		public void LegacyLevelShowsHitsHeartsDeathsAndPickups()
		{
			Play.Start("LegacyLevel");
			var zenith = GameObject.Find("Zenith").GetComponent<life>();
			Assert.Equal("Train", zenith.transform.parent.name);
			Assert.Equal("Train", GameObject.Find("Swarm").transform.parent.name);
			Assert.Equal(4, Shown("Hearts"));

			// X held under the hive: three shots bring its 3 hearts down.
			Host.RunFor(0.3f);
			Host.Press(KeyCode.X);
			Host.RunFor(1.3f);
			Host.Release(KeyCode.X);
			Assert.False(GameObject.Find("Hive"));
			Host.RunFor(4f);

			// Health +1, acid -1, bee -1 (the second bee glances); the last bee takes its swarm along.
			Assert.Equal(3, zenith.health);
			Assert.Equal(3, Shown("Hearts"));
			Assert.Equal(2, Shown("Bombs"));
			foreach (var gone in new[] { "Swarm", "Popper", "Health", "Bomb", "Magic" }) Assert.False(GameObject.Find(gone), gone);
			Assert.Equal(1f, GameObject.Find("Level").GetComponent<Animator>().speed);
			Assert.Empty(Host.Exceptions);
		}
	}
}
