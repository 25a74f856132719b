/*
 * Holds the measurement panel's scene references: its canvas group, three qbit buttons, two
 * outcome pick buttons, the selected-qbit label, probability and state texts for each outcome, and
 * the rect used to size the camera viewport.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Quatabex.Application;

namespace Quatabex.Measurement
{
    public class MeasureView : CubeSimElement
    {
        public CanvasGroup measureCanvasGroup;

        public Button measure_qbit1;
        public Button measure_qbit2;
        public Button measure_qbit3;

        public Button pick_state0;
        public Button pick_state1;

        public Button measureCloseButton;
        public Text measureSelectedQbitText;
    
        public Text measureResult1Prob;
        public Text measureResult1State;

        public Text measureResult2Prob;
        public Text measureResult2State;

        public RectTransform measureRect;

    }
}
