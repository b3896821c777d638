using UnityEngine;

namespace APB.Example
{
	public static partial class Scenes
	{
		static void Level2()
		{
			MainCamera();
			AddSound();
		}
	}
}
