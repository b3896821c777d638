/*
 * When the object is destroyed, spawns every prefab in dropList at its position and rotation. This
 * is skipped during application quit, which a static flag marks for all instances.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATEC.APB.Game
{
	public class ItemDropperNoRate : MonoBehaviour
	{
		[SerializeField]
		private List<GameObject> dropList;

		void OnApplicationQuit()
		{
			isQuitting = true;
		}

		static bool isQuitting;

		void OnDestroy()
		{
			if (!isQuitting)
			{
				foreach (GameObject drop in dropList)
				{
					Instantiate(drop, transform.position, transform.rotation);

				}
			}
		}
	}
}
