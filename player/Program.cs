using System;
using UnityEngine;

namespace Quatabex.Player
{
    /// <summary>
    /// Starts the StartingScene, or the scene named on the command line, and takes one command a line
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var player = new ScenePlayer();
            player.Start(args.Length > 0 ? args[0] : "StartingScene");
            string line;
            while (!PlayerLoop.quitRequested && (line = Console.ReadLine()) != null)
            {
                player.Execute(line);
            }
        }
    }
}
