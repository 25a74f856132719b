/*
 * Handles the form where the user types an alpha and a beta amplitude for each of up to three
 * qubits and turns the entries into a new register. Every value goes through
 * EnterQbitsCheckFieldForDouble. That method tries the expression helper first, falls back to a
 * German-culture number parse, and rejects anything whose square exceeds 1 by colouring the field
 * red and returning -2. Editing one amplitude fills its partner with the square root of one minus
 * its square, then calls CheckFormCondition to recolour the confirm button. On confirm, the values
 * are rounded to five places and passed to the register model, and the cube and nav bar are
 * refreshed. EnterQbitsView holds the scene references the controller reads through app.view.
 */
using System;
using System.Globalization;
using UnityEngine;
using Quatabex.Application;
using Quatabex.Components.UtilityFunctions;
using Quatabex.QuantumRegisterSimulation;
using UnityEngine.UI;

namespace Quatabex.EnterQbits
{
    /// <summary>
    /// Reaches the model, the view and the other controllers only through the app reference
    /// inherited from CubeSimElement.
    /// </summary>
    public class EnterQbitsController : CubeSimElement
    {
        /// <summary>
        /// Closes the qubit form by restoring the main UI and history buttons and disabling all
        /// three qubit panels and the outer canvas group; the confirm handler also calls this
        /// outside the tutorial.
        /// </summary>
        public void EnterQubitsDeclineButton()
        {
            app.controller.navBarController.ActivateMainUI();
            app.controller.historizationController.ShowButtons();

            app.view.enterQbitsView.qbit1_panel.DisableCanvasGroup();
            app.view.enterQbitsView.qbit2_panel.DisableCanvasGroup();
            app.view.enterQbitsView.qbit3_panel.DisableCanvasGroup();
            app.view.enterQbitsView.enterQubitsCanvasGroup.DisableCanvasGroup();
    
        }

        #region ENTER_RANDOM_QBITS
        /// <summary>
        /// Takes the value from the input fields and saves them as double to simulation model
        /// </summary>
        public void EnterQbitsConfirmationButton()
        {
            // Qubits beyond NQbits keep 0 here and are never validated, so for NQbits = 1 only the
            // qubit 1 fields decide the outcome.
            double alpha1 = 0;
            double beta1 = 0;
            double alpha2 = 0;
            double beta2 = 0;
            double alpha3 = 0;
            double beta3 = 0;
            bool checkConditions = true;

            if (app.model.NQbits >= 1)
            {
                alpha1 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit1_alpha);
                beta1 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit1_beta);
                
                // -2 is the sentinel from EnterQbitsCheckFieldForDouble; it cannot be a valid
                // entry because its square is above 1, so it is rejected there anyway.
                if (alpha1==-2||beta1==-2)
                {
                    checkConditions = false;
                }
            }

            if (app.model.NQbits >= 2)
            {
                alpha2 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit2_alpha);
                beta2 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit2_beta);
                
                if (alpha2 == -2 || beta2 == -2)
                {
                    checkConditions = false;
                }
            }

            if (app.model.NQbits >= 3)
            {
                alpha3 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit3_alpha);
                beta3 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit3_beta);
                
                if (alpha3 == -2 || beta3 == -2)
                {
                    checkConditions = false;
                }
            }

            // Only range and parse errors block confirmation; the code does not check here that
            // alpha squared plus beta squared equals 1.
            if (checkConditions)
            {
                // Layout is alpha/beta pairs per qubit, [a1, b1, a2, b2, a3, b3], so NQbits = 2
                // gives a length of 4 and leaves indices 4 and 5 unused.
                double[] newAmplitudes = new double[(int)app.model.NQbits * 2];

                if (app.model.NQbits >= 1)
                {
                    newAmplitudes[0] = Math.Round(alpha1, 5);
                    newAmplitudes[1] = Math.Round(beta1, 5);
                }

                if (app.model.NQbits >= 2)
                {
                    newAmplitudes[2] = Math.Round(alpha2, 5);
                    newAmplitudes[3] = Math.Round(beta2, 5);
                }

                if (app.model.NQbits >= 3)
                {
                    newAmplitudes[4] = Math.Round(alpha3, 5);
                    newAmplitudes[5] = Math.Round(beta3, 5);
                }

                // Toggle add circuit from QBIT register
                app.model.qbitRegisterSimModel.RecreateObject(app.model.NQbits, QbitRegisterSimModel.MODE_QBITS, newAmplitudes, app.view.enterQbitsView.circuitToggle.isOn);
                // The cube scale and the register state text are refreshed after RecreateObject so
                // that they read the new register.
                app.controller.cubeController.vertices.UpdateCubeScale();
                app.controller.navBarController.UpdateRegisterStateUi();
                // In the tutorial the form stays open after a successful confirm.
                if (!app.isTutorial) EnterQubitsDeclineButton();
            }
        }

        /// <summary>
        /// Checks for expression with library at first, if this goes wrongs tries to convert to double. Will set Text of field to zero if that goes wrong
        /// </summary>
        /// <param name="inputField">Inputfield which should be checked</param>
        /// <returns>Returns double value or -2 if conversion goes wrong</returns>
        public double EnterQbitsCheckFieldForDouble(InputField inputField)
        {
            // Starts at the -2 failure value so that any path that leaves early without a result
            // reports failure.
            double convertFieldValue = -2;

            // Resets a previous red error colour so a field that has been corrected turns white
            // again.
            inputField.image.color = Color.white;


            try
            {
                // The parse below uses the German culture, where ',' is the decimal mark, so "0.5"
                // is first rewritten in the field itself to "0,5" and then read as 0.5.
                inputField.text = inputField.text.Replace('.', ',');

                convertFieldValue = inputField.text.CheckForExpression();

                // A return of -1 from the expression helper is treated as "not an expression", and
                // the plain number parse is tried instead.
                if (convertFieldValue == -1)
                {
                    convertFieldValue = Convert.ToDouble(inputField.text, CultureInfo.GetCultureInfo("de-DE"));
                }

                //min/max Value Check
                if (Math.Pow(convertFieldValue, 2) > 1)
                {
                    // Any value with magnitude above 1, e.g. 1,2 whose square is 1,44, turns the
                    // field red and is reported as -2.
                    inputField.image.color = new Color(255f / 255f, 51f / 255f, 51f / 255f);
                    return -2;  
                }
            }
            catch (System.Exception)
            {
                // Every exception, including a failed number parse, ends in the same red field and
                // -2 result.
                inputField.image.color = new Color(255f / 255f, 51f / 255f, 51f / 255f);
                convertFieldValue = -2;
            }

            return convertFieldValue;
        }
        #endregion

        #region ENTER_AMPLITUDES_INPUT_FIELD_HANDLING
        /// <summary>
        /// Mirrors an edit of qubit 1 alpha into beta: alpha 0,6 gives sqrt(1 - 0,36) = 0,8,
        /// written into the beta field with five-place rounding. Values outside [-1, 1] leave beta
        /// unchanged.
        /// </summary>
        public void EnterAmplitudesQbit1AlphaValueChange(InputField inputField)
        {
            double conversion;
            double zw = 0;
            inputField.text = inputField.text.Replace('.', ',');
            try
            {

                // An expression result is used unrounded, whereas the plain parse below is rounded
                // to five places before the square root is taken.
                conversion = inputField.text.CheckForExpression();

                if (conversion == -1)
                {
                    conversion = Math.Round(Convert.ToDouble(inputField.text, CultureInfo.GetCultureInfo("de-DE")), 5);
                }

                if (Math.Pow(conversion, 2) <= 1)
                {
                    zw = Math.Round(Math.Sqrt(1 - Math.Pow(conversion, 2)), 5);
                    app.view.enterQbitsView.qbit1_beta.text = zw.ToString();
                }
            }
            catch (FormatException e)
            {
                Debug.Log(e.Message);
            }

            CheckFormCondition();
        }

        /// <summary>
        /// Same as the alpha handler in the other direction: an edit of qubit 1 beta sets alpha to
        /// sqrt(1 - beta²), rounded to five places.
        /// </summary>
        public void EnterAmplitudesQbit1BetaValueChange(InputField field)
        {
            double conversion;
            double zw = 0;
            field.text = field.text.Replace('.', ',');
            try
            {
                conversion = field.text.CheckForExpression();

                if (conversion == -1)
                {
                    conversion = Math.Round(Convert.ToDouble(field.text, CultureInfo.GetCultureInfo("de-DE")), 5);
                }

                if (Math.Pow(conversion, 2) <= 1)
                {
                    zw = Math.Round(Math.Sqrt(1 - Math.Pow(conversion, 2)), 5);
                    app.view.enterQbitsView.qbit1_alpha.text = zw.ToString();
                }
            }
            catch (FormatException e)
            {

                Debug.Log(e.Message);
            }

            CheckFormCondition();
        }

        /// <summary>
        /// Qubit 2 counterpart of the qubit 1 alpha handler; it writes the derived value into
        /// qbit2_beta.
        /// </summary>
        public void EnterAmplitudesQbit2AlphaValueChange(InputField field)
        {
            double conversion;
            double zw = 0;
            field.text = field.text.Replace('.', ',');
            try
            {
                conversion = field.text.CheckForExpression();

                if (conversion == -1)
                {
                    conversion = Math.Round(Convert.ToDouble(field.text, CultureInfo.GetCultureInfo("de-DE")), 5);
                }

                if (Math.Pow(conversion, 2) <= 1)
                {
                    zw = Math.Round(Math.Sqrt(1 - Math.Pow(conversion, 2)), 5);
                    app.view.enterQbitsView.qbit2_beta.text = zw.ToString();

                }
            }
            catch (FormatException e)
            {
                Debug.Log(e.Message);
            }

            CheckFormCondition();
        }
        /// <summary>
        /// Qubit 2 beta handler; it writes sqrt(1 - beta²) into qbit2_alpha.
        /// </summary>
        public void EnterAmplitudesQbit2BetaValueChange(InputField field)
        {
            double conversion;
            double zw = 0;
            field.text = field.text.Replace('.', ',');
            try
            {
                conversion = field.text.CheckForExpression();

                if (conversion == -1)
                {
                    conversion = Math.Round(Convert.ToDouble(field.text, CultureInfo.GetCultureInfo("de-DE")), 5);
                }

                if (Math.Pow(conversion, 2) <= 1)
                {
                    zw = Math.Round(Math.Sqrt(1 - Math.Pow(conversion, 2)), 5);
                    app.view.enterQbitsView.qbit2_alpha.text = zw.ToString();
                }
            }
            catch (FormatException e)
            {
                Debug.Log(e.Message);
            }

            CheckFormCondition();
        }

        /// <summary>
        /// Qubit 3 alpha handler; it writes the derived value into qbit3_beta.
        /// </summary>
        public void EnterAmplitudesQbit3AlphaValueChange(InputField field)
        {
            double conversion;
            double zw = 0;
            field.text = field.text.Replace('.', ',');
            try
            {
                conversion = field.text.CheckForExpression();

                if (conversion == -1)
                {
                    conversion = Math.Round(Convert.ToDouble(field.text, CultureInfo.GetCultureInfo("de-DE")), 5);
                }

                if (Math.Pow(conversion, 2) <= 1)
                {
                    zw = Math.Round(Math.Sqrt(1 - Math.Pow(conversion, 2)), 5);
                    app.view.enterQbitsView.qbit3_beta.text = zw.ToString();
                }
            }
            catch (FormatException e)
            {
                Debug.Log(e.Message);
            }

            CheckFormCondition();
        }

        /// <summary>
        /// Qubit 3 beta handler; it writes the derived value into qbit3_alpha.
        /// </summary>
        public void EnterAmplitudesQbit3BetaValueChange(InputField field)
        {
            double conversion;
            double zw = 0;
            field.text = field.text.Replace('.', ',');
            try
            {
                conversion = field.text.CheckForExpression();

                if (conversion == -1)
                {
                    conversion = Math.Round(Convert.ToDouble(field.text, CultureInfo.GetCultureInfo("de-DE")), 5);
                }

                if (Math.Pow(conversion, 2) <= 1)
                {
                    zw = Math.Round(Math.Sqrt(1 - Math.Pow(conversion, 2)), 5);
                    app.view.enterQbitsView.qbit3_alpha.text = zw.ToString();
                }
            }
            catch (FormatException e)
            {
                Debug.Log(e.Message);
            }

            CheckFormCondition();
        }

        /// <summary>
        /// Re-validates every active field through EnterQbitsCheckFieldForDouble, which also
        /// recolours each field. It only sets the confirm button's look; the confirm handler
        /// repeats the validation itself.
        /// </summary>
        public void CheckFormCondition()
        {
            double alpha1 = 0;
            double beta1 = 0;
            double alpha2 = 0;
            double beta2 = 0;
            double alpha3 = 0;
            double beta3 = 0;
            bool checkConditions = true;

            if (app.model.NQbits >= 1)
            {
                alpha1 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit1_alpha);
                beta1 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit1_beta);
             
                if (alpha1 == -2 || beta1 == -2)
                {
                    checkConditions = false;
                }
            }

            if (app.model.NQbits >= 2)
            {
                alpha2 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit2_alpha);
                beta2 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit2_beta);
           
                if (alpha2 == -2 || beta2 == -2)
                {
                    checkConditions = false;
                }
            }

            if (app.model.NQbits >= 3)
            {
                alpha3 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit3_alpha);
                beta3 = EnterQbitsCheckFieldForDouble(app.view.enterQbitsView.qbit3_beta);
            
                if (alpha3 == -2 || beta3 == -2)
                {
                    checkConditions = false;
                }
            }

            // Clickable means that every field of the first NQbits qubits parsed and lies within
            // [-1, 1].
            if (checkConditions)
            {
                app.view.enterQbitsView.enterAmplitudesConfirmationButton.ColorIndicatorBtnClickable();
            }
            else
            {
                app.view.enterQbitsView.enterAmplitudesConfirmationButton.ColorIndicatorBtnNotClickable();
            }
        }
        #endregion
    }

    /// <summary>
    /// Scene references for the qubit form, assigned outside this code and read by
    /// EnterQbitsController through app.view.enterQbitsView.
    /// </summary>
    public class EnterQbitsView : CubeSimElement
    {
        public CanvasGroup enterQubitsCanvasGroup;
        public Button enterAmplitudesConfirmationButton;
        public Button enterAmplitudesAbortButton;
        
        public InputField qbit1_alpha;
        public InputField qbit1_beta;
        
        public InputField qbit2_alpha;
        public InputField qbit2_beta;

        public InputField qbit3_alpha;
        public InputField qbit3_beta;

        /// <summary>
        /// One panel per qubit; the decline handler disables all three, whatever NQbits is.
        /// </summary>
        public CanvasGroup qbit1_panel;

        public CanvasGroup qbit2_panel;

        public CanvasGroup qbit3_panel;

        public RectTransform enterQbitsRect;

        public Toggle circuitToggle;

        // Start is called before the first frame update
        void Start()
        {
            // Hides the form at start so it only appears when another part of the UI enables it.
            enterQubitsCanvasGroup.DisableCanvasGroup();
        }
    }
}
