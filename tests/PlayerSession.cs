/*
 * Starts a named scene in a ScenePlayer with Unity's persistent data path set to a given or new
 * temporary folder, and captures all Console output while the session lives. Run feeds typed
 * commands to the player and returns only the text they added. Dispose puts back the earlier
 * console writer and deletes the folder only if the session made it. Sessions swap process-wide
 * state, so they rely on test parallelization being turned off.
 */
using System;
using System.IO;
using Quatabex.Application;
using Quatabex.Player;
using UnityEngine;

namespace Quatabex.Tests
{
    /// <summary>A scene started by the player, with its own data folder, as a user would type into it.</summary>
    public sealed class PlayerSession : IDisposable
    {
        /// <summary>
        /// Read when the field is initialized, before the constructor redirects Console, so Dispose
        /// can restore it.
        /// </summary>
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();
        private readonly ScenePlayer player;

        /// <summary>
        /// True only when no folder was passed in, so a caller's folder is never deleted.
        /// </summary>
        private readonly bool ownFolder;

        public PlayerSession(string scene, string dataFolder = null)
        {
            ownFolder = dataFolder == null;
            DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("quatabex").FullName;
            // Set before Start so the started scene already sees this path.
            UnityEngine.Application.persistentDataPath = DataFolder;
            // Redirected before Start so lines printed during scene startup also show up in
            // Output.
            Console.SetOut(output);
            player = new ScenePlayer();
            player.Start(scene);
        }

        public string DataFolder { get; }
        public string Output => output.ToString();
        public CubeSimApplication App => UnityEngine.Object.FindObjectOfType<CubeSimApplication>();

        /// <summary>Runs the commands and returns what they printed.</summary>
        public string Run(params string[] commands)
        {
            // If 120 characters were already captured, only the text from index 120 on is
            // returned, so earlier output is left out.
            int start = output.GetStringBuilder().Length;
            foreach (var command in commands)
            {
                player.Execute(command);
            }
            return output.ToString().Substring(start);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            if (ownFolder)
            {
                Directory.Delete(DataFolder, true);
            }
        }
    }
}
