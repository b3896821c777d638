using UnityEngine;

namespace TELRATEC.APB.Game
{
	/// <summary>
	/// This is a utility class for getting or adding the EntityCore component
	/// on GameObjects.
	/// </summary>
	public static class EventExtension
	{
		/// <summary>
		/// This will attempt to get an EntityCore component from the object,
		/// but will add one if it does not exist.
		/// </summary>
		/// <returns>The game object's entity core component.</returns>
		/// <param name="obj">GameObject this extension method is called on</param>
		public static EntityCore GetEntityCore (this GameObject obj)
		{
			// GetComponent on a missing component can return a Unity "fake null" that is not a
			// real C# null, which ?? would pass on; the explicit == null test treats it as missing.
			EntityCore core = obj.GetComponent<EntityCore>();
			if (core == null)
			{
				core = obj.AddComponent<EntityCore>();
			}
			return core;
		}
	}
}
