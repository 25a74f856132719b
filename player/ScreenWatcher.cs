/*
 * Reports what changed on screen between calls. Changes notes a new active scene, then asks
 * Describe for one state string per object and per watched component, keyed by that object or
 * component. A state is reported when it differs from the one seen on the last call, or, for a key
 * not seen then, when it differs from the default that Describe gives with it. The new set
 * replaces the old, so keys of vanished objects are forgotten. Colour and Label turn colours and
 * objects into the short words of these lines.
 */
using System.Collections.Generic;
using System.Linq;
using DFTGames.Localization;
using Quatabex.Cube.Vertices;
using UnityEngine;
using UnityEngine.UI;

namespace Quatabex.Player
{
    /// <summary>
    /// Tells what changed on screen since the last look: texts and input fields, panels, objects shown or
    /// hidden, buttons, toggles, dropdowns, cameras and the cube's vertex sizes
    /// </summary>
    public class ScreenWatcher
    {
        private Dictionary<object, string> shown = new Dictionary<object, string>();
        private string scene = "";

        public List<string> Changes()
        {
            var lines = new List<string>();
            if (scene != PlayerLoop.activeScene)
            {
                scene = PlayerLoop.activeScene;
                lines.Add("Scene: " + scene);
            }
            var now = new Dictionary<object, string>();
            foreach (var go in PlayerLoop.SceneObjects())
            {
                foreach (var (key, state, initial) in Describe(go))
                {
                    now[key] = state;
                    // E.g. a new interactable button with no image or a plain white one yields
                    // button, equal to its default, so nothing is printed; a camera's default is
                    // empty, so each new camera is printed once.
                    if (shown.TryGetValue(key, out var before) ? before != state : state != initial)
                    {
                        lines.Add(Label(go) + ": " + state);
                    }
                }
            }
            shown = now;
            return lines;
        }

        private static IEnumerable<(object, string, string)> Describe(GameObject go)
        {
            yield return (go, go.activeSelf ? "shown" : "hidden", "shown");
            var image = go.GetComponents<Image>().FirstOrDefault();
            // A component is matched by the first case its type fits. The first Image on the
            // object gives the colour for its input field or button.
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t:
                        // Trailing line breaks are dropped and inner ones are shown as a slash, so
                        // a, break, b, break gives "a / b"; a disabled text ends in off.
                        yield return (c, "\"" + (t.text ?? "").TrimEnd('\n').Replace("\n", " / ") + "\"" + Colour(t.color, Color.white) + (t.enabled ? "" : " off"), "\"\"");
                        break;
                    case InputField f:
                        yield return (c, "\"" + f.text + "\"" + (image == null ? "" : Colour(image.color, Color.white)), "\"\"");
                        break;
                    case Button b:
                        yield return (c, "button" + (image == null ? "" : Colour(image.color, Color.white)) + (b.interactable ? "" : " disabled"), "button");
                        break;
                    case Toggle t:
                        yield return (c, t.isOn ? "on" : "off", "off");
                        break;
                    case Dropdown d:
                        yield return (c, "[" + string.Join(" | ", d.options) + "]", "[]");
                        break;
                    case CanvasGroup g:
                        yield return (c, g.alpha > 0 ? "panel shown" : "panel hidden", "panel shown");
                        break;
                    case Camera cam:
                        yield return (c, "viewport " + cam.rect + " at " + cam.transform.position, "");
                        break;
                    case ProbabilityController p:
                        yield return (c, "size " + System.Math.Round(go.transform.localScale.x, 5) + Colour(p.color, Color.white), "size 1");
                        break;
                    case Localize l:
                        yield return (c, "key " + l.localizationKey, "key ");
                        break;
                    case RectTransform r:
                        yield return (c, "size " + r.sizeDelta, "size " + new Vector2(0, 0));
                        break;
                }
            }
        }

        private static string Colour(Color c, Color plain)
        {
            if (c.a == 0)
            {
                return " (invisible)";
            }
            // Alpha 0 gives (invisible) whatever the colour. Otherwise the thresholds for red,
            // green, blue, white and black are checked in that order, else Color's own text is
            // used. An alpha under 1 is added, rounded, e.g. (0, 0, 1, 0.5) gives blue 0.5; exact
            // opaque white equal to plain gives nothing.
            string word = c.r > 0.9 && c.g < 0.4 && c.b < 0.4 ? "red" : c.g > 0.9 && c.r < 0.1 && c.b < 0.1 ? "green" : c.b > 0.9 && c.r < 0.1 && c.g < 0.1 ? "blue" : c.r > 0.99 && c.g > 0.99 && c.b > 0.99 ? "white" : c.r + c.g + c.b < 0.01 ? "black" : c.ToString();
            string alpha = c.a < 1 ? " " + System.Math.Round(c.a, 2) : "";
            return word == "white" && alpha == "" && c.Equals(plain) ? "" : " " + word + alpha;
        }

        /// <summary>
        /// The object's name, after its parent's where the name is only an index or a part's
        /// </summary>
        private static string Label(GameObject go)
        {
            var parent = go.transform.parent;
            // E.g. a Label under Vertex 011 is shown as Vertex 011/Label, and a part under a part
            // prefixes the whole chain. An empty name also counts as a part, since All is true for
            // no characters.
            bool part = go.name.All(char.IsDigit) || go.name == "Label" || go.name == "Panel" || go.name == "Text" || go.name == "Background";
            return part && parent != null ? Label(parent.gameObject) + "/" + go.name : go.name;
        }
    }
}
