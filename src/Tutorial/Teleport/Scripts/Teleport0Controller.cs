using UnityEngine;

namespace Quatabex.Tutorials.Teleport
{
    /// <summary>
    /// Teleport tutorial chapter
    /// </summary>
    public class Teleport0Controller : MonoBehaviour
    {

        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {

        }

        /// <summary>
        /// Hides the cube when this chapter is enabled
        /// </summary>
        void OnEnable()
        {
            // hide cube
            GameObject.Find("UI Manager").GetComponent<uiManager>().HideCube();
        }
    }
}
