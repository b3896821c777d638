using UnityEngine; //Debug

//Create directory file
using System.IO;

using System.Text.RegularExpressions; //Regex
using System.Text; //BinaryEncoding

using System.Runtime.Serialization.Formatters.Binary; //File Stream
using System.Security.Cryptography; //Encryptation

namespace TELRATEC.APB.Game.Data
{
    /// <summary>
    /// Contract for persisting per-user data on disc. Preferences are keyed by user name alone,
    /// while level data is keyed by user name plus a game number, so several numbered games can
    /// exist side by side under one user. Preferences and game contents are passed as untyped
    /// object arrays, so the caller and the implementation must agree on what each index holds and
    /// in what order. Copying takes two game numbers of the same user, with gameOld as the source
    /// and gameNew as the destination. Delete calls are split into game data, preferences and the
    /// whole user, so removing one game leaves that user's preferences in place.
    /// </summary>
    public interface IDataController
    {
        /// <summary>
        /// Get the Path of the application
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Save the user preferences on disc
        /// </summary>
        /// <param name="userName">The name of the user</param>
        /// <param name="userPrefs">A vector containing all this user's preferences</param>
        void SaveUserPreferences(string userName, object[] userPrefs);

        /// <summary>
        /// Save the game data on disc
        /// </summary>
        /// <param name="userName">The name of the user</param>
        /// <param name="game">The number of the game</param>
        /// <param name="levels">A vector conatining level data of this game, all its levels</param>
        void SaveGameData(string userName, int game, object[] levels);

        /// <summary>
        /// Save a specific level of a game on disc
        /// </summary>
        /// <param name="userName">The name of the user</param>
        /// <param name="game">The number of the game</param>
        /// <param name="levelID">The ID of the room in the game</param>
        /// <param name="levelData">The data of the level to save</param>
        void SaveLevelData(string userName, int game, int levelID, object levelData);

        /// <summary>
        /// Load user preferences of the user on disc
        /// </summary>
        /// <param name="userName">The name of the user</param>
        /// <returns>The vector with user preferences</returns>
        object[] LoadUserPreferences(string userName);

        /// <summary>
        /// Load the game data of the user on disc
        /// </summary>
        /// <param name="userName">The name of the user</param>
        /// <param name="game">The number of the game</param>
        /// <returns>The vector with the data of the games</returns>
        object[] LoadGameData(string userName, int game);

        /// <summary>
        /// Create a new game for the user
        /// </summary>
        /// <param name="userName">The name of the user</param>
        /// <param name="game">The number of the game</param>
        void CreateNewGame(string userName, int game);

        /// <summary>
        /// Delete game data for a specific user on disc
        /// </summary>
        /// <param name="userName">The name of the user</param>
        /// <param name="game">The number of the game</param>
        void DeleteGameData(string userName, int game);

        /// <summary>
        /// Delete user preferences on disc
        /// </summary>
        /// <param name="userName">The name of the user</param>
        void DeleteUserPreferences(string userName);

        /// <summary>
        /// Copy game data from a user in a specific game ID to another game ID
        /// </summary>
        /// <param name="userName">The name of the user</param>
        /// <param name="gameOld">The ID of the game where the game data will be copied</param>
        /// <param name="gameNew">The ID of the game that will receive a copy of game data</param>
        void CopyGameData(string userName, int gameOld, int gameNew);

        /// <summary>
        /// Create a user.
        /// </summary>
        /// <param name="userName">The name of the user</param>
        void CreateUser(string userName);

        /// <summary>
        /// Delete a user.
        /// </summary>
        /// <param name="userName">The name of the user</param>
        void DeleteUser(string userName);
    }
}
