/*
 * Tests DataController's per-user storage of preferences and game slots, and that loading rejects
 * a class its binder does not allow. xUnit builds a new instance for every test, so each one gets
 * a fresh temporary directory set as the working directory in the constructor, and Dispose
 * restores the previous directory and deletes the temporary one with everything saved in it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using TELRATEC.APB.Game.Data;
using Xunit;

namespace APB.Tests
{
	/// <summary>DataController keeps its files under the working directory: each test runs in a temporary one.</summary>
	public class DataTests : IDisposable
	{
		readonly string previous = Directory.GetCurrentDirectory();
		/// <summary>
		/// Field initializers run before the constructor body, so the previous directory is
		/// captured and the temporary one created before the switch.
		/// </summary>
		readonly string temp = Directory.CreateTempSubdirectory("apb-data").FullName;
		/// <summary>
		/// The controller is created before the working directory changes, yet its Path is expected
		/// under temp.
		/// </summary>
		readonly DataController data = new DataController();

		public DataTests() { Directory.SetCurrentDirectory(temp); }

		public void Dispose()
		{
			Directory.SetCurrentDirectory(previous);
			// Deleting recursively removes the whole bin tree the controller wrote.
			Directory.Delete(temp, true);
		}

		[Fact]
		public void AUserHasPrefsAndGamesPerSlotAndLevelUntilDeleted()
		{
			data.CreateUser("ann");
			Assert.Equal(Path.Combine(temp, "bin"), data.Path);
			Assert.True(Directory.Exists(Path.Combine(temp, "bin", "ann", "saves")));
			var defaults = data.LoadUserPreferences("ann");
			// Fresh preferences hold two arrays: four display values and a fifth compared by its
			// name, then three unsigned audio levels.
			Assert.Equal(new object[] { 480u, 640u, false, false }, ((object[])defaults[0])[..4]);
			Assert.Equal("oneX", ((object[])defaults[0])[4].ToString());
			Assert.Equal(new object[] { 100u, 80u, 80u }, defaults[1]);
			data.SaveUserPreferences("ann", new object[] { "fast", 3 });
			// Saving replaces the whole preference array, and loading returns exactly what was
			// saved.
			Assert.Equal(new object[] { "fast", 3 }, data.LoadUserPreferences("ann"));

			data.CreateNewGame("ann", 1);
			Assert.Empty(data.LoadGameData("ann", 1));
			data.SaveLevelData("ann", 1, 2, "boss");
			data.SaveLevelData("ann", 1, 0, 7);
			// Saving level 2 and then level 0 grows the slot to three entries, with null at the
			// unsaved index 1.
			Assert.Equal(new object[] { 7, null, "boss" }, data.LoadGameData("ann", 1));
			data.SaveGameData("ann", 2, new object[] { "other" });
			data.CopyGameData("ann", 1, 2);
			// Copying overwrites whatever slot 2 held.
			Assert.Equal(new object[] { 7, null, "boss" }, data.LoadGameData("ann", 2));

			data.DeleteGameData("ann", 1);
			Assert.Empty(data.LoadGameData("ann", 1));
			Assert.Equal(3, data.LoadGameData("ann", 2).Length);
			data.DeleteUserPreferences("ann");
			// Deleted preferences load as an empty array rather than throwing.
			Assert.Empty(data.LoadUserPreferences("ann"));
			data.DeleteUser("ann");
			Assert.False(Directory.Exists(Path.Combine(temp, "bin", "ann")));
		}

		[Fact]
		public void LoadingRefusesClassesTheBinderDoesNotAllow()
		{
			data.CreateUser("bob");
			data.SaveUserPreferences("bob", new object[] { new UserAudioPrefs() });
			// UserAudioPrefs saves without complaint, but loading it throws
			// SerializationException.
			Assert.Throws<SerializationException>(() => data.LoadUserPreferences("bob"));
		}
	}
}
