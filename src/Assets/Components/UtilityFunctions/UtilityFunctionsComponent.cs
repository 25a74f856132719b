using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

namespace Quatabex.Components.UtilityFunctions {
    /// <summary>
    /// A static class containing very useful functions
    /// </summary>
    public static class UtilityFunctionsComponent {
        /// <summary>
        /// IllegalColumnCount Exception
        /// for when a column count is not 3^x
        /// </summary>
        public class IllegalColumnCount : Exception {
            public IllegalColumnCount() { }
            public IllegalColumnCount(string message) : base(message) { }

        }
        /// <summary>
        /// IllegalMatrixMultiplication Exception
        /// for when a matrix multiplication is not satisfied
        /// </summary>
        public class IllegalMatrixMultiplication : Exception {
            //for when a matrix multiplication is not satisfied
            public IllegalMatrixMultiplication() { }
            public IllegalMatrixMultiplication(string message) : base(message) { }

        }
        /// <summary>
        /// IllegalMatrixException Exception
        /// </summary>
        public class IllegalMatrixException : Exception {
            public IllegalMatrixException() { }
            public IllegalMatrixException(string message) : base(message) { }
        }
        /// <summary>
        /// IllegalBitException Exception
        /// </summary>
        public class IllegalBitException : Exception {
            public IllegalBitException() { }
            public IllegalBitException(string message) : base(message) { }
        }


        /// <summary>
        /// Test and evaluate mathematical functions given as a string
        /// </summary>
        /// <param name="text"></param>
        /// <returns>Result of the given expression</returns>
        public static double CheckForExpression(this string text) {
            // Returns -1 when no sqrt(...) pattern is found; Math.Sqrt never yields -1, so callers
            // can tell it apart from a result.
            double result = 0;
            //Regex whether sqrt function is given or not
            Regex rgx = new Regex("[Ss]qrt\\([0-9]+[\\+\\-\\*\\/]*[0-9]*\\)");
            Match matchsqrt = rgx.Match(text);
            if (matchsqrt.Success) {
                //remove ( )
                string harvest = text.Substring(text.IndexOf('(') + 1, text.Length - (text.IndexOf('(') + 2));

                //find operator type if there is more than one number
                Match op = Regex.Match(harvest, @"[\+\-\*\/]");
                // With no operator the failed match has Index 0, so opchar is just the first
                // digit; the single-element branch never reads it.
                char opchar = harvest[op.Index];

                //split numbers into two including operator
                String[] elements = harvest.Split('+', '-', '*', '/');
                if (elements.Length == 1) {
                    // Convert.ToInt32 throws OverflowException for digits beyond the int range.
                    return Math.Sqrt(Convert.ToInt32(elements[0]));
                } else if (elements.Length == 2) {
                    // Stored as double so '/' is real division: "sqrt(7/2)" is sqrt(3.5), and a
                    // zero divisor yields infinity or NaN.
                    double arg1 = Convert.ToInt32(elements[0]);
                    double arg2 = Convert.ToInt32(elements[1]);

                    switch (opchar) {
                        case '+':
                            result = Math.Sqrt(arg1 + arg2);
                            break;
                        case '-':
                            // A negative difference makes Math.Sqrt return NaN rather than throw.
                            result = Math.Sqrt(arg1 - arg2);
                            break;
                        case '*':
                            result = Math.Sqrt(arg1 * arg2);
                            break;
                        case '/':
                            result = Math.Sqrt(arg1 / arg2);
                            break;
                    }
                } else {
                    throw new FormatException("Invalid number of elements found!");
                }
            } else {
                return -1;
            }

            return result;
        }

        /// <summary>
        /// Fade a text to alpha 1
        /// </summary>
        /// <param name="text"></param>
        public static void ShowText(this Text text) {
            // Color is a struct, so it is copied, changed and written back; the alpha change is
            // instant, not animated.
            Color tempcolor = text.color;
            tempcolor.a = 1f;
            text.color = tempcolor;
        }
        /// <summary>
        /// Fade a text to alpha 0
        /// </summary>
        /// <param name="text"></param>
        public static void HideText(this Text text) {
            Color tempcolor = text.color;
            tempcolor.a = 0f;
            text.color = tempcolor;
        }
        /// <summary>
        /// Hide a whole collection of UI-Elements
        /// </summary>
        /// <param name="group"></param>
        public static void DisableCanvasGroup(this CanvasGroup group) {
            if (group != null) {
                // Alpha alone would leave the group clickable; clearing interactable and
                // blocksRaycasts lets input reach elements behind it. A null group is ignored.
                group.alpha = 0f;
                group.interactable = false;
                group.blocksRaycasts = false;
            }
        }
        /// <summary>
        /// Show a whole collection of UI-Elements
        /// </summary>
        /// <param name="group"></param>
        public static void EnableCanvasGroup(this CanvasGroup group) {
            if (group != null) {
                group.alpha = 1f;
                group.interactable = true;
                group.blocksRaycasts = true;
            }
        }
        /// <summary>
        /// Fade a button to alpha 0.5 and set interactable off
        /// </summary>
        /// <param name="btn"></param>
        public static void DisableBtn(this Button btn) {
            Color tempcolor = btn.image.color;
            tempcolor.a = 0.5f;
            btn.image.color = tempcolor;
            btn.interactable = false;
        }
        /// <summary>
        /// Fade a button to alpha 0.5
        /// </summary>
        /// <param name="btn"></param>
        public static void IndicateNotSeletctedBtn(Button btn) {
            // Same fade as DisableBtn, but interactable is left untouched, so the button still
            // responds to clicks.
            Color tempcolor = btn.image.color;
            tempcolor.a = 0.5f;
            btn.image.color = tempcolor;
        }
        /// <summary>
        /// Fade a button to alpha 1 and set interactable on
        /// </summary>
        /// <param name="btn"></param>
        public static void EnableBtn(this Button btn) {
            Color tempcolor = btn.image.color;
            tempcolor.a = 1f;
            btn.image.color = tempcolor;
            btn.interactable = true;
        }
        /// <summary>
        /// Show a button
        /// </summary>
        /// <param name="btn"></param>
        public static void ShowBtn(Button btn) {
            btn.gameObject.SetActive(true);
        }
        /// <summary>
        /// Hide a button
        /// </summary>
        /// <param name="btn"></param>
        public static void HideBtn(Button btn) {
            btn.gameObject.SetActive(false);
        }
        /// <summary>
        /// Change the color of a button to green
        /// </summary>
        /// <param name="btn"></param>
        public static void ColorIndicatorBtnClickable(this Button btn) {
            btn.image.color = Color.green;
        }
        /// <summary>
        /// Change the color of a button to red
        /// </summary>
        /// <param name="btn"></param>
        public static void ColorIndicatorBtnNotClickable(this Button btn) {
            // Unity Color channels run from 0 to 1, hence the division by 255.
            btn.image.color = new Color(255.0f / 255.0f, 56.0f / 255.0f, 53.0f / 255.0f);
        }
        /// <summary>
        /// Reset the color of a button
        /// </summary>
        /// <param name="btn"></param>
        public static void RemoveColorIndicator(this Button btn) {
            btn.image.color = Color.white;
        }
        /// <summary>
        /// Convert a register state into its binary representation
        /// </summary>
        /// <param name="number"></param>
        /// <param name="NQbits"></param>
        /// <returns>Returns the binary representation as string</returns>
        public static string IntAsBinary(this int number, uint NQbits) {
            string returnvalue = "";
            // ReadBitFromUnsignedInt numbers bits from 1 (most significant) to 32 (least), so this
            // reads the lowest NQbits bits, high first. Example: 5 with NQbits 3 reads bits 30 to
            // 32, giving "101".
            for (int i = 32 - ((int)NQbits - 1); i <= 32; i++) {
                // NQbits 0 yields an empty string; above 32 the index is 0 or wraps when cast to
                // byte, and the read throws IllegalBitException.
                uint bit = ReadBitFromUnsignedInt((uint)number, (byte)i);
                returnvalue += bit.ToString();
            }
            return returnvalue;
        }
        /// <summary>
        /// Returns an unsigned int representing a bit on a certain position
        /// </summary>
        /// <param name="number"></param>
        /// <param name="bit"></param>
        /// <returns>the image of the n-byte, must be 0 or 1</returns>
        /// <exception cref="IllegalBitException"></exception>
        public static uint ReadBitFromUnsignedInt(uint number, byte bit) {
            //If the bit should be greater than 32 or lower than 1 throw an exception
            if (bit == 0 || bit > 32) throw new IllegalBitException("The bit you want to read does not exist! Legal values: 1-32 | Entered Value: " + bit);

            //Shift the bit we want to read to the end of the int
            //Shift the whole number right by 31, the result will be 1 or 0
            return (number << bit - 1) >> 31;
        }
    }
}
