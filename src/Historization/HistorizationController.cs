/*
 * Steps through a recorded history of register states and keeps the scrolling log that shows it.
 * The model holds parallel lists: RegisterStateHistory, plus UnitaryTransformationHistory and
 * GateHistory, where entry k (1-based) leads from state k to state k+1. A 1-based historyPosition
 * names the current state. The lookup helpers read entries relative to that position.
 * ForwardHistory and RevertHistory apply a neighbouring state, move the position, and refresh the
 * hover preview and the button states. AddHistLogItem first cuts off entries after the current
 * position and then appends a log row; AddBasicHistEntry writes the initial row describing the
 * start mode.
 */
using System;
using System.Collections;
using System.Linq;
using Quatabex.Application;
using Quatabex.Components.UtilityFunctions;
using Quatabex.QuantumRegisterSimulation;
using UnityEngine;

namespace Quatabex.Historization
{
    public class HistorizationController : CubeSimElement
    {
        /// <summary>
        /// Scans with a 1-based counter and returns the transformation at historyPosition, the one
        /// leading to the next state; it returns null when no entry has that number. The helpers
        /// below use the same scan with other offsets: the gate at historyPosition, the gate and
        /// transformation at historyPosition - 1, and the states at historyPosition ± 1.
        /// </summary>
        public Matrix CalculateForwardHistoryTransform()
        {
            Matrix result = null;
            int i = 1;
            
            foreach (var item in app.model.historizationModel.UnitaryTransformationHistory)
            {
                if (i == app.model.historizationModel.historyPosition)
                {
                    result = item;
                }

                ++i;
            }
            
            return result;
        }

        public Gate GetForwardHistoryGate()
        {
            Gate result = null;
            int i = 1;
            
            foreach (var item in app.model.historizationModel.GateHistory)
            {
                if (i == app.model.historizationModel.historyPosition)
                {
                    result = item;
                }

                ++i;
            }
            
            return result;
        }
        
        public Gate GetPreviousHistoryGate()
        {
            Gate result = null;
            int i = 1;

            foreach (var item in app.model.historizationModel.GateHistory)
            {
                if (i == app.model.historizationModel.historyPosition -1)
                {
                    result = item;
                }

                ++i;
            }
            
            return result;
        }

        /// <summary>
        /// Returns the state after the current one, which ForwardHistory applies; at the last state
        /// it returns null.
        /// </summary>
        public Matrix GetNextHistory()
        {
            Matrix result = null;
            int i = 1;

            foreach (var item in app.model.historizationModel.RegisterStateHistory)
            {
                if (i == app.model.historizationModel.historyPosition +1)
                {
                    result = item;
                }

                ++i;
            }
            
            return result;
        }

        public Matrix CalculateBackHistoryTransform()
        {
            Matrix result = null;
            int i = 1;

            foreach (var item in app.model.historizationModel.UnitaryTransformationHistory)
            { 
                if (i == app.model.historizationModel.historyPosition-1)
                {
                    result = item;
                }

                ++i;
            }
            
            return result;
        }
        
        /// <summary>
        /// Returns the state before the current one, which RevertHistory applies; at position 1 it
        /// returns null.
        /// </summary>
        public Matrix GetPreviousHistory()
        {
            Matrix result = null;
            int i = 1;
            
            foreach (var item in app.model.historizationModel.RegisterStateHistory)
            {
                if (i == app.model.historizationModel.historyPosition-1)
                {
                    result = item;
                }

                ++i;
            }
            return result;
        }        
        
        public void ForwardHistory()
        {
            // The next state must be read before the position is incremented, because
            // GetNextHistory reads relative to the position.
            app.controller.qbitRegisterSimController.SetCurrentRegisterState(GetNextHistory());

            app.model.historizationModel.historyPosition++;

            // The pointer still rests on the forward button, so its preview is refreshed for the
            // following step; at the last state there is no following step.
            if (app.model.historizationModel.historyPosition != app.model.historizationModel.RegisterStateHistory.Count)
            {
                OnPointerEnterForwardButton();
            }

            StartCoroutine(UpdateCurrentPositionIndicator());

            CheckButtonCondition();
            app.controller.navBarController.UpdateRegisterStateUi();
        }
        
        public void RevertHistory()
        {
            app.controller.qbitRegisterSimController.SetCurrentRegisterState(GetPreviousHistory());

            app.model.historizationModel.historyPosition--;

            // As in ForwardHistory, the back preview is refreshed unless the first state has been
            // reached.
            if (app.model.historizationModel.historyPosition != 1)
            {
                OnPointerEnterBackButton();
            }

            StartCoroutine(UpdateCurrentPositionIndicator());
            CheckButtonCondition();
            app.controller.navBarController.UpdateRegisterStateUi();
        }

        /// <summary>
        /// Forward is enabled unless the current state is the last one recorded, and back unless it
        /// is the first. With 4 states, position 4 disables forward and position 1 disables back.
        /// </summary>
        public void CheckButtonCondition()
        {
            if (app.model.historizationModel.historyPosition != app.model.historizationModel.RegisterStateHistory.Count)
            {
                UtilityFunctionsComponent.EnableBtn(app.view.historizationView.forwardButton);
            }
            else
            {
                UtilityFunctionsComponent.DisableBtn(app.view.historizationView.forwardButton);
            }

            if (app.model.historizationModel.historyPosition != 1)
            {
                UtilityFunctionsComponent.EnableBtn(app.view.historizationView.backButton);
            }
            else
            {
                UtilityFunctionsComponent.DisableBtn(app.view.historizationView.backButton);
            }
        }

        /// <summary>
        /// Moves the position without applying a state; callers must keep it between 1 and
        /// RegisterStateHistory.Count.
        /// </summary>
        public void IncreaseHistoryPosition()
        {
            app.model.historizationModel.historyPosition++;
        }

        public void DecreaseHistoryPosition()
        {
            app.model.historizationModel.historyPosition--;
        }

        public void OnPointerEnterForwardButton()
        {
            // The preview is built only when the button is clickable, so no lookup runs at the end
            // of history, where GetNextHistory would return null.
            if (app.view.historizationView.forwardButton.interactable)
            {
                app.controller.transformController.EnableNextRegisterStateDisplay();
                app.controller.transformController.EnableUnitaryTransformationDisplay();
                app.controller.transformController.UpdateNextRegisterStateDisplay(
                    GetNextHistory().values);
                app.controller.transformController.UpdateUnitaryTransformationDisplay(
                    GetForwardHistoryGate(), CalculateForwardHistoryTransform());
            }
        }

        public void OnPointerExitForwardButton()
        {
            app.controller.transformController.DisableNextRegisterStateDisplay();
            app.controller.transformController.DisableUnitaryTransformationDisplay();
        }

        public void OnPointerEnterBackButton()
        {
            if (app.view.historizationView.backButton.interactable)
            {
                app.controller.transformController.EnableNextRegisterStateDisplay();
                app.controller.transformController.EnableUnitaryTransformationDisplay();
                app.controller.transformController.UpdateNextRegisterStateDisplay(
                    GetPreviousHistory().values);
                app.controller.transformController.UpdateUnitaryTransformationDisplay(
                    GetPreviousHistoryGate(), CalculateBackHistoryTransform());
            }
        }

        public void OnPointerExitBackButton()
        {
            app.controller.transformController.DisableNextRegisterStateDisplay();
            app.controller.transformController.DisableUnitaryTransformationDisplay();
        }

        public void ShowButtons()
        {
            app.view.historizationView.backButton.gameObject.SetActive(true);
            app.view.historizationView.forwardButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// The row's before and after values are the last two stored states, so the new state must
        /// be appended before this is called.
        /// </summary>
        public void AddHistLogItem(Gate g)
        {
            // Removes any entries after the current position first, so the new step replaces the
            // abandoned branch.
            CheckPosition();

            GameObject tmp = Instantiate(app.model.historizationModel.histLogItemPrefab);

            // Child indices follow the prefab's hierarchy; reordering its children breaks these
            // lookups.
            var headerText = tmp.transform.GetChild(0).GetChild(2).gameObject.GetComponent<UnityEngine.UI.Text>();

            string qubits = "";

            // Affected qubits [0, 2] give qubits "0, 2" and c_t "C0, T2": every qubit but the last
            // is marked C, and the last is marked T.
            for (int i =0; i < g.QbitsAffected.Length; i++)
            {
                qubits += g.QbitsAffected[i];
                if (i + 1 < g.QbitsAffected.Length)
                {
                    qubits += ", ";
                }
            }

            string c_t = "";

            for (int i = 0; i < g.QbitsAffected.Length; i++)
            {
                if (i + 1 < g.QbitsAffected.Length)
                {
                    c_t += "C";
                }
                else
                {
                    c_t += "T";
                }

                c_t += g.QbitsAffected[i];

                if (i + 1 < g.QbitsAffected.Length)
                {
                    c_t += ", ";
                }
            }

            headerText.text = "TRANSFORMATION:" + g.Name.ToUpper() + "; " + c_t;

            var unitaryTransformationText = tmp.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>();

            unitaryTransformationText.text = qubits;

            var quantumGateText = tmp.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>();

            quantumGateText.text = g.Name;

            // ElementAt with Count - 2 needs at least two stored states and throws otherwise.
            var valuesBefore = app.model.historizationModel.RegisterStateHistory.ElementAt(
                app.model.historizationModel.RegisterStateHistory.Count - 2);

            var valuesAfter = app.model.historizationModel.RegisterStateHistory.ElementAt(
                app.model.historizationModel.RegisterStateHistory.Count - 1);

            // The row has eight value slots; slots past the state's length are hidden. A two-qubit
            // state fills slots 0 to 3 and disables slots 4 to 7.
            for (int i = 0; i < 8; i++)
            {
                if (i < valuesBefore.values.Length)
                {
                    tmp.transform.GetChild(2).GetChild(0).GetChild(i).GetComponent<UnityEngine.UI.Text>().text =
                        System.Math.Round(valuesBefore.values[i], 5).ToString();
                }
                else
                {
                    tmp.transform.GetChild(2).GetChild(0).GetChild(i).GetComponent<UnityEngine.UI.Text>().enabled =
                        false;
                }
            }

            for (int i = 0; i < 8; i++)
            {
                if (i < valuesAfter.values.Length)
                {
                    tmp.transform.GetChild(2).GetChild(2).GetChild(i).GetComponent<UnityEngine.UI.Text>().text =
                        System.Math.Round(valuesAfter.values[i], 5).ToString();
                }
                else
                {
                    tmp.transform.GetChild(2).GetChild(2).GetChild(i).GetComponent<UnityEngine.UI.Text>().enabled =
                        false;
                }
            }

            // Places the row under the log, then fires its header button as if clicked, before
            // updating the buttons and the position marker.
            tmp.transform.SetParent(app.model.historizationModel.histLogContent.transform);
            tmp.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Button>()
                .onClick.Invoke();

            CheckButtonCondition();
            StartCoroutine(UpdateCurrentPositionIndicator());
        }

        public void CheckPosition()
        {
            // Truncation runs when historyPosition - 1 differs from the log's row count. With 3
            // rows and historyPosition 3, itemsToRemove = 3 - 1 - 1 = 1, which removes one
            // transformation and one gate at index 1, one state at index 2, and log row 2.
            if (app.model.historizationModel.historyPosition - 1 != app.model.historizationModel.histLogContent.transform.childCount)
            {
                int itemsToRemove = app.model.historizationModel.histLogContent.transform.childCount - 1 -
                                    (app.model.historizationModel.historyPosition - 2);

                app.model.historizationModel.UnitaryTransformationHistory.RemoveRange(app.model.historizationModel.historyPosition - 2, itemsToRemove);
                app.model.historizationModel.RegisterStateHistory.RemoveRange(app.model.historizationModel.historyPosition - 1,
                    itemsToRemove);
                app.model.historizationModel.GateHistory.RemoveRange(app.model.historizationModel.historyPosition - 2,
                    itemsToRemove);

                // Destroy takes effect at the end of the frame, so childCount stays fixed while
                // this loop runs.
                for (int i = app.model.historizationModel.historyPosition - 1;
                    i < app.model.historizationModel.histLogContent.transform.childCount;
                    i++)
                {
                    Destroy(app.model.historizationModel.histLogContent.transform.GetChild(i).gameObject);
                }
            }
        }

        /// <summary>
        /// Removes every row, the initial one included; the rows disappear only at the end of the
        /// frame.
        /// </summary>
        public void ClearHistLog()
        {
            foreach (Transform child in app.model.historizationModel.histLogContent.transform)
            {
                Destroy(child.gameObject);
            }
        }

        public IEnumerator UpdateCurrentPositionIndicator()
        {
            // Waits one frame, so rows destroyed by CheckPosition or ClearHistLog are gone and new
            // rows are parented before the children are indexed.
            yield return null;
            for (int i = 0;
                i < app.model.historizationModel.histLogContent.transform.childCount;
                i++)
            {
                // Row i stands for position i + 1, the initial row being position 1; only the
                // current row's marker is switched on.
                if (i + 1 == app.model.historizationModel.historyPosition)
                {
                    app.model.historizationModel.histLogContent.transform.GetChild(
                        i).GetChild(0).GetChild(2).GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    app.model.historizationModel.histLogContent.transform.GetChild(
                        i).GetChild(0).GetChild(2).GetChild(0).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Builds the log's initial row from the start mode. It has a header naming the mode, a ket
        /// label made of | and q1 to qn closed by the model's bracket and "=", and the starting
        /// state written out.
        /// </summary>
        public void AddBasicHistEntry()
        {
            GameObject go = Instantiate(app.model.historizationModel.histLogBasicItem);
            var headerText = go.transform.GetChild(0).GetChild(2).gameObject.GetComponent<UnityEngine.UI.Text>();

            string amplitudesAsText = "";
            string measurementOutcomePropability_inBinary = "";

            headerText.text = "INITIALIZED WITH MODE : ";

            amplitudesAsText = "|";

            for (int i = 0; i < app.model.NQbits; i++)
            {
                amplitudesAsText += "q" + (i + 1);
            }

            amplitudesAsText += app.model.cubeModel.angularBracket + " =";

            measurementOutcomePropability_inBinary = "";

            switch (app.model.qbitRegisterSimModel.CurrentInputMode)
            {
                case QbitRegisterSimModel.MODE_BALANCED:
                {
                    headerText.text += "default/balanced";
                    // A balanced start gives every basis state the amplitude sqrt(1/2^n), rounded
                    // to five places. Terms are joined with + and the line breaks after every
                    // second term; with two qubits, 0.5 is shown for each of |00 to |11 on two
                    // lines of two terms.
                    for (int i = 0;
                        i < Math.Pow(2, app.model.NQbits);
                        i++)
                    {
                        measurementOutcomePropability_inBinary +=
                            Math.Round(Math.Sqrt(1 / Math.Pow(2, app.model.NQbits)), 5);
                        measurementOutcomePropability_inBinary +=   "|" +
                            UtilityFunctionsComponent.IntAsBinary(i, app.model.NQbits) +
                                                                      app.model.cubeModel.angularBracket;

                        if (i + 1 < Math.Pow(2, app.model.NQbits))
                        {
                            if ((i + 1) % 2 == 0)
                            {
                                measurementOutcomePropability_inBinary += "\n";
                            }

                            measurementOutcomePropability_inBinary += "+";
                        }
                    }

                    break;
                }
                case QbitRegisterSimModel.MODE_QBITS:
                {
                    headerText.text += "qbits";
                    // Writes each qubit as a sum of its |0 and |1 amplitudes, taken from columns 0
                    // and 1 of row i of Amplitudes, and joins the qubits with a newline and *.
                    for (int i = 0;
                        i < app.model.NQbits;
                        i++)
                    {
                        measurementOutcomePropability_inBinary +=
                            "(" + app.model.qbitRegisterSimModel.Amplitudes.values[
                                i * app.model.qbitRegisterSimModel.Amplitudes.columns] + "|0" +
                            app.model.cubeModel.angularBracket;
                        // A + is added only before a non-negative second amplitude, because a
                        // negative one already prints its minus sign; amplitudes 0.6 and -0.8 give
                        // (0.6|0 followed by -0.8|1, each ket closed by the bracket).
                        if (app.model.qbitRegisterSimModel.Amplitudes.values[
                                i * app.model.qbitRegisterSimModel.Amplitudes.columns + 1] >=
                            0)
                        {
                            measurementOutcomePropability_inBinary += "+";
                        }

                        measurementOutcomePropability_inBinary +=
                            app.model.qbitRegisterSimModel.Amplitudes.values[
                                i * app.model.qbitRegisterSimModel.Amplitudes.columns + 1] + "|1" +
                            app.model.cubeModel.angularBracket;

                        measurementOutcomePropability_inBinary += ")";

                        if (i + 1 < app.model.NQbits)
                        {
                            measurementOutcomePropability_inBinary += "\n";
                            measurementOutcomePropability_inBinary += "*";
                        }
                    }

                    break;
                }
                case QbitRegisterSimModel.MODE_REGISTER_STATE:
                {
                    headerText.text += "states";
                    for (int i = 0;
                        i < Math.Pow(2, app.model.qbitRegisterSimModel.NQbits);
                        i++)
                    {
                        // Writes the current probabilities, rounded to five places, against binary
                        // labels from IntAsBinary; as in the balanced case, lines break after
                        // every second term.
                        measurementOutcomePropability_inBinary += Math.Round(app.model
                                                                                 .qbitRegisterSimModel
                                                                                 .CurrentRegisterStatePropabilities
                                                                                 .values[i],5) +
                                                                  "|" + UtilityFunctionsComponent.IntAsBinary(
                                                                      i, app.model.NQbits) +
                                                                  app.model.cubeModel.angularBracket;
                        if (i + 1 < Math.Pow(2, app.model.qbitRegisterSimModel.NQbits))
                        {
                            if ((i + 1) % 2 == 0)
                            {
                                measurementOutcomePropability_inBinary += "\n";
                            }

                            // A + comes before the next term only when that next value is
                            // non-negative.
                            if (i + 1 < Math.Pow(2, app.model.qbitRegisterSimModel.NQbits) &&
                                app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities.values[i + 1] >= 0)
                            {
                                measurementOutcomePropability_inBinary += "+";
                            }
                        }
                    }

                    break;
                }
            }

            // Child 1 holds two labels: first the ket label, then the written-out state.
            go.transform.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = 
                amplitudesAsText;
            go.transform.GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Text>().text =
                measurementOutcomePropability_inBinary;
            go.transform.SetParent(app.model.historizationModel.histLogContent.transform);
            StartCoroutine(UpdateCurrentPositionIndicator());
        }
    }
}
