/*
 * Holds the navigation bar's scene references: the main UI canvas group; buttons for reset,
 * manual, measure, transformations, qbit size, probabilities, amplitudes and register states, with
 * their sub-menu canvas groups; and navBarRect, which ActivateMainUI gives the camera as the GUI
 * width.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Quatabex.Application;
using Quatabex.Components.UtilityFunctions;

namespace Quatabex.NavigationBar
{
    public class NavBarView : CubeSimElement
    {
        // NavBar
        public CanvasGroup uiCanvasGroup;

        public Button resetButton;

        public Button manualButton;
        public CanvasGroup manualCanvas;
        public Button manualCloseBtn;

        public Button measureButton;

        public Button transformationsButton;

        public Button qbitsButton;
        public CanvasGroup qbitsSubCanvasGroup;
        public Button qbit1;
        public Button qbit2;
        public Button qbit3;

        public Button probsButton;
        public CanvasGroup probsSubCanvasGroup;

        public Button amplitudesButton;

        public Button registerStatesButton;

        public RectTransform navBarRect;
    }
}
