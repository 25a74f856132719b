/*
 * References to the export form's UI: the canvas group that is shown or hidden, the two content
 * toggles, and the path, error, success and exception labels.
 */
using Quatabex.Application;
using UnityEngine;
using UnityEngine.UI;

namespace Quatabex.ExportSCAD
{
    public class ExportView : CubeSimElement
    {
        public CanvasGroup exportCanvasGroup;
        public Toggle displayedModelToggle;
        public Toggle panesToggle;
        public Text currentExportPathText;
        public Text noExportPathErrorText;
        public Text successfulExportText;
        public Text exceptionExportText;
        public RectTransform exportRect;
    }
}
