// Stand-in for Unity's UI, events, event system and scene management (not rebuilt): widgets as plain
// data, as far as the Quatabex scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates Unity's events, scene manager and UI widgets as plain data, with scene loads queued
    /// for PlayerLoop.
    /// </summary>
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ToList().ForEach(l => l());

        internal UnityEvent Copy()
        {
            var copy = new UnityEvent();
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => PlayerLoop.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = PlayerLoop.activeScene };
    }
}

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public const float fontSize = 14f;

        public string text { get; set; } = "";
        public HorizontalWrapMode horizontalOverflow { get; set; }
        /// <summary>
        /// Width is estimated as half the font size for each character of the longest line, where
        /// Unity measures the font's glyphs.
        /// </summary>
        public float preferredWidth => text.Split('\n').Max(l => l.Length) * fontSize / 2;
        public float preferredHeight => text.Split('\n').Length * fontSize;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; private set; } = new UnityEvent();

        internal override Component CloneFor(GameObject owner)
        {
            var k = (Button)base.CloneFor(owner);
            k.onClick = onClick.Copy();
            return k;
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Dropdown : Selectable
    {
        public List<string> options { get; } = new List<string>();
        public Text captionText => transform.Find("Label").GetComponent<Text>();

        public void ClearOptions() => options.Clear();

        public void AddOptions(List<string> add) => options.AddRange(add);
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class CanvasScaler : Behaviour
    {
        /// <summary>
        /// Unity's default reference resolution is 800 by 600; this stub starts at 1400 by 1050.
        /// </summary>
        public Vector2 referenceResolution { get; set; } = new Vector2(1400, 1050);
    }
}
