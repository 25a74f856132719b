/*
 * Runs the step-by-step measurement panel over a copy of the register amplitudes. Opening the
 * panel copies the current amplitudes into measureRegisterStates. Clicking a qbit offsets the cube
 * along that qbit's axis and splits the amplitudes into an outcome-0 group and an outcome-1 group,
 * showing each group's probability and renormalised state. Picking an outcome marks the other
 * group with -2 and commits the renormalised values as the new working state, so later qbits are
 * measured on what remains. Closing undoes the axis offset and restores the main UI and cube. The
 * working state lives in measureModel and the selected-qbit label, so the handlers expect the
 * order open, qbit click, pick.
 */
using UnityEngine;
using Quatabex.Application;

using System.Collections.Generic;
using UnityEngine.UI;

using Quatabex.Components.UtilityFunctions;
using System;

namespace Quatabex.Measurement
{
    public class MeasureController : CubeSimElement
    {
        /// <summary>
        /// Returns one flag per qbit, set for each qbit number in measuredQbits. The numbers are
        /// 1-based, so qbit 2 sets index 1, and a number above NQbits would index past the array.
        /// </summary>
        public bool[] GetMeasuredQbits()
        {
            bool[] measured = new bool[app.model.NQbits];

            foreach (var qbit in app.model.measureModel.measuredQbits)
            {
                measured[qbit - 1]  = true;   
            }

            return measured;
        }
        /// <summary>
        /// The first switch reads the label before the click handlers overwrite it, so it undoes
        /// the offset of the previously selected qbit; on the placeholder text it does nothing.
        /// Clicking the same qbit twice moves its axis -1 then +1, leaving the cube where it was.
        /// </summary>
        public void SplitCube(int tarQubit)
        {
            switch (app.view.measureView.measureSelectedQbitText.text)
            {
                case "1":
                    app.controller.cubeController.edges.MoveXAxis(-1);
                    break;
                case "2":
                    app.controller.cubeController.edges.MoveYAxis(-1);
                    break;
                case "3":
                    app.controller.cubeController.edges.MoveZAxis(-1);
                    break;
                default:
                    break;
            }

            // Tells CloseMeasurementForm that an axis offset is in place and must be undone.
            app.model.measureModel.split = true;

            switch (tarQubit)
            {
                case 1:
                    app.controller.cubeController.edges.MoveXAxis(1);
                    break;
                case 2:
                    app.controller.cubeController.edges.MoveYAxis(1);
                    break;
                case 3:
                    app.controller.cubeController.edges.MoveZAxis(1);
                    break;
            }
        }

        /// <summary>
        /// Marks with -2 every amplitude whose target-qbit bit contradicts the picked outcome,
        /// writing into measureNewRegisterState. The pick flag must already be stored in
        /// measuredQbitsPick_export, and CalculateCurrentMeasurementStep later skips the -2
        /// entries.
        /// </summary>
        public void OverrideImpossibleStates()
        {
            bool state = false;
            // Indexes run with qbit 1 as the highest bit, so the target's bit stays constant over
            // runs of 2^(NQbits - target) entries. The switch picks that run length: for example
            // NQbits 3 and target 1 gives 4, NQbits 2 and target 1 gives 2, and NQbits 2 and
            // target 2 gives 1.
            int[] index = new int[] {4, 2, 1};

            int indexIterater = 0;

            switch (app.model.measureModel.currentMeasureTarget)
            {
                case 1:
                    indexIterater = 0;
                    if (app.model.NQbits <= 2)
                    {
                        indexIterater++;
                    }
                    if (app.model.NQbits == 1)
                    {
                        indexIterater++;
                    }
                    break;
                case 2:
                    indexIterater = 1;
                    if (app.model.NQbits == 2)
                    {
                        indexIterater++;
                    }
                    break;
                case 3:
                    indexIterater = 2;
                    break;
                default:
                    indexIterater = 0;
                    break;
            }
            var startIndex = index[indexIterater];

            // state starts false on the outcome-0 block and flips after every startIndex entries.
            // With stride 4 over 8 entries, entries 0-3 are false and 4-7 are true. A pick of 1
            // clears the false blocks, and a pick of 0 clears the true blocks.
            for (int i = 0; i < app.model.measureModel.measureRegisterStates.Length; i++)
            {
                if (state)
                {
                    if (!app.model.measureModel.measuredQbitsPick_export[app.model.measureModel.currentMeasureTarget - 1])
                    {
                        app.model.measureModel.measureNewRegisterState[i] = -2; // Override Dv with -2 for UI
                    }

                }
                else
                {
                    if (app.model.measureModel.measuredQbitsPick_export[app.model.measureModel.currentMeasureTarget - 1])
                    {
                        app.model.measureModel.measureNewRegisterState[i] = -2; // Override Dv with -2 for UI
                    }
                }

                if ((i + 1) % startIndex == 0)
                {
                    state = !state;
                }
            }
        }

        /// <summary>
        /// Sums the squared amplitudes of each outcome group as its probability. It then divides
        /// each amplitude by the square root of its group's probability, so each group becomes a
        /// normalised state. Results go to measureNewRegisterState, the result texts and the cube
        /// scale; nothing is committed to measureRegisterStates until a pick.
        /// </summary>
        public void CalculateCurrentMeasurementStep()
        {
            string v1opt1, v1opt2, v1opt1Cache, v1opt2Cache;
            v1opt1 = v1opt2 = v1opt1Cache = v1opt2Cache = "";
            double v1opt1sum, v1opt2sum;
            v1opt1sum = v1opt2sum = 0;
            // Unlike OverrideImpossibleStates, true here means the outcome-0 block, so option 1 is
            // outcome 0 in both methods.
            bool state = true;

            int[] index = new int[] {4, 2, 1};

            int indexIterater = 0;

            switch (app.model.measureModel.currentMeasureTarget)
            {
                case 1:
                    indexIterater = 0;
                    if (app.model.NQbits <= 2)
                    {
                        indexIterater++;
                    }
                    if (app.model.NQbits == 1)
                    {
                        indexIterater++;
                    }
                    break;
                case 2:
                    indexIterater = 1;
                    if (app.model.NQbits == 2)
                    {
                        indexIterater++;
                    }
                    break;
                case 3:
                    indexIterater = 2;
                    break;
                default:
                    indexIterater = 0;
                    break;
            }


            var startIndex = index[indexIterater];

            // Sum of Prob above 0 = v1opt1sum / Sum of Prob below 0 = v1opt2sum
            for (int i = 0; i < app.model.measureModel.measureRegisterStates.Length; i++)
            {
                // Entries marked -2 by an earlier pick are left out of both sums. They still count
                // toward the block boundary, so the flip stays aligned.
                if (app.model.measureModel.measureRegisterStates[i] == -2)
                {
                    if ((i + 1) % startIndex == 0)
                    {
                        state = !state;
                    }
                    continue;
                }
                if (state)
                {
                    v1opt1sum += Math.Pow(app.model.measureModel.measureRegisterStates[i], 2);
                }
                else
                {
                    v1opt2sum += Math.Pow(app.model.measureModel.measureRegisterStates[i], 2);
                }

                if ((i + 1) % startIndex == 0)
                {
                    state = !state;
                }
            }

            // Example: three qbits with every amplitude 0.35355 and target 1 gives 4 × 0.125 = 0.5
            // for each group.
            v1opt1sum = Math.Round(v1opt1sum, 4);
            v1opt2sum = Math.Round(v1opt2sum, 4);

            v1opt1 = v1opt1sum.ToString();
            v1opt2 = v1opt2sum.ToString();

            // state is not reset here. The first loop flipped it 2^target times (twice for 8
            // entries with stride 4), an even count for targets 1 to 3, so it is true again on
            // entry.
            for (int i = 0; i < app.model.measureModel.measureRegisterStates.Length; i++)
            {
                if (app.model.measureModel.measureRegisterStates[i] == -2)
                {
                    if ((i + 1) % startIndex == 0)
                    {
                        state = !state;
                    }
                    continue;
                }

                if (state)
                {
                    // A zero probability divides by 1 instead, leaving the amplitudes unscaled.
                    // Continuing the example, 0.35355 / sqrt(0.5) rounds to 0.5.
                    double tmp = app.model.measureModel.measureRegisterStates[i] / Math.Sqrt(v1opt1sum == 0 ? 1 : v1opt1sum);
                    tmp = Math.Round(tmp, 5);
                    app.model.measureModel.measureNewRegisterState[i] = tmp;
                    // Builds one line per state as amplitude, bar, binary index and closing
                    // bracket. A plus sign goes before non-negative amplitudes except on the first
                    // line, so the lines read as a sum.
                    v1opt1Cache +=  (v1opt1Cache != "" ? tmp >= 0 ? "+" : "" : "") + tmp + "|" + UtilityFunctionsComponent.IntAsBinary(i, app.model.NQbits) + app.model.cubeModel.angularBracket + "\n";
                }
                else
                {
                    double tmp = app.model.measureModel.measureRegisterStates[i] / Math.Sqrt(v1opt2sum == 0 ? 1 : v1opt2sum);
                    tmp = Math.Round(tmp, 5);
                    app.model.measureModel.measureNewRegisterState[i] = tmp;
                    v1opt2Cache += (v1opt2Cache != "" ? tmp >= 0 ? "+" : "" : "") + tmp + "|" + UtilityFunctionsComponent.IntAsBinary(i, app.model.NQbits) + app.model.cubeModel.angularBracket + "\n";
                }

                if ((i + 1) % startIndex == 0)
                {
                    state = !state;
                }
            }

            v1opt1 = v1opt1Cache;
            v1opt2 = v1opt2Cache;

            app.view.measureView.measureResult1Prob.text = v1opt1sum.ToString();
            app.view.measureView.measureResult2Prob.text = v1opt2sum.ToString();
            app.view.measureView.measureResult1State.text = v1opt1;
            app.view.measureView.measureResult2State.text = v1opt2;
            // Skipped entries keep whatever measureNewRegisterState already held, such as -2
            // markers, when the array is passed to the cube.
            app.controller.cubeController.vertices.UpdateCubeScaleFromArray(app.model.measureModel.measureNewRegisterState);
        }

        /// <summary>
        /// Blanks the outcome-0 result texts; outcome 1 is picked when this is called.
        /// </summary>
        public void ClearResult2UIValues()
        {
            app.view.measureView.measureResult1Prob.text = "";
            app.view.measureView.measureResult1State.text = "";
        }

        /// <summary>
        /// Blanks the outcome-1 result texts; this runs when outcome 0 is picked and when the form
        /// opens.
        /// </summary>
        public void ClearResult1UIValues()
        {
            app.view.measureView.measureResult2Prob.text = "";
            app.view.measureView.measureResult2State.text = "";
        }

        /// <summary>
        /// Commits outcome 0 for the selected qbit: records the qbit as measured, disables its
        /// button and stores the pick. It then marks the outcome-1 amplitudes and copies the
        /// renormalised values into measureRegisterStates, so the next qbit click works on the
        /// collapsed state.
        /// </summary>
        public void MeasurementPickStateZero(Text selqbit)
        {
            var temp = selqbit.text;

            switch (temp)
            {
                case "1":
                    app.model.measureModel.measuredQbits.Add(1);
                    app.view.measureView.measure_qbit1.DisableBtn();
                    app.view.measureView.measure_qbit1.RemoveColorIndicator();
                    break;
                case "2":
                    app.model.measureModel.measuredQbits.Add(2);
                    app.view.measureView.measure_qbit2.DisableBtn();
                    app.view.measureView.measure_qbit2.RemoveColorIndicator();
                    break;
                case "3":
                    app.model.measureModel.measuredQbits.Add(3);
                    app.view.measureView.measure_qbit3.DisableBtn();
                    app.view.measureView.measure_qbit3.RemoveColorIndicator();
                    break;
            }
            // Both export flags must be set before OverrideImpossibleStates, which reads the pick
            // flag to decide which block to clear.
            app.model.measureModel.measuredQbits_export[app.model.measureModel.currentMeasureTarget - 1] = true;
            app.model.measureModel.measuredQbitsPick_export[app.model.measureModel.currentMeasureTarget - 1] = false;
            app.model.measureModel.measuredQbitsPick.Add(false);
            ClearResult1UIValues();
            OverrideImpossibleStates();

            // measureNewRegisterState was filled by the last CalculateCurrentMeasurementStep, so a
            // qbit click must come before a pick.
            for(int i = 0; i < app.model.measureModel.measureRegisterStates.Length; i++)
            {
                app.model.measureModel.measureRegisterStates[i] = app.model.measureModel.measureNewRegisterState[i];
            }

            // The qbit click handlers set this label to a digit and enable the pick buttons before
            // any pick is made.
            MeasureHideCubeParts(Convert.ToInt32(selqbit.text), true);

            // Both pick buttons stay off until another qbit is clicked, so each selection gets one
            // pick.
            app.view.measureView.pick_state0.DisableBtn();
            app.view.measureView.pick_state1.DisableBtn();
        }


        /// <summary>
        /// Mirrors MeasurementPickStateZero for outcome 1: the stored pick is true, the outcome-0
        /// amplitudes are marked, the outcome-0 texts are cleared and HideCubePart receives false.
        /// </summary>
        public void MeasurementPickStateOne(Text selqbit)
        {
            var temp = selqbit.text;
            switch (temp)
            {
                case "1":
                    app.model.measureModel.measuredQbits.Add(1);
                    app.view.measureView.measure_qbit1.DisableBtn();
                    app.view.measureView.measure_qbit1.RemoveColorIndicator();
                    break;
                case "2":
                    app.model.measureModel.measuredQbits.Add(2);
                    app.view.measureView.measure_qbit2.DisableBtn();
                    app.view.measureView.measure_qbit2.RemoveColorIndicator();
                    break;
                case "3":
                    app.model.measureModel.measuredQbits.Add(3);
                    app.view.measureView.measure_qbit3.DisableBtn();
                    app.view.measureView.measure_qbit3.RemoveColorIndicator();
                    break;

            }
            app.model.measureModel.measuredQbits_export[app.model.measureModel.currentMeasureTarget - 1] = true;
            app.model.measureModel.measuredQbitsPick_export[app.model.measureModel.currentMeasureTarget - 1] = true;
            app.model.measureModel.measuredQbitsPick.Add(true);
            ClearResult2UIValues();
            OverrideImpossibleStates();

            for(int i = 0; i < app.model.measureModel.measureRegisterStates.Length; i++)
            {
                app.model.measureModel.measureRegisterStates[i] = app.model.measureModel.measureNewRegisterState[i];
            }

            MeasureHideCubeParts(Convert.ToInt32(selqbit.text), false);
            app.view.measureView.pick_state0.DisableBtn();
            app.view.measureView.pick_state1.DisableBtn();
        }


        /// <summary>
        /// Opens MeasurementForm and Closes QREAKL GUI
        /// </summary>
        public void OpenMeasurementFormOnClick()
        {
            // The pick buttons start disabled until a qbit is chosen.
            app.view.measureView.pick_state0.DisableBtn();
            app.view.measureView.pick_state1.DisableBtn();

            if (app.model.NQbits >= 1)
            {
                app.view.measureView.measure_qbit1.ColorIndicatorBtnClickable();
            }
            if (app.model.NQbits >= 2)
            {
                app.view.measureView.measure_qbit2.ColorIndicatorBtnClickable();
            }
            if (app.model.NQbits >= 3)
            {
                app.view.measureView.measure_qbit3.ColorIndicatorBtnClickable();
            }

            app.view.measureView.measureCanvasGroup.EnableCanvasGroup();
            // Passing measureRect makes it the GUI width that the camera viewport is resized
            // against.
            app.controller.navBarController.DeactivateMainUI(app.view.measureView.measureRect);

            if (app.model.NQbits >= 1)
            {
                app.view.measureView.measure_qbit1.EnableBtn();
            }

            // Qbit buttons beyond the register size are disabled; qbit 1 is enabled for any size
            // of at least one.
            if (app.model.NQbits >= 2)
            {
                app.view.measureView.measure_qbit2.EnableBtn();
            }
            else
            {
                app.view.measureView.measure_qbit2.DisableBtn();
            }

            if (app.model.NQbits >= 3)
            {
                app.view.measureView.measure_qbit3.EnableBtn();
            }
            else
            {
                app.view.measureView.measure_qbit3.DisableBtn();
            }

            ClearResult1UIValues();
            ClearResult2UIValues();

            // The working arrays hold 2^NQbits entries, 8 for three qbits, and the copy reads that
            // many register values.
            app.model.measureModel.measureRegisterStates = new double[Convert.ToInt32(Math.Pow(2, app.model.NQbits))];
            for (int i = 0; i < app.model.measureModel.measureRegisterStates.Length; i++)
            {
                app.model.measureModel.measureRegisterStates[i] = app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities.values[i];
            }
            app.model.measureModel.measureNewRegisterState = new double[Convert.ToInt32(Math.Pow(2, app.model.NQbits))];
            app.model.measureModel.measuredQbits = new List<int>();
            app.model.measureModel.measuredQbitsPick = new List<bool>();
            // The export flags always have three slots, indexed by target qbit minus one, whatever
            // the register size.
            app.model.measureModel.measuredQbits_export = new bool[3];
            app.model.measureModel.measuredQbitsPick_export = new bool[3];

        }
        /// <summary>
        /// Hides MeasureForm
        /// </summary>
        public void HideMeasurementForm()
        {
            app.view.measureView.measureCanvasGroup.DisableCanvasGroup();
        }
        public void ShowMeasurementForm()
        {
            app.view.measureView.measureCanvasGroup.EnableCanvasGroup();
        }
        /// <summary>
        /// Closes MeasurementForm and opens the QREAKL GUI Again
        /// </summary>
        public void CloseMeasurementForm()
        {

            // SplitCube has left the selected qbit's axis moved by +1. The label still names that
            // qbit, so the same switch moves it back.
            if (app.model.measureModel.split)
            {
                switch (app.view.measureView.measureSelectedQbitText.text)
                {
                    case "1":
                        app.controller.cubeController.edges.MoveXAxis(-1);
                        break;
                    case "2":
                        app.controller.cubeController.edges.MoveYAxis(-1);
                        break;
                    case "3":
                        app.controller.cubeController.edges.MoveZAxis(-1);
                        break;
                    default:
                        break;
                }
            }

            // Restores the placeholder so the first SplitCube after reopening matches no case and
            // moves nothing.
            app.view.measureView.measureSelectedQbitText.text = "1/2/3";
            app.view.measureView.measureCanvasGroup.DisableCanvasGroup();
            app.controller.navBarController.ActivateMainUI();
            app.controller.cubeController.vertices.SetCubeScale();

            // Any size other than 1 or 2 uses the three-qbit layout.
            if (app.model.NQbits == 1)
            {
                app.controller.cubeController.SetOneQbit();
            }
            else if (app.model.NQbits == 2)
            {
                app.controller.cubeController.SetTwoQbit();
            }
            else
            {
                app.controller.cubeController.SetThreeQbit();
            }
            app.controller.cubeController.vertices.EndAllScalingCoroutines();
        }
        /// <summary>
        /// SplitCube must run before the label changes, because it reads the label to undo the
        /// previous qbit's offset. The target must be set before the calculation, which derives its
        /// block length from it.
        /// </summary>
        public void MeasurementQbit1OnClick()
        {
            app.view.measureView.pick_state0.EnableBtn();
            app.view.measureView.pick_state1.EnableBtn();
            SplitCube(1);
            app.view.measureView.measureSelectedQbitText.text = "1";
            app.model.measureModel.currentMeasureTarget = 1;
            CalculateCurrentMeasurementStep();


        }
        public void MeasurementQbit2OnClick()
        {
            app.view.measureView.pick_state0.EnableBtn();
            app.view.measureView.pick_state1.EnableBtn();
            SplitCube(2);
            app.view.measureView.measureSelectedQbitText.text = "2";
            app.model.measureModel.currentMeasureTarget = 2;
            CalculateCurrentMeasurementStep();

        }
        public void MeasurementQbit3OnClick()
        {
            app.view.measureView.pick_state0.EnableBtn();
            app.view.measureView.pick_state1.EnableBtn();
            SplitCube(3);
            app.view.measureView.measureSelectedQbitText.text = "3";
            app.model.measureModel.currentMeasureTarget = 3;
            CalculateCurrentMeasurementStep();

        }

        /// <summary>
        /// Hide Cube Parts on Measurement Pick
        /// </summary>
        /// <param name="qbit"></param>
        /// <param name="state"></param>
        public void MeasureHideCubeParts(int qbit, bool state)
        {
            app.controller.cubeController.edges.HideCubePart(qbit, state); 
        }


        /// <summary>
        /// Hide Measurement UI, Open Export UI
        /// </summary>
        public void OpenExportForm()
        {
            // The flag is set before ExportBtnFunc, which reads it to configure the export
            // toggles.
            app.model.exportModel.openedFromMeasurement = true;
            app.controller.navBarController.ExportBtnFunc();
            // Only the measurement canvas is hidden here; the main UI stays off because
            // ExportBtnFunc deactivated it with the export rect.
            HideMeasurementForm();
        }

    }
}
