using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace TELRATEC.APB.Game.Data {
	/// <summary>
	/// Saves and loads user data on the local disk, such as the video and audio preferences of each user.
	/// </summary>
	public class DataController : IDataController {

		/// <summary>
		/// The folder is relative to the process working directory, so it moves if the game is
		/// started from somewhere else.
		/// </summary>
		public string Path {
			get {
				return Directory.GetCurrentDirectory() + "/bin";
			}
		}

		public void SaveUserPreferences (string userName, object[] userPrefs) {
			// The user folder must already exist, because File.Create does not create missing
			// directories.
			String filePath = Path + "/"+ userName + "/userPrefs.dat";
			Save(filePath, userPrefs);
		}

		public object[] LoadUserPreferences (string userName) {
			String filePath = Path + "/"+ userName + "/userPrefs.dat";
			return Load(filePath);
		}

		public void SaveGameData (string userName, int game, object[] levels) {
			Save(gamePath(userName, game), levels);
		}

		/// <summary>
		/// Loads the game, sets the level (growing the game to hold it) and saves the game again.
		/// </summary>
		public void SaveLevelData (string userName, int game, int levelID, object levelData) {
			object[] levels = LoadGameData(userName, game);
			if (levels.Length <= levelID) {
				Array.Resize(ref levels, levelID + 1);
			}
			levels[levelID] = levelData;
			SaveGameData(userName, game, levels);
		}

		public object[] LoadGameData (string userName, int game) {
			return Load(gamePath(userName, game));
		}

		public void CreateNewGame (string userName, int game) {
			SaveGameData(userName, game, new object[0]);
		}

		public void DeleteGameData (string userName, int game) {
			File.Delete(gamePath(userName, game));
		}

		public void DeleteUserPreferences (string userName) {
			File.Delete(Path + "/"+ userName + "/userPrefs.dat");
		}

		public void CopyGameData (string userName, int gameOld, int gameNew) {
			File.Copy(gamePath(userName, gameOld), gamePath(userName, gameNew), true);
		}

		public void CreateUser (string userName) {
			setupUser(userName);
		}

		public void DeleteUser (string userName) {
			Directory.Delete(Path + "/"+ userName, true);
		}

		/// <summary>
		/// Each game of a user is one file in the user's saves folder.
		/// </summary>
		private String gamePath (string userName, int game) {
			return Path + "/"+ userName + "/saves/game" + game + ".dat";
		}

		/// <summary>
		/// This sets up a user and its preferences with default values.
		/// </summary>
		/// <param name="userName">User name.</param>
		private void setupUser(String userName){
			UserVideoPrefs vidPrefs = new UserVideoPrefs();
			UserAudioPrefs audPrefs = new UserAudioPrefs();
			String userPath = Path + "/"+ userName; 
			//create the saves directory of the user
			Directory.CreateDirectory(userPath + "/saves");
			//save the user prefs
			Save(userPath + "/userPrefs.dat", new object[] { vidPrefs.getUserVideoPrefs(), audPrefs.getUserAudioPrefs() });
		}

		/// <summary>
		/// File.Create truncates an existing file, so each save replaces the previous content
		/// completely.
		/// </summary>
		private void Save (string filePath, object[] saveData) {
			BinaryFormatter bf = new BinaryFormatter();
			FileStream fileStream = File.Create (filePath);
			bf.Serialize(fileStream, saveData);
			fileStream.Close ();
		}

		private object[] Load(string filePath) {
			FileStream fileStream;
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new PrefsBinder();
			try {
				fileStream = File.Open(filePath, FileMode.Open);
			} catch (FileNotFoundException e) {
				Console.WriteLine(e);
				// A missing file yields an empty array rather than null, so callers must check
				// Length before indexing.
				return new object[0] { };
			}
			// A type refused by PrefsBinder makes Deserialize throw SerializationException. The
			// stream stays open in that case, because the Close below is skipped.
			object[] data = (object[])bf.Deserialize(fileStream);
			fileStream.Close();
			return data;
		}

		/// <summary>
		/// Only lets the simple preference values be read back from a file.
		/// </summary>
		private sealed class PrefsBinder : SerializationBinder {
			/// <summary>
			/// Only object[], string, primitives and enums declared in this assembly are accepted.
			/// For example, the boxed uint and bool values written by the prefs classes pass this
			/// check.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName) {
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null) {
					// This falls back to a lookup by name in this assembly when the
					// assembly-qualified lookup fails.
					type = typeof(DataController).Assembly.GetType(typeName);
				}
				if (type != null && (type == typeof(object[]) || type == typeof(string) || type.IsPrimitive
					|| (type.IsEnum && type.Assembly == typeof(DataController).Assembly))) {
					return type;
				}
				throw new SerializationException("Type not allowed: " + typeName);
			}
		}
	}
}
