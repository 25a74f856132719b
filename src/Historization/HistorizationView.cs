/*
 * Holds the two history buttons whose interactable state the controller sets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quatabex.Historization
{
    public class HistorizationView : MonoBehaviour
    {
        public Button forwardButton;
        public Button backButton;
    }
}
