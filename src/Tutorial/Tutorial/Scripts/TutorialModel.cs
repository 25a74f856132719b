using UnityEngine;

namespace Quatabex.Tutorials
{
    /// <summary>
    /// Holds the chapter button tags of a tutorial
    /// </summary>
    public class TutorialModel : MonoBehaviour
    {
        /// <summary>
        /// Each tag becomes the localization key of one chapter button. Its position must match the
        /// index of the chapter child it opens.
        /// </summary>
        public string[] chapterButtonTags;

        // Use this for initialization
        public void Start()
        {

        }
    }
}
