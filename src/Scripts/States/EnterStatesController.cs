/*
 * Drives the form where the user types one amplitude per basis state of an n-qubit register, which
 * is 2^NQbits fields. It also keeps named sets of those entries in a text file under the
 * persistent data path. Each field is parsed by EnterStatesCheckFieldForDouble, and the sum of
 * squares, rounded to four places, must equal 1 before the confirm or save buttons accept the
 * input. Saves are stored one per line as the name, ';', then the values joined by '.', with ','
 * as the decimal mark. InitDropdown rebuilds both the model list and the dropdown from that file
 * so that a dropdown index minus one is a list index.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Quatabex.Application;
using Quatabex.Components.UtilityFunctions;
using Quatabex.QuantumRegisterSimulation;
using System.IO;
using System.Linq;
using System.Globalization;
using System;

namespace Quatabex.EnterStates
{
    /// <summary>
    /// Reads fields through app.view.enterStatesView and writes the register through app.model,
    /// both inherited from CubeSimElement.
    /// </summary>
    public class EnterStatesController : CubeSimElement
    {
        void Update()
        {

        }

        /// <summary>
        /// CheckForFile must run first so that InitDropdown finds the default save in a missing or
        /// emptied file.
        /// </summary>
        void Start()
        {
            CheckForFile();
            InitDropdown();
        }

        public void EnterStatesConfirmationButton()
        {
            // The sum of squared amplitudes must round to 1 for the state to be accepted as
            // normalised.
            double sumOfSquares = 0;
            bool checksOut = true;

            // One slot per basis state, e.g. NQbits = 3 gives 8 slots ordered like
            // enterStatesAllStates.
            double[] newAmplitudes = new double[(int)Math.Pow(2, app.model.NQbits)];

            for (int i = 0; i < Math.Pow(2, app.model.NQbits); i++)
            {
                // The field list is read by position, so it must hold at least 2^NQbits entries in
                // basis-state order.
                double tmp = EnterStatesCheckFieldForDouble(app.view.enterStatesView.enterStatesAllStates.ElementAt(i));

                // An unparsable field fails the whole confirm but still lets the loop finish, so
                // the shown sum covers the remaining fields.
                if (tmp == -2)
                {
                    checksOut = false;
                    continue;
                }

                double square = Math.Pow(tmp, 2);
                sumOfSquares += square;

                newAmplitudes[i] = tmp;
            }

            // Rounding to four places tolerates typed decimals: two fields of 0,70711 give about
            // 1,000009, which rounds to 1.
            if (Math.Round(sumOfSquares, 4) != 1)
            {
                checksOut = false;
            }

            Debug.Log("[ENTER STATES]: PRE " + checksOut);        
            if (checksOut)
            {
                app.model.qbitRegisterSimModel.RecreateObject(app.model.NQbits, QbitRegisterSimModel.MODE_REGISTER_STATE, newAmplitudes, app.view.enterStatesView.circuitToggle.isOn);
                app.controller.cubeController.vertices.UpdateCubeScale();
                app.controller.navBarController.UpdateRegisterStateUi();
                if (!app.isTutorial) EnterStatesDeclineButton();
            }
            else
            {
                // On failure the label turns red and shows the rounded sum, so the user sees how
                // far off the total is.
                app.view.enterStatesView.enterStatesCurrentProbLabel.color = Color.red;
                app.view.enterStatesView.enterStatesCurrentProbText.text = Math.Round(sumOfSquares, 4).ToString();
            }
        }

        /// <summary>
        /// Calculates the sum of the squares to check if registerPhase is valid
        /// </summary>
        public void CalculateCurrentRegisterProb()
        {
            // Live check after each edit: invalid fields count as 0, the sum is rounded to four
            // places, and the label and confirm button turn green or red.
            double checktNumber = 0;
            double tmp = 0;

            for (int i = 0; i < Math.Pow(2, app.model.NQbits); i++)
            {
                tmp = EnterStatesCheckFieldForDouble(app.view.enterStatesView.enterStatesAllStates.ElementAt(i));

                if (tmp == -2)
                {
                    // EnterStatesCheckFieldForDouble has already reset such a field's text to "0",
                    // so counting it as 0 matches what is shown.
                    checktNumber += 0;
                }
                else
                {
                    checktNumber += Math.Pow(tmp, 2);
                }
            }

            checktNumber = Math.Round(checktNumber, 4);

            if (checktNumber < 1)
            {
                app.view.enterStatesView.enterStatesCurrentProbLabel.color = Color.red;
                app.view.enterStatesView.enterStatesConfirmationButtonn.ColorIndicatorBtnNotClickable();
            }

            if (checktNumber > 1)
            {
                app.view.enterStatesView.enterStatesCurrentProbLabel.color = Color.red;
                app.view.enterStatesView.enterStatesConfirmationButtonn.ColorIndicatorBtnNotClickable();
            }

            // Exact comparison works because the value was rounded to four places above; the three
            // branches cover below, above and equal to 1.
            if (checktNumber == 1)
            {
                app.view.enterStatesView.enterStatesCurrentProbLabel.color = Color.green;
                app.view.enterStatesView.enterStatesConfirmationButtonn.ColorIndicatorBtnClickable();
            }

            app.view.enterStatesView.enterStatesCurrentProbText.text = checktNumber.ToString();
        }

        // Cancel button pressed and return to main UI
        public void EnterStatesDeclineButton()
        {
            // Returns to the main UI and history buttons, then disables every state panel and the
            // form itself, whatever NQbits is.
            app.controller.navBarController.ActivateMainUI();
            app.controller.historizationController.ShowButtons();

            app.view.enterStatesView.qbit1_state_panels.DisableCanvasGroup();
            app.view.enterStatesView.qbit2_state_panels.DisableCanvasGroup();
            app.view.enterStatesView.qbit3_state_panels.DisableCanvasGroup();

            app.view.enterStatesView.enterStatesCanvasGroup.DisableCanvasGroup();
        }

        /// <summary>
        /// Sets targetfield so the whole register sums to 1: if the other fields square-sum to
        /// 0,36, the target becomes sqrt(0,64) = 0,8. If the rest already reaches 1 or more, the
        /// target is left as it is.
        /// </summary>
        public void FillToFitCondition(InputField targetfield)
        {
            double checktNumber = 0;
            double tmp = 0;

            for (int i = 0; i < Math.Pow(2, app.model.NQbits); i++)
            {
                // The target is skipped by reference, so its old value never counts towards the
                // sum.
                if (targetfield!=app.view.enterStatesView.enterStatesAllStates.ElementAt(i))
                {
                    tmp = EnterStatesCheckFieldForDouble(app.view.enterStatesView.enterStatesAllStates.ElementAt(i));

                    if (tmp == -2)
                    {
                        continue;
                    }
                    else
                    {
                        checktNumber += Math.Pow(tmp, 2);
                    }
                }
                
            }

            checktNumber = Math.Round(checktNumber, 4);

            if (checktNumber<1)
            {
                targetfield.text = Math.Round(Math.Sqrt(1 - checktNumber),5).ToString();
            }
 
            // Runs after the target is written so the label and button reflect the filled-in
            // value.
            CalculateCurrentRegisterProb();
        }

        /// <summary>
        /// Checks for expression with library at first, if this goes wrongs tries to convert to double. Will set Text of field to zero if that goes wrong
        /// </summary>
        /// <param name="inputField">Inputfield which should be checked</param>
        /// <returns>Returns double value or -2 if conversion goes wrong</returns>
        public double EnterStatesCheckFieldForDouble(InputField inputField)
        {
            // Unlike the qubit form's parser, this one has no magnitude limit; a single field may
            // exceed 1 and is only caught by the sum check.
            double convertFieldValue = 0;

            try
            {
                // ',' is the decimal mark in the German culture used below, so the field's text is
                // rewritten from "0.5" to "0,5" in place.
                inputField.text = inputField.text.Replace('.', ',');

                convertFieldValue = inputField.text.CheckForExpression();

                // A return of -1 from the expression helper marks the text as not an expression,
                // so the plain number parse is tried instead.
                if (convertFieldValue == -1)
                {

                    convertFieldValue = Convert.ToDouble(inputField.text, CultureInfo.GetCultureInfo("de-DE"));
                }
            }
            catch (Exception)
            {
                // Any failure rewrites the field to "0" and returns -2, which callers treat as
                // invalid.
                inputField.text = "0";
                return -2;
            }

            return convertFieldValue;
        }

        #region ENTER_STATES_INPUT_FIELD_HANDLING
        /// <summary>
        /// Called on each edit; it refreshes the live probability display for parsable text.
        /// </summary>
        public void EnterStatesStateValueChange(InputField field)
        {
            try
            {
                field.text = field.text.Replace('.', ',');
                // When the text is not an expression, the German-culture parse throws
                // FormatException on unparsable text, which skips the probability update and
                // reaches the log below.
                if (field.text.CheckForExpression() == -1) Math.Round(Convert.ToDouble(field.text, CultureInfo.GetCultureInfo("de-DE")), 4);
                this.CalculateCurrentRegisterProb();
            }
            catch (FormatException e)
            {
                Debug.Log(e.Message);
            }
        }
        #endregion

        #region SAVE_AND_LOAD_STATES
        /// <summary>
        /// Saves the current field texts under the typed name if the state is normalised and the
        /// name is not already taken; the file is then re-read into the dropdown.
        /// </summary>
        public void SaveCurrentInputBtnOnClick()
        {
            // Clears an earlier success message so it only shows for this attempt.
            app.view.enterStatesView.SuccessText.HideText();

            double sumOfSquares = 0;
            bool checksOut = true;
            double[] newAmplitudes = new double[(int)Math.Pow(2, app.model.NQbits)];
            for (int i = 0; i < Math.Pow(2, app.model.NQbits); i++)
            {
                double tmp = EnterStatesCheckFieldForDouble(app.view.enterStatesView.enterStatesAllStates.ElementAt(i));

                if (tmp == -2)
                {
                    checksOut = false;
                    continue;
                }

                double square = Math.Pow(tmp, 2);
                sumOfSquares += square;
                newAmplitudes[i] = tmp;
            }
            if (Math.Round(sumOfSquares, 4) != 1)
            {
                checksOut = false;
            }

            // Names are compared with case-sensitive Equals against every loaded save, including
            // the tutorial example when it has been added.
            bool checkDuplicateName = false;
            foreach (var loadableModel in app.model.enterStatesModel.enterStatesLoadableStateModels)
            {
                if (loadableModel.name.Equals(app.view.enterStatesView.saveNameInput.text))
                {
                    checkDuplicateName = true;
                }
            }

            if (checkDuplicateName)
                app.view.enterStatesView.DuplicateError.ShowText();
            else
                app.view.enterStatesView.DuplicateError.HideText();

            if (checksOut && !checkDuplicateName)
            {
                // The raw field texts are saved rather than the parsed numbers, so expressions are
                // stored as typed, after the '.' to ',' rewrite done by the parser.
                string[] values = new string[(int)Math.Pow(2, app.model.NQbits)];
                for (int i = 0; i < Math.Pow(2, app.model.NQbits); i++)
                {
                    values[i] = app.view.enterStatesView.enterStatesAllStates.ElementAt(i).text;
                }
                // An empty name writes nothing and shows no success text, but the dropdown is
                // still rebuilt.
                if (app.view.enterStatesView.saveNameInput.text != "")
                {
                    var saveModel = new EnterStatesLoadableStateModel
                    {
                        name = app.view.enterStatesView.saveNameInput.text,
                        values = values
                    };
                    ExportStateModel(saveModel);
                    app.view.enterStatesView.SuccessText.ShowText();
                }
                // Rebuilding from the file puts the new line at the end of the list and the
                // dropdown.
                InitDropdown();
            }
            else
            {
                if (!checksOut)
                {
                    app.view.enterStatesView.enterStatesCurrentProbLabel.color = Color.red;
                    app.view.enterStatesView.enterStatesCurrentProbText.text = Math.Round(sumOfSquares, 4).ToString();
                }
            }
        }

        /// <summary>
        /// Activate or deactivate the buttons for each register state depending on selected State via Dropdown
        /// </summary>
        /// <param name="idx">Index of the state in selected Dropdown</param>
        public void DropdownIndexChanged(int idx)
        {
            // Index 0 is the "Select Save..." placeholder added by InitDropdown, so the other
            // indices are shifted down by one to reach the list.
            if (idx != 0)
            {
                app.model.enterStatesModel.selectedModel = app.model.enterStatesModel.enterStatesLoadableStateModels[idx - 1];
                // disable red coloring if previously changed
                app.view.enterStatesView.allSavesDropdown.captionText.color = Color.black;
            }
            else
            {
                // Choosing the placeholder clears the selection, so Load and Delete colour the
                // caption red instead of acting.
                app.model.enterStatesModel.selectedModel = null;
            }
        }

        /// <summary>
        /// Copies the selected save's values into the input fields by position, or colours the
        /// caption red when nothing is selected.
        /// </summary>
        public void LoadSaveBtnOnClick()
        {
            if (app.model.enterStatesModel.selectedModel != null)
            {
                app.view.enterStatesView.allSavesDropdown.captionText.color = Color.black;

                // The loop follows the save's value count, so a save of fewer values leaves the
                // later fields as they were.
                for (int i = 0; i < app.model.enterStatesModel.selectedModel.values.Length; i++)
                {
                    app.view.enterStatesView.enterStatesAllStates[i].text = app.model.enterStatesModel.selectedModel.values[i].ToString();
                }
            }
            else
            {
                app.view.enterStatesView.allSavesDropdown.captionText.color = Color.red;
            }
        }

        /// <summary>
        /// Removes the selected save from the file by its position in the loaded list, then
        /// rebuilds the dropdown and clears the selection.
        /// </summary>
        public void DeleteSaveBtnOnClick()
        {
            int saveIdx = 0;
            List<string> currentSaves = new List<string>();

            if (app.model.enterStatesModel.selectedModel != null)
            {
                // disable red coloring if previously changed
                app.view.enterStatesView.allSavesDropdown.captionText.color = Color.black;

                int idx = 0;

                // The index is found by name; because saved names are unique, this is the single
                // matching entry, and that position equals the file line number since InitDropdown
                // reads lines in order.
                foreach (var item in app.model.enterStatesModel.enterStatesLoadableStateModels)
                {
                    if (app.model.enterStatesModel.selectedModel.name == item.name)
                    {
                        saveIdx = idx;
                    }
                    idx++;
                }

                // The file is re-read at this point, so the removal applies to the current
                // contents.
                currentSaves = File.ReadAllLines(UnityEngine.Application.persistentDataPath + app.model.enterStatesModel.filename).ToList();
                // the tutorial's example save is not in the file
                if (saveIdx < currentSaves.Count) currentSaves.RemoveAt(saveIdx);
                File.WriteAllLines(UnityEngine.Application.persistentDataPath + app.model.enterStatesModel.filename, currentSaves);

                // The list is rebuilt from the shortened file before the selection is cleared.
                InitDropdown();
                app.model.enterStatesModel.selectedModel = null;
            }
            else
            {
                app.view.enterStatesView.allSavesDropdown.captionText.color = Color.red;
            }
        }

        /// <summary>
        /// Initializes the Dropdown menu based on the loadable states in the saved states file
        /// </summary>
        public void InitDropdown()
        {
            // Clears the dropdown and the loadable model list, then refills both from the save
            // file, with the tutorial example appended last when in the tutorial.
            string[] currentSaves = null;
            
            // Clear existing values, start with empty list
            app.view.enterStatesView.allSavesDropdown.ClearOptions();
            // Clearing first keeps entries from doubling, since this runs again after each save
            // and delete.
            app.model.enterStatesModel.enterStatesLoadableStateModels.Clear();

            // Check if file exists
            if (File.Exists(UnityEngine.Application.persistentDataPath + app.model.enterStatesModel.filename))
            {
                currentSaves = File.ReadAllLines(UnityEngine.Application.persistentDataPath + app.model.enterStatesModel.filename);
            }

            // Without a file the loop simply has no lines, and the dropdown ends up with only the
            // placeholder.
            if (currentSaves == null)
            {
                currentSaves = new string[] { };
            }

            EnterStatesLoadableStateModel tmp = new EnterStatesLoadableStateModel();
            foreach (var save in currentSaves)
            {
                // Example line "A;0,5.0,5" gives the name "A" and the values "0,5" and "0,5",
                // because ',' is the decimal mark and '.' separates values.
                var splittedString = save.Split(';');
                // the values follow the last ';', a name may hold one
                tmp.name = save.Contains(';') ? save.Substring(0, save.LastIndexOf(';')) : save;

                // Only the text after the last ';' holds the values, so they are split on '.'.
                splittedString = splittedString[splittedString.Length - 1].Split('.');
                tmp.values = new string[splittedString.Length];

                for (int i = 0; i < splittedString.Length; i++)
                {
                    tmp.values[i] = splittedString[i];
                }

                app.model.enterStatesModel.enterStatesLoadableStateModels.Add(tmp);

                // A fresh object is made for each line so list entries do not share one instance.
                tmp = new EnterStatesLoadableStateModel();
            }

            List<string> options = new List<string>();
            // The placeholder at index 0 is what DropdownIndexChanged offsets for.
            options.Add("Select Save...");
            foreach (var item in app.model.enterStatesModel.enterStatesLoadableStateModels)
            {
                options.Add(item.name);
            }

            // The example is appended after the file entries, so its list index is past the last
            // file line.
            if (app.isTutorial)
            {
                app.model.enterStatesModel.enterStatesLoadableStateModels.Add(Tutorials.Forms.Forms2Controller.exampleLoadable);
                options.Add(Tutorials.Forms.Forms2Controller.exampleLoadable.name);
            }

            app.view.enterStatesView.allSavesDropdown.AddOptions(options);
        }

        /// <summary>
        /// Exports the model to the saved states file for saving purposes
        /// </summary>
        /// <param name="model">Model for one loadable state</param>
        private void ExportStateModel(EnterStatesLoadableStateModel model)
        {
            // Appends one line of the form name;v1.v2...vn plus a newline. Because the values use
            // ',' as the decimal mark, '.' can serve as the separator: name "A" with "0,5" and
            // "0,5" becomes "A;0,5.0,5\n".
            string adder = "";

            // Add name
            adder = adder + model.name + ";";

            for (int i = 0; i < model.values.Length; i++)
            {
                // A '.' inside a value would be read as a separator on load, so each '.' is turned
                // into ',' before writing.
                adder = adder + model.values[i].ToString().Replace(".", ",") + (i + 1 < model.values.Length ? "." : "\n");
            }
            // AppendAllText creates the file if it does not exist and adds the line at the end.
            File.AppendAllText(UnityEngine.Application.persistentDataPath + app.model.enterStatesModel.filename, adder);
        }
        #endregion

        #region MISCELLANEOUS

        /// <summary>
        /// Adds the corresponding binary numbers to each register state after it gets enabled
        /// </summary>
        public void AdjustStateLabels()
        {
            // Each label keeps the text up to and including its first space and gets the index
            // formatted by IntAsBinary with NQbits. The labels must be in basis-state order.
            int tmp = 0;
            foreach (var item in app.view.enterStatesView.enterStatesAllStateLabels)
            {
                // A label without a space gives IndexOf -1, so the prefix is empty and the whole
                // text is replaced.
                item.text = item.text.Substring(0, item.text.IndexOf(" ")+1) + tmp.IntAsBinary(app.model.NQbits);
                tmp++;
            }
        }

        /// <summary>
        /// Checks if the file containing the save states exists and contains data. Adds default save if not.
        /// </summary>
        private void CheckForFile()
        {
            // Seeds defaultSaves when the file is missing or has no lines; a file that still holds
            // saves is left untouched.
            if (!File.Exists(UnityEngine.Application.persistentDataPath + app.model.enterStatesModel.filename))
            {
                File.WriteAllLines(UnityEngine.Application.persistentDataPath + app.model.enterStatesModel.filename, app.model.enterStatesModel.defaultSaves);
            }
            else
            {
                if (File.ReadAllLines(UnityEngine.Application.persistentDataPath + app.model.enterStatesModel.filename).Length==0)
                {
                    File.WriteAllLines(UnityEngine.Application.persistentDataPath + app.model.enterStatesModel.filename, app.model.enterStatesModel.defaultSaves);
                }
            }
        }
        #endregion
    }

    #region MODEL

    /// <summary>
    /// One named save: the display name and the field texts in basis-state order.
    /// </summary>
    public class EnterStatesLoadableStateModel
    {

        public string name { get; set; }

        /// <summary>
        /// Defaults to 8 slots; InitDropdown replaces the array with one sized to the parsed line.
        /// </summary>
        public string[] values { get; set; } = new string[8];

        public EnterStatesLoadableStateModel()
        {

        }

        /// <summary>
        /// Copies exactly 8 entries, the default array length, so the passed array must hold at
        /// least 8.
        /// </summary>
        public EnterStatesLoadableStateModel(string name, string[] values)
        {
            this.name = name;
            for (int i = 0; i < this.values.Length; i++)
            {
                this.values[i] = values[i];
            }
        }

        /// <summary>
        /// Produces the same name;values layout as the save file, but without the '.' to ','
        /// replacement that ExportStateModel applies.
        /// </summary>
        public override string ToString()
        {
            return name + ";" + string.Join(".", values);
        }
    }

    /// <summary>
    /// Shared save state: the selected entry, the file name, the list behind the dropdown and the
    /// lines used to seed a missing or empty file.
    /// </summary>
    public class EnterStatesModel : CubeSimElement
    {
        public EnterStatesLoadableStateModel selectedModel;
        /// <summary>
        /// The leading '/' is needed because the name is appended directly to persistentDataPath.
        /// </summary>
        public string filename = "/savedStates.txt";
        public List<EnterStatesLoadableStateModel> enterStatesLoadableStateModels = new List<EnterStatesLoadableStateModel>();
        /// <summary>
        /// Written in the save-file format, one name and eight values.
        /// </summary>
        public string[] defaultSaves = new string[]
        {
            "Teleportation;0,35355.-0,61237.0.0.0.0.0,35355.-0,61237"
        };
    }
    #endregion

    #region VIEW
    /// <summary>
    /// Scene references for the state form, assigned outside this code and read by
    /// EnterStatesController through app.view.enterStatesView.
    /// </summary>
    public class EnterStatesView : CubeSimElement
    {
        public CanvasGroup enterStatesCanvasGroup;
        public Button enterStatesConfirmationButtonn;
        public Button enterStatesAbortButton;

        /// <summary>
        /// Read by position as basis states 0 to 2^NQbits - 1, so the list order must match the
        /// labels.
        /// </summary>
        public List<InputField> enterStatesAllStates;
        public List<Text> enterStatesAllStateLabels;


        public CanvasGroup qbit1_state_panels;

        public CanvasGroup qbit2_state_panels;

        public CanvasGroup qbit3_state_panels;


        public Text enterStatesCurrentProbText;
        public Text enterStatesCurrentProbLabel;
        double enterStatesCurrentProb;

        //Saves
        public Button saveCurrentInputBtn;
        public Button loadSaveBtn;
        public Button deleteButton;
        public InputField saveNameInput;
        public Dropdown allSavesDropdown;

        // Save Helptext
        public Text DuplicateError;
        public Text SuccessText;

        public RectTransform enterStatesRect;
        public Toggle circuitToggle;
    }
    #endregion
}
