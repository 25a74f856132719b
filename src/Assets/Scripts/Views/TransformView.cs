/*
 * Carries no logic, only public references to the transformation UI for other components to show,
 * hide and fill. These cover canvas groups for the main panel, gate lists and qbit selection
 * panels for one-, two- and three-qbit gates, one button per gate, and text for the gate name and
 * target qbits. They also cover the qbit selection buttons, the abort, apply and back buttons, and
 * a RectTransform.
 */
using UnityEngine;
using Quatabex.Application;
using UnityEngine.UI;
using Quatabex.Components.UtilityFunctions;

namespace Quatabex.Transformations
{
	/// <summary>
	/// Transform view.
	/// </summary>
	public class TransformView:CubeSimElement
	{
		public CanvasGroup transformationsCanvasGroup;
		public CanvasGroup transformationsGatePanel;
		public CanvasGroup transformations1qbitSelectionPanel;
		public CanvasGroup transformations2qbitSelectionPanel;
		public CanvasGroup transformations3qbitSelectionPanel;
		public CanvasGroup transformationsGates1qbit;
		public CanvasGroup transformationsGates2qbit;
		public CanvasGroup transformationsGates3qbit;
		/// <summary>
		/// Gate buttons: four in the one-qbit group, one each for the two- and three-qbit groups.
		/// </summary>
		public Button transformations_qbit1_paulix;
		public Button transformations_qbit1_pauliy;
		public Button transformations_qbit1_pauliz;
		public Button transformations_qbit1_hadamard;
		public Button transformations_qbit2_cnot;
		public Button transformations_qbit3_toffoli;
		public Text transformations_gateNameText;
		public Text transformations_tarQbitsText;
		public Text transformations_tarQbitsLabel;
		/// <summary>
		/// Qbit selection buttons: three for the one-qbit panel, six for the two-qbit panel and
		/// nine for the three-qbit panel.
		/// </summary>
		public Button transformations_select1qbit_1;
		public Button transformations_select1qbit_2;
		public Button transformations_select1qbit_3;
		public Button transformations_select2qbit_1_1;
		public Button transformations_select2qbit_1_2;
		public Button transformations_select2qbit_1_3;
		public Button transformations_select2qbit_2_1;
		public Button transformations_select2qbit_2_2;
		public Button transformations_select2qbit_2_3;
		public Button transformations_select3qbit_1_1;
		public Button transformations_select3qbit_1_2;
		public Button transformations_select3qbit_1_3;
		public Button transformations_select3qbit_2_1;
		public Button transformations_select3qbit_2_2;
		public Button transformations_select3qbit_2_3;
		public Button transformations_select3qbit_3_1;
		public Button transformations_select3qbit_3_2;
		public Button transformations_select3qbit_3_3;
		/// <summary>
		/// Abort leaves the transformation panel's buttons; apply and back belong to the qbit
		/// selection step.
		/// </summary>
		public Button transformationsAbortButton;
		public Button transformationsQbitSelectionApplyButton;
		public Button transformationsQbitSelectionBackButton;
		public CanvasGroup transformationsQbitSelectionInfoPanel;
		public RectTransform tformRect;
	}
}
