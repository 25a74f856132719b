using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Quatabex.Player
{
    /// <summary>
    /// Plays the Unity player's part: loads a scene, runs each command in a frame and prints what changed.
    /// Commands: "Type.Method [argument]" calls a public method of the scene's component of that type, as a
    /// wired button, field or dropdown would; "object value" types into an input field or sets a toggle on or
    /// off, "object" alone clicks a button ("parent/object" names one of several objects of one name);
    /// "key Escape" presses a key for a frame; "wait seconds" runs frames.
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
            Action input = null;
            if (words[0] == "key" && Enum.TryParse(rest, out KeyCode key))
            {
                PlayerLoop.PressKey(key);
            }
            else if ((input = Call(words[0], words.Length > 1 ? rest : null) ?? Set(words)) == null)
            {
                Console.WriteLine("Unknown command: " + line);
                return;
            }
            RunFrames(2, input); // the command's frame, then the next one, where what it started goes on
        }

        private void RunFrames(int frames, Action input = null)
        {
            string scene = PlayerLoop.activeScene;
            for (int i = 0; i < frames && !PlayerLoop.quitRequested; i++)
            {
                PlayerLoop.Frame(i == 0 ? input : null);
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
        private static Action Call(string target, string argument)
        {
            int dot = target.IndexOf('.');
            if (dot < 0)
            {
                return null;
            }
            var component = PlayerLoop.SceneObjects().OrderBy(g => !g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())
                .FirstOrDefault(c => c.GetType().Name == target.Substring(0, dot));
            var method = component?.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (method == null)
            {
                return null;
            }
            return () => method.Invoke(component, argument == null ? new object[0] : new[] { Convert(argument, method.GetParameters()[0].ParameterType) });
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
        private static Action Set(string[] words)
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
                    return () => field.text = value;
                }
                if (toggle != null && value.Length > 0)
                {
                    return () => toggle.isOn = value == "on" || value == "true" || value == "1";
                }
                if (button != null && value.Length == 0)
                {
                    return button.onClick.Invoke;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// The object of that name, the active one first; "parent/name" tells apart objects of one name
        /// </summary>
        private static GameObject FindObject(string name)
        {
            int slash = name.LastIndexOf('/');
            return PlayerLoop.SceneObjects().Where(g => g.name == name.Substring(slash + 1) && (slash < 0 || g.transform.parent?.name == name.Substring(0, slash)))
                .OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
        }
    }
}
