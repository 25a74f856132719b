/*
 * Gives derived components an app property that searches the scene for CubeSimApplication on every
 * read.
 */
using UnityEngine;

namespace Quatabex.Application {
    public class CubeSimElement : MonoBehaviour {

        public CubeSimApplication app {
            get { return FindObjectOfType<CubeSimApplication>(); }
        }
    }
}
