/*
 * Builds the objects of a scene by reflection instead of loading a scene file. Compose clears the
 * record of script components and runs the steps for the named scene. Make creates a component,
 * and Fill gives each empty public reference field an object named after the field; when that
 * object is a script, it is filled in turn. A script type is entered in scripts before it is
 * filled, and Make then returns that entry, so all fields of one script type share one component
 * and cyclic references end. ComposeSimulation and ComposeTutorial then rename, size, reparent and
 * label particular objects by hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quatabex.Application;
using Quatabex.Components;
using Quatabex.Cube;
using Quatabex.Tutorials;
using Quatabex.Tutorials.Forms;
using Quatabex.Tutorials.Gates;
using Quatabex.Tutorials.Teleport;
using UnityEngine;
using UnityEngine.UI;

namespace Quatabex.Player
{
    /// <summary>
    /// Composes the objects of the scenes StartingScene, Main and TutorialScene, as the Unity scenes held them:
    /// a public reference field gets an object of its type named after the field, one object per script type
    /// </summary>
    public static class SceneComposer
    {
        // sizes of the arrays and lists that the scripts index
        private static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
        {
            ["startPoints"] = 24, ["endPoints"] = 24, ["lRendererObects"] = 24, ["states"] = 8,
            ["enterStatesAllStates"] = 8, ["enterStatesAllStateLabels"] = 8, ["selectableItems"] = 4
        };

        // fields that the scripts set themselves
        private static readonly HashSet<string> setByScripts = new HashSet<string> { "currentTutorial", "currentChapterPanel", "lRenderers" };

        /// <summary>
        /// One component per script type of the scene being composed; Compose clears it so that no
        /// component of an earlier scene is handed out.
        /// </summary>
        private static readonly Dictionary<Type, Component> scripts = new Dictionary<Type, Component>();

        /// <summary>
        /// An unknown scene name builds nothing and returns false, after scripts has already been
        /// cleared; TutorialScene builds the Main simulation and then the tutorial objects on top
        /// of it.
        /// </summary>
        public static bool Compose(string scene)
        {
            scripts.Clear();
            switch (scene)
            {
                case "StartingScene":
                    Make(typeof(StartingSceneController), "Starting Scene Controller", null);
                    Make(typeof(SceneManagementComponent), "Scene Management", null);
                    return true;
                case "Main":
                    ComposeSimulation();
                    return true;
                case "TutorialScene":
                    ComposeSimulation();
                    ComposeTutorial();
                    return true;
            }
            return false;
        }

        #region Simulation
        private static void ComposeSimulation()
        {
            // The app is made unfilled so that View, Cube and the CubeSimView exist and are
            // entered in scripts first. When Fill(app) meets a CubeSimView field, Make returns
            // that view instead of making an object named after the field.
            var app = (CubeSimApplication)Make(typeof(CubeSimApplication), "App", null, false);
            var view = new GameObject("View");
            view.transform.SetParent(app.transform);
            var cube = new GameObject("Cube");
            cube.transform.SetParent(view.transform);
            scripts[typeof(CubeSimView)] = view.AddComponent<CubeSimView>();
            Fill(scripts[typeof(CubeSimView)]);
            Fill(app);

            // The 8 vertices (the size comes from sizes) are renamed by their index in three
            // binary digits, e.g. index 5 gives Vertex 101 and index 0 gives Vertex 000.
            var vertices = app.model.cubeModel.states;
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i].name = "Vertex " + Convert.ToString(i, 2).PadLeft(3, '0');
            }
            var edges = app.controller.cubeController.edges;
            // Fill placed these parts under the components that own their fields; all 8 vertices
            // and the 3 × 24 edge parts are gathered under Cube.
            foreach (var part in vertices.Concat(edges.lRendererObects).Concat(edges.startPoints).Concat(edges.endPoints))
            {
                part.transform.SetParent(cube.transform);
            }

            // Relies on Fill having made an object with this field name; if Find returns null,
            // setting its name throws.
            GameObject.Find("enterQbitsController").name = "Enter qbits controller";
            var qbits = app.view.enterQbitsView;
            var fields = new[] { qbits.qbit1_alpha, qbits.qbit1_beta, qbits.qbit2_alpha, qbits.qbit2_beta, qbits.qbit3_alpha, qbits.qbit3_beta };
            for (int i = 0; i < fields.Length; i++)
            {
                // There are two fields per qbit, alpha then beta: i / 2 + 1 is the qbit and i % 2
                // picks the amplitude, e.g. i = 3 gives Qbit 2 Amplitude Beta.
                fields[i].name = "Qbit " + (i / 2 + 1) + " Amplitude " + (i % 2 == 0 ? "Alpha" : "Beta");
            }
            var states = app.view.enterStatesView;
            states.enterStatesAllStateLabels.ForEach(l => l.text = "State ");
            states.enterStatesCurrentProbLabel.text = "Sum of squares";
            states.DuplicateError.text = "This name is already saved";
            states.SuccessText.text = "Saved";
            // The duplicate and success messages start with alpha 0, fully transparent, until a
            // script gives them another colour.
            states.DuplicateError.color = states.SuccessText.color = new Color(1, 1, 1, 0);

            var history = app.model.historizationModel;
            history.histLogItemPrefab.name = "Hist Log Item";
            history.histLogBasicItem.name = "Hist Log Basic Item";
            foreach (var prefab in new[] { history.histLogItemPrefab, history.histLogBasicItem })
            {
                prefab.transform.SetParent(null);
                PlayerLoop.MakePrefab(prefab);
            }

            // The camera model gets the nav bar's own RectTransform, so the size set on the next
            // line is the one it reads.
            app.model.cameraModel.currentGUIWidth = app.view.navBarView.navBarRect;
            // The heights of 1050 and the info panel's width of 1400 match the fixed Screen size
            // of this player.
            app.view.navBarView.navBarRect.sizeDelta = new Vector2(200, 1050);
            app.model.cameraModel.infoPanelTform.sizeDelta = new Vector2(1400, 175);
            foreach (var rect in new[] { app.view.enterQbitsView.enterQbitsRect, app.view.enterStatesView.enterStatesRect, app.view.transformView.tformRect, app.view.measureView.measureRect, app.view.exportView.exportRect })
            {
                rect.sizeDelta = new Vector2(400, 1050);
            }

            app.view.exportView.displayedModelToggle.isOn = true;
            app.view.exportView.exceptionExportText.text = "Export failed: ";
            app.view.exportView.noExportPathErrorText.text = "No export path set";
            app.view.exportView.successfulExportText.text = "Export successful";
            app.view.measureView.measureSelectedQbitText.text = "1/2/3";

            var reset = app.view.navBarView.resetButton.transform;
            reset.position = new Vector3(100, 950, 0);
            var tooltip = Make(typeof(TooltipComponent), "Reset Tooltip", reset);
            tooltip.transform.Find("Text").GetComponent<Text>().text = "Reset the register";
        }
        #endregion

        #region Tutorial
        private static void ComposeTutorial()
        {
            var ui = new GameObject("UI");
            ui.AddComponent<CanvasScaler>();
            var manager = (uiManager)Make(typeof(uiManager), "UI Manager", null);
            manager.tutSelectionSidebar.name = "Tutorial Selection Sidebar";
            manager.tutSelectionSidebar.sizeDelta = new Vector2(200, 1050);
            string[] items = { "General", "Forms", "Gates", "Teleport" };
            for (int i = 0; i < items.Length; i++)
            {
                manager.selectableItems[i].name = "Tutorial Selection Item " + items[i];
            }
            var scrollbar = new GameObject("Tutorial Content Selection Scrollbar");
            ((RectTransform)scrollbar.transform).sizeDelta = new Vector2(200, 700);
            // The button is reached by position under UI (child 0, then child 0, then child 3),
            // and its click is wired to DecollapseTutorialSelectionScrollbar.
            ui.transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<Button>().onClick.AddListener(manager.DecollapseTutorialSelectionScrollbar);

            var tutorials = (TutorialManager)Make(typeof(TutorialManager), "Tutorial Manager", null);
            // Detached and handed to PlayerLoop.MakePrefab like the history items; its second
            // child is then set inactive.
            var item = tutorials.contentSelectionPrefab;
            item.name = "Chapter Selection Item";
            item.transform.SetParent(null);
            PlayerLoop.MakePrefab(item);
            item.transform.GetChild(0).GetChild(0).GetComponent<Text>();
            item.transform.GetChild(1).gameObject.SetActive(false);

            // General has one chapter without a script (the null type), Forms has six, Gates two
            // and Teleport seven.
            AddChapters(tutorials.general_tutorial, "General", new Type[] { null });
            AddChapters(tutorials.forms_tutorial, "Forms", new[] { typeof(Forms0Controller), typeof(Forms1Controller), typeof(Forms2Controller), typeof(Forms3Controller), typeof(Forms4Controller), typeof(Forms5Controller) });
            AddChapters(tutorials.gates_tutorial, "Gates", new[] { typeof(Gates0Controller), typeof(Gates1Controller) });
            AddChapters(tutorials.teleport_tutorial, "Teleport", new[] { typeof(Teleport0Controller), typeof(Teleport1Controller), typeof(Teleport2Controller), typeof(Teleport3Controller), typeof(Teleport4Controller), typeof(Teleport5Controller), typeof(Teleport6Controller) });

            // Chapter i is child i of its tutorial, since AddChapters adds the chapters as the
            // tutorial's first children, so these two are Forms2 and Forms5.
            var forms2 = tutorials.forms_tutorial.transform.GetChild(2);
            foreach (var name in new[] { "Highlight State 8", "Highlight Zustand 8", "Highlight Load Btn", "Highlight Dropdown" })
            {
                new GameObject(name).transform.SetParent(forms2);
            }
            var forms5 = tutorials.forms_tutorial.transform.GetChild(5);
            new GameObject("Cube no Pane").transform.SetParent(forms5);
            new GameObject("Cube Pane x Axis").transform.SetParent(forms5);
        }

        /// <summary>
        /// Gives a tutorial its model and its chapters, hidden until shown
        /// </summary>
        private static void AddChapters(GameObject tutorial, string name, Type[] chapters)
        {
            tutorial.SetActive(false);
            // One tag per chapter from the lower-case name and index, e.g. Forms with six chapters
            // gives tut_forms_0 to tut_forms_5.
            tutorial.AddComponent<TutorialModel>().chapterButtonTags = chapters.Select((_, i) => "tut_" + name.ToLower() + "_" + i).ToArray();
            for (int i = 0; i < chapters.Length; i++)
            {
                // Named after the tutorial and its index, e.g. Teleport3. The script is entered in
                // scripts before Fill, so fields that refer back to it get this component.
                var chapter = MakeObject(name + i, tutorial.transform);
                MakeObject("Panel", chapter.transform).AddComponent<Image>();
                if (chapters[i] != null)
                {
                    scripts[chapters[i]] = chapter.AddComponent(chapters[i]);
                    Fill(scripts[chapters[i]]);
                }
                chapter.SetActive(false);
            }
        }
        #endregion

        #region Reflection
        /// <summary>
        /// For a script type already in scripts, the entry is returned and name and parent are
        /// ignored. Otherwise a new named object is made, and the component is what GetComponent
        /// gives on it; for GameObject it is null. A null or non-script component is returned
        /// without being entered, so each Text or Image field gets its own object.
        /// </summary>
        private static Component Make(Type type, string name, Transform parent, bool fill = true)
        {
            if (IsScript(type) && scripts.TryGetValue(type, out var existing))
            {
                return existing;
            }
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent);
            }
            var component = type == typeof(GameObject) ? null : go.GetComponent(type);
            if (component != null && IsScript(type))
            {
                scripts[type] = component;
                if (fill)
                {
                    Fill(component);
                }
            }
            return component;
        }

        private static object MakeReference(Type type, string name, Transform parent)
        {
            return type == typeof(GameObject) ? MakeObject(name, parent) : Make(type, name, parent);
        }

        private static GameObject MakeObject(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>
        /// Gives each public reference field that is still empty an object of its type, named after the field
        /// </summary>
        private static void Fill(Component component)
        {
            // A field listed in setByScripts or already holding a value is left alone. Fields of
            // other types, such as numbers, strings or arrays of values, are skipped.
            foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var type = field.FieldType;
                if (setByScripts.Contains(field.Name) || field.GetValue(component) != null)
                {
                    continue;
                }
                if (IsReference(type))
                {
                    field.SetValue(component, MakeReference(type, field.Name, component.transform));
                }
                else if (type.IsArray && IsReference(type.GetElementType()))
                {
                    // Lengths come from sizes by field name, so a reference array or list field
                    // not listed there throws KeyNotFoundException. Elements are named by field
                    // and index, e.g. states 0 to states 7.
                    var array = Array.CreateInstance(type.GetElementType(), sizes[field.Name]);
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(MakeReference(type.GetElementType(), field.Name + " " + i, component.transform), i);
                    }
                    field.SetValue(component, array);
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsReference(type.GetGenericArguments()[0]))
                {
                    var list = (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < sizes[field.Name]; i++)
                    {
                        list.Add(MakeReference(type.GetGenericArguments()[0], field.Name + " " + i, component.transform));
                    }
                    field.SetValue(component, list);
                }
            }
        }

        private static bool IsReference(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        }

        private static bool IsScript(Type type)
        {
            // Script types are those of the assembly that declares CubeSimApplication; Unity types
            // such as Text are never scripts.
            return type.Assembly == typeof(CubeSimApplication).Assembly;
        }
        #endregion
    }
}
