using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Quatabex.Player
{
    /// <summary>
    /// Plays the Unity player's part: loads a scene, runs a frame after each command and prints what changed.
    /// Commands: "Type.Method [argument]" calls a public method of the scene's component of that type, as a
    /// wired button, field or dropdown would; "object value" types into an input field or sets a toggle on or
    /// off, "object" alone clicks a button; "key Escape" presses a key for a frame; "wait seconds" runs frames.
    /// </summary>
    public class ScenePlayer
    {
        private readonly ScreenWatcher screen = new ScreenWatcher();

        public ScenePlayer()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            PlayerLoop.composeScene = SceneComposer.Compose;
        }

        public void Start(string scene)
        {
            PlayerLoop.quitRequested = false;
            PlayerLoop.LoadScene(scene);
            RunFrames(1);
        }

        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return;
            }
            var words = line.Split(' ');
            string rest = string.Join(" ", words.Skip(1));
            if (words[0] == "wait" && double.TryParse(rest.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
            {
                RunFrames(Math.Max(1, (int)Math.Round(seconds / PlayerLoop.frameTime)));
                return;
            }
            if (words[0] == "key" && Enum.TryParse(rest, out KeyCode key))
            {
                PlayerLoop.PressKey(key);
            }
            else if (!Call(words[0], words.Length > 1 ? rest : null) && !Set(words))
            {
                Console.WriteLine("Unknown command: " + line);
                return;
            }
            RunFrames(1);
        }

        private void RunFrames(int frames)
        {
            string scene = PlayerLoop.activeScene;
            for (int i = 0; i < frames && !PlayerLoop.quitRequested; i++)
            {
                PlayerLoop.Frame();
            }
            if (scene != PlayerLoop.activeScene)
            {
                PlayerLoop.Frame(); // the new scene's first frame
            }
            screen.Changes().ForEach(Console.WriteLine);
        }

        /// <summary>
        /// Calls Type.Method on the scene's component of that type
        /// </summary>
        private static bool Call(string target, string argument)
        {
            int dot = target.IndexOf('.');
            if (dot < 0)
            {
                return false;
            }
            var component = PlayerLoop.SceneObjects().OrderBy(g => !g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())
                .FirstOrDefault(c => c.GetType().Name == target.Substring(0, dot));
            var method = component?.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (method == null)
            {
                return false;
            }
            object[] args = argument == null ? new object[0] : new[] { Convert(argument, method.GetParameters()[0].ParameterType) };
            PlayerLoop.Invoke(() => method.Invoke(component, args));
            return true;
        }

        private static object Convert(string argument, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                return FindObject(argument)?.GetComponent(type);
            }
            if (type == typeof(string))
            {
                return argument;
            }
            return System.Convert.ChangeType(double.Parse(argument.Replace('.', ','), CultureInfo.CurrentCulture), type);
        }

        /// <summary>
        /// Types into an input field, sets a toggle or clicks a button; the object's name may hold spaces
        /// </summary>
        private static bool Set(string[] words)
        {
            for (int n = words.Length; n >= 1; n--)
            {
                var go = FindObject(string.Join(" ", words.Take(n)));
                if (go == null)
                {
                    continue;
                }
                string value = string.Join(" ", words.Skip(n));
                var field = go.GetComponents<InputField>().FirstOrDefault();
                var toggle = go.GetComponents<Toggle>().FirstOrDefault();
                var button = go.GetComponents<Button>().FirstOrDefault();
                if (field != null)
                {
                    field.text = value;
                }
                else if (toggle != null && value.Length > 0)
                {
                    toggle.isOn = value == "on" || value == "true" || value == "1";
                }
                else if (button != null && value.Length == 0)
                {
                    PlayerLoop.Invoke(button.onClick.Invoke);
                }
                else
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        private static GameObject FindObject(string name)
        {
            return PlayerLoop.SceneObjects().Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
        }
    }
}
