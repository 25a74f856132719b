// Stand-in for the StandaloneFileBrowser plugin: instead of a native folder dialog, the folder is
// asked for on the console; it is returned where it exists, else nothing.
using System;
using System.IO;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        public static string[] OpenFolderPanel(string title, string directory, bool multiselect)
        {
            Console.WriteLine("Folder: ");
            var path = Console.ReadLine()?.Trim();
            return !string.IsNullOrEmpty(path) && Directory.Exists(path) ? new[] { path.TrimEnd('/') } : new string[0];
        }
    }
}
