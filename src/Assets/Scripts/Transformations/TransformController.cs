/*
 * Drives the gate-application screen of a qubit register simulation. The user opens the form,
 * picks a gate, assigns a qubit to each of its slots, previews the resulting register values and
 * matrix, then applies or backs out. All handlers share
 * app.model.transformModel.transformations_curgate, whose QbitsAffected array holds 0 for an empty
 * slot and 1 to 3 for a chosen qubit. A gate method reaches TransformOpenQbitSelection, which
 * creates a fresh gate. Each selection handler then writes one slot and refreshes the preview
 * through PreCalculateCurrentTransformation and the ready state through GateReadyCheck, before
 * Apply, Back or Close.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Quatabex.Components.UtilityFunctions;
using Quatabex.QuantumRegisterSimulation;
namespace Quatabex.Transformations
{
public class TransformController : Quatabex.Application.CubeSimElement
  {
    //GateReadyChecker
    public void GateReadyCheck()
    {
      // Counts the slots that hold a qubit; zero marks an empty slot, so the gate counts as ready
      // only when no entry is zero. For a new two-qubit gate {0,0} the count is 0, not 2, so the
      // label turns red; after picking {1,2} it is 2 and the label turns green. A zero-length
      // array gives 0 == 0 and counts as ready.
      int counter=0;
      for(int i=0; i<app.model.transformModel.transformations_curgate.QbitsAffected.Length; i++){
        if(app.model.transformModel.transformations_curgate.QbitsAffected[i]!=0)
          counter++;
      }
      // The red label and the non-clickable look on Apply only signal missing slots;
      // QbitSelApplyButton runs its own completeness check before applying anything.
      if(counter!=app.model.transformModel.transformations_curgate.QbitsAffected.Length){
        app.view.transformView.transformations_tarQbitsLabel.color=Color.red;
        UtilityFunctionsComponent.ColorIndicatorBtnNotClickable(app.view.transformView.transformationsQbitSelectionApplyButton);
      }else{
        app.view.transformView.transformations_tarQbitsLabel.color=Color.green;
        UtilityFunctionsComponent.ColorIndicatorBtnClickable(app.view.transformView.transformationsQbitSelectionApplyButton);
      }
    }
    //TRANSFORMATIONS
    //TransformationsForm
    public void OpenTransformationForm() // transform view
    {
      // The preview panels are made visible first; PreCalculateCurrentTransformation later only
      // fills in their text.
      EnableNextRegisterStateDisplay();
      EnableUnitaryTransformationDisplay();
      // The main UI switched off here is switched back on by TransformationsCloseButton through
      // ActivateMainUI, so the two calls must stay paired.
      app.controller.navBarController.DeactivateMainUI(app.view.transformView.tformRect);
      UtilityFunctionsComponent.EnableCanvasGroup(app.view.transformView.transformationsCanvasGroup);
      UtilityFunctionsComponent.EnableCanvasGroup(app.view.transformView.transformationsGatePanel);
      // The form starts on the gate list: every qubit-selection panel and the selection info panel
      // stay hidden until a gate is picked.
      UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformations1qbitSelectionPanel);
      UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformations2qbitSelectionPanel);
      UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformations3qbitSelectionPanel);
      UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformationsQbitSelectionInfoPanel);
      // All three gate groups are enabled first, and the ones needing more qubits than the
      // register has are then disabled again, so no state from an earlier register size survives.
      // With NQbits 2, only the three-qubit group ends up disabled; with 3 or any other value,
      // none is.
      UtilityFunctionsComponent.EnableCanvasGroup(app.view.transformView.transformationsGates1qbit);
      UtilityFunctionsComponent.EnableCanvasGroup(app.view.transformView.transformationsGates2qbit);
      UtilityFunctionsComponent.EnableCanvasGroup(app.view.transformView.transformationsGates3qbit);
      if(app.model.qbitRegisterSimModel.NQbits==1){
        UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformationsGates3qbit);
        UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformationsGates2qbit);
      }
      if(app.model.qbitRegisterSimModel.NQbits==2){
        UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformationsGates3qbit);
      }
      // Apply and Back belong to the qubit-selection step, so they stay hidden while the gate list
      // is shown; TransformOpenQbitSelection shows them.
      UtilityFunctionsComponent.HideBtn(app.view.transformView.transformationsQbitSelectionApplyButton);
      UtilityFunctionsComponent.HideBtn(app.view.transformView.transformationsQbitSelectionBackButton);
    }
    public void TransformationsGatePauliX() // transform view
    {
      // The first argument is the number of qubit slots the gate takes, the second the gate
      // constant that TransformOpenQbitSelection maps to a display name and, for some gates, a
      // matrix.
      TransformOpenQbitSelection(1,QbitRegisterSimModel.GATE_PAULIX);
    }
    public void TransformationsGatePauliY()
    {
      TransformOpenQbitSelection(1,QbitRegisterSimModel.GATE_PAULIY);
    }
    public void TransformationsGatePauliZ()
    {
      TransformOpenQbitSelection(1,QbitRegisterSimModel.GATE_PAULIZ);
    }
    public void TransformationsGateHadamard()
    {
      TransformOpenQbitSelection(1,QbitRegisterSimModel.GATE_HADAMARD);
    }
    public void TransformationsGateCNOT()
    {
      // CNOT takes two slots, so this opens the two-qubit selection panel.
      TransformOpenQbitSelection(2,QbitRegisterSimModel.GATE_CNOT);
    }
    public void TransformationsGateToffoli()
    {
      // Toffoli takes three slots, so this opens the three-qubit selection panel.
      TransformOpenQbitSelection(3,QbitRegisterSimModel.GATE_TOFFOLI);
    }
    public void TransformOpenQbitSelection(uint amountOfQbits,uint gateNr) //transform view
    {
      // If amountOfQbits matches no case, affectedQbits keeps its zero length, and an unmatched
      // gateNr leaves gatename empty.
      string gatename = "";
      int[] affectedQbits = {};
      // A new Gate replaces the previous one, so slots chosen for an earlier gate do not carry
      // over.
      app.model.transformModel.transformations_curgate = new Gate();
      app.view.transformView.transformations_tarQbitsText.text = "-";
      UtilityFunctionsComponent.ShowBtn(app.view.transformView.transformationsQbitSelectionApplyButton);
      UtilityFunctionsComponent.ShowBtn(app.view.transformView.transformationsQbitSelectionBackButton);
      // Abort is hidden while slots are being picked; QbitSelBackButton shows it again outside the
      // tutorial.
      UtilityFunctionsComponent.HideBtn(app.view.transformView.transformationsAbortButton);
      UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformationsGatePanel);
      UtilityFunctionsComponent.EnableCanvasGroup(app.view.transformView.transformationsQbitSelectionInfoPanel);
      // White is the neutral label colour, but GateReadyCheck at the end of this method overrides
      // it, turning it red for any non-empty slot array because all slots start at 0.
      app.view.transformView.transformations_tarQbitsLabel.color = Color.white;
      // Every two- and three-qubit selection button is re-enabled because the selection handlers
      // mark buttons as not selected while the user picks; without this reset, those marks would
      // persist from the previous gate.
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_3);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_3);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_3);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_3);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_3);
      // The slot array is sized to the gate's qubit count; C# zero-fills a new int array, so every
      // slot starts empty.
      switch(amountOfQbits){
        case 1:
          UtilityFunctionsComponent.EnableCanvasGroup(app.view.transformView.transformations1qbitSelectionPanel);
          affectedQbits = new int[1];
          // Buttons for qubits beyond the register size are disabled in the one-qubit panel. With
          // NQbits 2, the qubit-2 button is enabled and the qubit-3 button disabled. Sizes other
          // than 1 to 3 hit no case and leave these buttons as they were.
          switch(app.model.NQbits){ // prevents selection of non existant qbits
            case 1:
              UtilityFunctionsComponent.DisableBtn(app.view.transformView.transformations_select1qbit_2);
              UtilityFunctionsComponent.DisableBtn(app.view.transformView.transformations_select1qbit_3);
              break;
            case 2:
              UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select1qbit_2);
              UtilityFunctionsComponent.DisableBtn(app.view.transformView.transformations_select1qbit_3);
              break;
            case 3:
              UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select1qbit_2);
              UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select1qbit_3);
              break;
          }
          break;
        case 2:
          UtilityFunctionsComponent.EnableCanvasGroup(app.view.transformView.transformations2qbitSelectionPanel);
          affectedQbits = new int[2];
          // The two-qubit panel hides, rather than disables, the qubit-3 buttons of both rows when
          // the register has two qubits; for other sizes this switch changes nothing.
          switch(app.model.NQbits){ // prevents selection of non existant qbits
            case 2:
              UtilityFunctionsComponent.HideBtn(app.view.transformView.transformations_select2qbit_1_3);
              UtilityFunctionsComponent.HideBtn(app.view.transformView.transformations_select2qbit_2_3);
              break;
            case 3:
              UtilityFunctionsComponent.ShowBtn(app.view.transformView.transformations_select2qbit_1_3);
              UtilityFunctionsComponent.ShowBtn(app.view.transformView.transformations_select2qbit_2_3);
              break;
          }
          break;
        case 3:
          // The three-qubit panel has no size check here; OpenTransformationForm disables the
          // three-qubit gates for registers of one or two qubits.
          UtilityFunctionsComponent.EnableCanvasGroup(app.view.transformView.transformations3qbitSelectionPanel);
          affectedQbits = new int[3];
          break;
      }
      // NumberOfQbits and QbitsAffected come from the same array, so their lengths agree.
      app.model.transformModel.transformations_curgate.NumberOfQbits = (uint)affectedQbits.Length;
      app.model.transformModel.transformations_curgate.QbitsAffected = affectedQbits;
      // Only the Pauli-X, Pauli-Z and Hadamard cases attach a Matrix built from
      // UnitaryTransformationArrModel; Pauli-Y, CNOT and Toffoli set only the name.
      switch(gateNr){
        case QbitRegisterSimModel.GATE_PAULIX:
          gatename = "Pauli-X";
          app.model.transformModel.transformations_curgate.UnitaryTransformationMatrix = new Matrix(UnitaryTransformationArrModel.paulix,2);
          break;
        case QbitRegisterSimModel.GATE_PAULIY:
          gatename = "Pauli-Y";
          break;
        case QbitRegisterSimModel.GATE_PAULIZ:
          app.model.transformModel.transformations_curgate.UnitaryTransformationMatrix = new Matrix(UnitaryTransformationArrModel.pauliz,2);
          gatename = "Pauli-Z";
          break;
        case QbitRegisterSimModel.GATE_HADAMARD:
          app.model.transformModel.transformations_curgate.UnitaryTransformationMatrix = new Matrix(UnitaryTransformationArrModel.hadamard,2);
          gatename = "Hadamard";
          break;
        case QbitRegisterSimModel.GATE_CNOT:
          gatename = "CNOT";
          break;
        case QbitRegisterSimModel.GATE_TOFFOLI:
          gatename = "Toffoli";
          break;
      }
      // The name is also stored on the gate because UpdateUnitaryTransformationDisplay compares it
      // with "Hadamard" to decide how to print the matrix.
      app.view.transformView.transformations_gateNameText.text = gatename;
      app.model.transformModel.transformations_curgate.Name = gatename;
      // The check runs on the all-empty slots, which puts the label and the Apply button into
      // their not-ready state right away.
      GateReadyCheck();
    }
    //TransformationsQbitSel
    // Qbit Selection - 1
    public void TransformationsQbitSel1() //transform view
    {
      // A one-qubit gate has a single slot, so picking again just replaces the qubit; no buttons
      // need marking because there is no other slot to clash with.
      app.model.transformModel.transformations_curgate.QbitsAffected[0] = 1;
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      // With the only slot now filled, the preview can be computed immediately.
      PreCalculateCurrentTransformation();
      GateReadyCheck();
    }
    public void TransformationsQbitSel2() //transform view
    {
      app.model.transformModel.transformations_curgate.QbitsAffected[0] = 2;
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      PreCalculateCurrentTransformation();
      GateReadyCheck();
    }
    public void TransformationsQbitSel3() //transform view
    {
      app.model.transformModel.transformations_curgate.QbitsAffected[0] = 3;
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      PreCalculateCurrentTransformation();
      GateReadyCheck();
    }
    // Qbit Selection - 2
    public void TransformationsQbitSelC1() //transform view
    {
      // The code treats row 1 buttons of the two-qubit panel as slot 0 and row 2 buttons as slot
      // 1. Putting qubit 1 into slot 0 marks row 2's qubit-1 button as not selected. It re-enables
      // this row's own qubit-1 button and row 2's other buttons, which an earlier pick may have
      // marked.
      app.model.transformModel.transformations_curgate.QbitsAffected[0] = 1;
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select2qbit_2_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_3);
      // If slot 1 already held qubit 1, it is emptied so the two slots never name the same qubit.
      // For example, {0,1} becomes {1,0}, and the label turns red until slot 1 is picked again.
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] == 1)
        app.model.transformModel.transformations_curgate.QbitsAffected[1]=0;
      // The preview runs only when both slots are filled; after a clash empties slot 1, it does
      // nothing and the previous preview text stays on screen.
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsQbitSelC2() { //transform view
      // Same pattern for qubit 2 in slot 0: row 2's qubit-2 button is marked, and slot 1 is
      // emptied if it held qubit 2.
      app.model.transformModel.transformations_curgate.QbitsAffected[0] = 2;
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_2);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select2qbit_2_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] == 2)
        app.model.transformModel.transformations_curgate.QbitsAffected[1]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsQbitSelC3() { //transform view
      app.model.transformModel.transformations_curgate.QbitsAffected[0] = 3;
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_3);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select2qbit_2_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] == 3)
        app.model.transformModel.transformations_curgate.QbitsAffected[1]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsQbitSelT1() { //transform view
      // Mirror of the slot-0 handlers for slot 1: qubit 1 goes into slot 1, row 1's qubit-1 button
      // is marked, and slot 0 is emptied if it held qubit 1. For example, {1,2} becomes {0,1}.
      app.model.transformModel.transformations_curgate.QbitsAffected[1] = 1;
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_3);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_1);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select2qbit_1_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] == 1)
        app.model.transformModel.transformations_curgate.QbitsAffected[0]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsQbitSelT2() { //transform view
      app.model.transformModel.transformations_curgate.QbitsAffected[1] = 2;
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_1);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select2qbit_1_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] == 2)
        app.model.transformModel.transformations_curgate.QbitsAffected[0]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsQbitSelT3() { //transform view
      app.model.transformModel.transformations_curgate.QbitsAffected[1] = 3;
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_2_3);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select2qbit_1_2);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select2qbit_1_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] == 3)
        app.model.transformModel.transformations_curgate.QbitsAffected[0]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    // Qbit Selection - 3
    public void TransformationsSel3QbitC1_1() {
      // Three-qubit rows map to slots the same way: row 1 is slot 0, row 2 is slot 1 and row 3 is
      // slot 2. Putting qubit 1 into slot 0 marks the qubit-1 buttons of rows 2 and 3 and
      // re-enables this row's own qubit-1 button.
      app.model.transformModel.transformations_curgate.QbitsAffected[0] = 1;
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_2_1);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_3_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_1);
      // Another row's button for another qubit is re-enabled only if the remaining slot does not
      // hold that qubit, so a button stays marked while some slot still uses its qubit. With
      // {2,1,3}, buttons 3_2 and 2_2 are re-enabled, but 2_3 stays marked because slot 2 holds
      // qubit 3.
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_3);
      // Any other slot holding qubit 1 is now emptied. The checks above test only qubits 2 and 3,
      // so doing this after them changes no button. Continuing {2,1,3}: slot 1 held 1, so the
      // result is {1,0,3}.
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] == 1)
        app.model.transformModel.transformations_curgate.QbitsAffected[1]=0;
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] == 1)
        app.model.transformModel.transformations_curgate.QbitsAffected[2]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsSel3QbitC1_2() {
      // Same rule for qubit 2 in slot 0: the qubit-2 buttons of rows 2 and 3 are marked, and the
      // clash checks test qubits 1 and 3.
      app.model.transformModel.transformations_curgate.QbitsAffected[0] = 2;
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_2_2);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_3_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] == 2)
        app.model.transformModel.transformations_curgate.QbitsAffected[1]=0;
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] == 2)
        app.model.transformModel.transformations_curgate.QbitsAffected[2]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsSel3QbitC1_3() {
      app.model.transformModel.transformations_curgate.QbitsAffected[0] = 3;
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_2_3);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_3_3);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] == 3)
        app.model.transformModel.transformations_curgate.QbitsAffected[1]=0;
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] == 3)
        app.model.transformModel.transformations_curgate.QbitsAffected[2]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsSel3QbitC2_1() {
      // The slot-1 handlers apply the same rule with the slots swapped: the chosen qubit's buttons
      // in rows 1 and 3 are marked, and slots 0 and 2 are checked and cleared.
      app.model.transformModel.transformations_curgate.QbitsAffected[1] = 1;
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_1_1);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_3_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] == 1)
        app.model.transformModel.transformations_curgate.QbitsAffected[0]=0;
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] == 1)
        app.model.transformModel.transformations_curgate.QbitsAffected[2]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsSel3QbitC2_2() {
      app.model.transformModel.transformations_curgate.QbitsAffected[1] = 2;
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_1_2);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_3_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] == 2)
        app.model.transformModel.transformations_curgate.QbitsAffected[0]=0;
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] == 2)
        app.model.transformModel.transformations_curgate.QbitsAffected[2]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsSel3QbitC2_3() {
      app.model.transformModel.transformations_curgate.QbitsAffected[1] = 3;
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_1_3);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_3_3);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_2);
      // These two clears appear in the opposite order from the sibling handlers, but they touch
      // different slots, so the result is the same.
      if(app.model.transformModel.transformations_curgate.QbitsAffected[2] == 3)
        app.model.transformModel.transformations_curgate.QbitsAffected[2]=0;
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] == 3)
        app.model.transformModel.transformations_curgate.QbitsAffected[0]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsSel3QbitT1() { //transform view
      // The slot-2 handlers mark the chosen qubit's buttons in rows 1 and 2, and check and clear
      // slots 0 and 1.
      app.model.transformModel.transformations_curgate.QbitsAffected[2] = 1;
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_1_1);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_2_1);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] == 1)
        app.model.transformModel.transformations_curgate.QbitsAffected[1]=0;
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] == 1)
        app.model.transformModel.transformations_curgate.QbitsAffected[0]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsSel3QbitT2() { //transform view
      app.model.transformModel.transformations_curgate.QbitsAffected[2] = 2;
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_1_2);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_2_2);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 3)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] == 2)
        app.model.transformModel.transformations_curgate.QbitsAffected[0]=0;
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] == 2)
        app.model.transformModel.transformations_curgate.QbitsAffected[1]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    public void TransformationsSel3QbitT3() { //transform view
      app.model.transformModel.transformations_curgate.QbitsAffected[2] = 3;
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_1_3);
      UtilityFunctionsComponent.IndicateNotSeletctedBtn(app.view.transformView.transformations_select3qbit_2_3);
      UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_3_3);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_2_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 1)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_1);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] != 2)
        UtilityFunctionsComponent.EnableBtn(app.view.transformView.transformations_select3qbit_1_2);
      if(app.model.transformModel.transformations_curgate.QbitsAffected[1] == 3)
        app.model.transformModel.transformations_curgate.QbitsAffected[1]=0;
      if(app.model.transformModel.transformations_curgate.QbitsAffected[0] == 3)
        app.model.transformModel.transformations_curgate.QbitsAffected[0]=0;
      PreCalculateCurrentTransformation();
      app.view.transformView.transformations_tarQbitsText.text=app.model.transformModel.transformations_curgate.AffectedQbitsAsString();
      GateReadyCheck();
    }
    //Button Controler Apply&Back
    public void QbitSelApplyButton() { //transform view
      // Filled slots are counted from the front, stopping at the first empty one, so counter
      // reaches the length only when every slot is filled. With {1,0,3} it stops at 1, and Apply
      // only turns the label red.
      int counter=0;
      for(int i=0; i<app.model.transformModel.transformations_curgate.QbitsAffected.Length; i++){
        if(app.model.transformModel.transformations_curgate.QbitsAffected[i]==0){
          break;
        }
        counter++;
      }
      if(counter==app.model.transformModel.transformations_curgate.QbitsAffected.Length){
        app.view.transformView.transformations_tarQbitsLabel.color = Color.white;
        // Mode 1 is followed by the cube and register UI updates below, and its return value is
        // ignored; PreCalculateCurrentTransformation uses mode 2 and keeps the returned Matrix.
        app.controller.qbitRegisterSimController.HandleTransformation(1,app.model.transformModel.transformations_curgate);//register transformation
        //shake corresponding qbit
        if(app.model.transformModel.transformations_curgate.QbitsAffected.Length==1){
          // The cube shaken is the one for the gate's last slot: slot 0 for a one-qubit gate, slot
          // 1 for two qubits, otherwise slot 2.
          app.controller.cubeController.vertices.ShakeCube(app.model.transformModel.transformations_curgate.QbitsAffected[0]);
        }
        else if(app.model.transformModel.transformations_curgate.QbitsAffected.Length==2){
          app.controller.cubeController.vertices.ShakeCube(app.model.transformModel.transformations_curgate.QbitsAffected[1]);
        }
        else
          app.controller.cubeController.vertices.ShakeCube(app.model.transformModel.transformations_curgate.QbitsAffected[2]);
        // The cube is rescaled and the register UI refreshed only after HandleTransformation has
        // run.
        app.controller.cubeController.vertices.UpdateCubeScale();
        app.controller.navBarController.UpdateRegisterStateUi();
        // Going through QbitSelBackButton returns the view to the gate list and clears the preview
        // text; the gate object in the model is left as it is.
        QbitSelBackButton();
        // The history back button is enabled once a transformation has been applied.
        UtilityFunctionsComponent.EnableBtn(app.view.historizationView.backButton);
      }else{
        // On an incomplete selection only the label colour changes; nothing is passed to
        // HandleTransformation.
        app.view.transformView.transformations_tarQbitsLabel.color = Color.red;
      }
    }
    public void QbitSelBackButton() { //transform view
      // Undoes the view changes of TransformOpenQbitSelection: every selection panel and the info
      // panel are hidden, and the gate list is shown again.
      UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformationsQbitSelectionInfoPanel);
      UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformations1qbitSelectionPanel);
      UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformations2qbitSelectionPanel);
      UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformations3qbitSelectionPanel);
      UtilityFunctionsComponent.EnableCanvasGroup(app.view.transformView.transformationsGatePanel);
      // The preview text is cleared but the preview panels stay visible; only
      // TransformationsCloseButton hides them.
      app.view.informationView.nextRegisterStateText.text = "";
      app.view.informationView.unitaryTransformationText.text = "";
      app.view.informationView.unitaryTransformationHadamardFraction.alpha = 0.0f;
      // The Abort button stays hidden in tutorial mode.
      if(!app.isTutorial)
        UtilityFunctionsComponent.ShowBtn(app.view.transformView.transformationsAbortButton);
      UtilityFunctionsComponent.HideBtn(app.view.transformView.transformationsQbitSelectionApplyButton);
      UtilityFunctionsComponent.HideBtn(app.view.transformView.transformationsQbitSelectionBackButton);
    }
    public void TransformationsCloseButton() { //transform view
      // Counterpart of OpenTransformationForm: the preview panels are hidden, the history buttons
      // and main UI come back, and the transformation canvas group is disabled.
      DisableNextRegisterStateDisplay();
      DisableUnitaryTransformationDisplay();
      app.controller.historizationController.ShowButtons();
      app.controller.navBarController.ActivateMainUI();
      UtilityFunctionsComponent.DisableCanvasGroup(app.view.transformView.transformationsCanvasGroup);
    }
    public void PreCalculateCurrentTransformation()
    {
      // Uses the same front-to-back filled count as QbitSelApplyButton; an incomplete selection
      // leaves the previous preview untouched.
      int counter=0;
      for(int i=0; i<app.model.transformModel.transformations_curgate.QbitsAffected.Length; i++){
        if(app.model.transformModel.transformations_curgate.QbitsAffected[i]==0){
          break;
        }
        counter++;
      }
      if(counter==app.model.transformModel.transformations_curgate.QbitsAffected.Length){
        // Mode 2 returns the transformation Matrix for the current gate, without the cube and UI
        // updates that follow mode 1 in QbitSelApplyButton.
        Matrix ut = app.controller.qbitRegisterSimController.HandleTransformation(2,app.model.transformModel.transformations_curgate);
        // The matrix is multiplied by the current register values, and the resulting vector's
        // entries are displayed; the matrix itself is displayed next.
        double[] nextRegisterStates = ut.Multiply(app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities).values;
        UpdateNextRegisterStateDisplay(nextRegisterStates);
        UpdateUnitaryTransformationDisplay(ut);
      }
    }
    public void EnableNextRegisterStateDisplay()
    {
      // Only the alpha changes, so the panel becomes visible while the CanvasGroup's interactable
      // and raycast settings are left as they were.
      app.view.informationView.nextRegisterStateCanvasGroup.alpha = 1.0f;
    }
    public void DisableNextRegisterStateDisplay()
    {
      app.view.informationView.nextRegisterStateCanvasGroup.alpha = 0.0f;
    }
    public void UpdateNextRegisterStateDisplay(double[] values)
    {
      string text = "";
      foreach(double value in values)
      {
        // Each value is rounded to 5 decimals and put on its own line, so 0.4999999 shows as 0.5.
        // An empty array leaves the text empty.
        text = text + Math.Round(value,5) + "\n";
      }
      app.view.informationView.nextRegisterStateText.text = text;
    }
    public void EnableUnitaryTransformationDisplay()
    {
      app.view.informationView.unitaryTransformationCanvasGroup.alpha = 1.0f;
      // The Hadamard fraction element starts hidden; the matrix printers show it only when the
      // gate is a Hadamard.
      app.view.informationView.unitaryTransformationHadamardFraction.alpha = 0.0f;
    }
    public void DisableUnitaryTransformationDisplay()
    {
      app.view.informationView.unitaryTransformationCanvasGroup.alpha = 0.0f;
    }
    public void UpdateUnitaryTransformationDisplay(Gate gate,Matrix ut) // for one gate
    {
      string text = "";
        // Entries are printed in array order with a line break after every ut.columns entries;
        // with 2 columns, four values make two lines of two.
        for(int i=0; i<ut.values.Length; i++)
        {
          if(gate.Name=="Hadamard")
          {
            // For a Hadamard only the sign of each entry is printed, next to the separate fraction
            // element, so 0.70711 prints as 1 and -0.70711 as -1. Entries that round to 0 at 5
            // decimals print as 0.
            text = text + ((Math.Round(ut.values[i],5)>0)?1:((Math.Round(ut.values[i],5)<0)?-1:0)) + "  ";
            // The alpha is set on every pass, but the gate name does not change inside the loop,
            // so every pass sets the same value; an empty matrix leaves the alpha untouched.
            app.view.informationView.unitaryTransformationHadamardFraction.alpha = 1.0f;
          }
          else
          {
            // Other gates print the rounded value itself, so a Pauli-Z entry of -1 prints as -1.
            text = text + Math.Round(ut.values[i],5) + "  ";
            app.view.informationView.unitaryTransformationHadamardFraction.alpha = 0.0f;
          }
          if((i+1)%ut.columns==0)
          {
            text = text + "\n";
          }
        }
      app.view.informationView.unitaryTransformationText.text = text;
    }
    public void UpdateUnitaryTransformationDisplay(Matrix tform) // for whole tform
    {
      string text = "";
      for(int i=0; i<tform.values.Length; i++)
      {
        // Works like the Gate overload, except that the Hadamard test reads the name of the gate
        // held in the transform model instead of a parameter.
        if(app.model.transformModel.transformations_curgate.Name=="Hadamard")
        {
          text = text + ((Math.Round(tform.values[i],5)>0)?1:((Math.Round(tform.values[i],5)<0)?-1:0)) + "  ";
          app.view.informationView.unitaryTransformationHadamardFraction.alpha = 1.0f;
        }
        else
        {
          text = text + Math.Round(tform.values[i],5) + "  ";
          app.view.informationView.unitaryTransformationHadamardFraction.alpha = 0.0f;
        }
        if((i+1)%tform.columns==0)
        {
          text = text + "\n";
        }
      }
      // All three bracket pairs are turned off before one is turned on, so only the pair for the
      // current register size shows.
      app.view.informationView.matrix_brack_left_q1.enabled = false;
      app.view.informationView.matrix_brack_right_q1.enabled = false;
      app.view.informationView.matrix_brack_left_q2.enabled = false;
      app.view.informationView.matrix_brack_right_q2.enabled = false;
      app.view.informationView.matrix_brack_left_q3.enabled = false;
      app.view.informationView.matrix_brack_right_q3.enabled = false;
      // Any NQbits other than 1 or 2, including 0, selects the third bracket pair.
      if(app.model.NQbits==1)
      {
        app.view.informationView.matrix_brack_left_q1.enabled = true;
        app.view.informationView.matrix_brack_right_q1.enabled = true;
      }else if(app.model.NQbits==2)
      {
        app.view.informationView.matrix_brack_left_q2.enabled = true;
        app.view.informationView.matrix_brack_right_q2.enabled = true;
      }else
      {
        app.view.informationView.matrix_brack_left_q3.enabled = true;
        app.view.informationView.matrix_brack_right_q3.enabled = true;
      }
      app.view.informationView.unitaryTransformationText.text = text;
    }
}
}
