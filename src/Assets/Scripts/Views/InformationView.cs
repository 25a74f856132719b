/*
 * Holds, as public fields only, the widgets of the information panel: canvas groups and texts for
 * the register size and states, the unitary transformation with left and right matrix brackets for
 * each of three qbits, and the camera texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Quatabex.Application;

namespace Quatabex.Information
{
    /// <summary>
    /// Information panel: register size, current and next register state, unitary transformation and camera
    /// </summary>
    public class InformationView : CubeSimElement
    {
        public CanvasGroup infoViewCanvasGroup;
        public Text mainUINQbitsText;
        public Text currentRegisterStateText;

        public CanvasGroup nextRegisterStateCanvasGroup;
        public Text nextRegisterStateText;

        public CanvasGroup unitaryTransformationCanvasGroup;
        public CanvasGroup unitaryTransformationHadamardFraction;
        public Text unitaryTransformationText;
        public Image matrix_brack_left_q1;
        public Image matrix_brack_right_q1;
        public Image matrix_brack_left_q2;
        public Image matrix_brack_right_q2;
        public Image matrix_brack_left_q3;
        public Image matrix_brack_right_q3;

        public Text cameraRotationText;
        public Text cameraPositionText;
    }
}
