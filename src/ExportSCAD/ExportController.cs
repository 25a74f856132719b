/*
 * Builds an OpenSCAD script from the simulated register state and writes it to the configured
 * export folder. ConfirmExport picks a parser from the two toggles. Each parser fills an
 * OpenSCADModel with the mode and viewport for the qubit count and with the state probabilities;
 * the measurement parser also adds the measured-qubit flags. ExportToSCAD turns that model into
 * script lines, writes a timestamped .scad file and shows a success or exception label. The other
 * methods run the form: closing back to the measurement form or the main UI, choosing a folder,
 * and showing the current path.
 */
using System;
using System.Collections.Generic;
using Quatabex.Application;
using Quatabex.Components.UtilityFunctions;
using SFB;
using UnityEngine;

namespace Quatabex.ExportSCAD
{
    public class ExportController : CubeSimElement
    {
	    /// <summary>
	    /// Runs when the component loads, so the path label and missing-path warning match the
	    /// stored configuration before the form is first opened.
	    /// </summary>
	    private void Awake()
		{
			UpdateExportPathVariables();
		}

        public void CloseExportFormBtn()
        {
	        UtilityFunctionsComponent.DisableCanvasGroup(app.view.exportView.exportCanvasGroup);

	        // The openedFromMeasurement flag decides where closing returns. Either it goes back to
	        // the measurement form, with the flag cleared so the next opening starts fresh, or it
	        // goes to the main UI with the history buttons shown again.
	        if (!app.model.exportModel.openedFromMeasurement)
	        {
		        app.controller.historizationController.ShowButtons();
	        }

	        if (app.model.exportModel.openedFromMeasurement)
	        {
		        app.model.exportModel.openedFromMeasurement = false;
		        app.controller.measureController.ShowMeasurementForm();
	        }
	        else
	        {
		        app.controller.navBarController.ActivateMainUI();
	        }
        }

        public void ConfirmExport()
        {
	        // When the panes toggle is on, it wins whatever the displayed-model toggle says; with
	        // both off, nothing is exported.
	        if (app.view.exportView.displayedModelToggle.isOn && !app.view.exportView.panesToggle.isOn)
	        {
		        ParseExportModel();
	        }
	        else if (app.view.exportView.panesToggle.isOn)
	        {
		        ParseExportFromMeasurement();
	        }
        }

        public void ParseExportFromMeasurement()
	    {
		    OpenSCADModel exportModel = new OpenSCADModel();
		    // Qubit counts other than 1 to 3 leave mode at 0 and vpr null.
		    switch (app.model.NQbits)
		    {
			    case 1:
				    exportModel.mode = 1;
				    exportModel.vpr = ExportModel.vpr_1_qubit;
					break;
			    case 2:
				    exportModel.mode = 2;
				    exportModel.vpr = ExportModel.vpr_2_qubit;
					break;
			    case 3:
				    exportModel.mode = 3;
				    exportModel.vpr = ExportModel.vpr_3_qubit;
					break;
		    }

		    if (app.view.exportView.displayedModelToggle.isOn)
		    {
			    exportModel.dataarray = app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities.values;
		    }

		    // Sets dataarray to the same values again and adds the three measurement flag arrays;
		    // with this toggle off they keep their defaults of three false entries.
		    if (app.view.exportView.panesToggle.isOn)
		    {
			    exportModel.dataarray = app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities.values;
			    exportModel.measuringfs = app.controller.measureController.GetMeasuredQbits();
			    exportModel.measured = app.model.measureModel.measuredQbits_export;
			    exportModel.measureResults = app.model.measureModel.measuredQbitsPick_export;
		    }

		    ExportToSCAD(exportModel);
	    }
	    
	    /// <summary>
	    /// Exports only the probabilities; the measurement arrays keep their false defaults, which
	    /// the file still lists.
	    /// </summary>
	    private void ParseExportModel()
	    {
		    OpenSCADModel exportModel = new OpenSCADModel();
		    switch (app.model.NQbits)
		    {
			    case 1:
				    exportModel.mode = 1;
				    exportModel.vpr = ExportModel.vpr_1_qubit;
				    break;
			    case 2:
				    exportModel.mode = 2;
				    exportModel.vpr = ExportModel.vpr_2_qubit;
				    break;
			    case 3:
				    exportModel.mode = 3;
				    exportModel.vpr = ExportModel.vpr_3_qubit;
				    break;
		    }
		    exportModel.dataarray = app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities.values;
		    
		    ExportToSCAD(exportModel);
	    }

        public void ExportToSCAD(OpenSCADModel export)
        {
            // Lines go in the order the script reads them: a date comment, the library include,
            // $vpr, mode, the four arrays, and last the call that draws them.
            List<string> lines = new List<string>();
            string currentDate = "//" + DateTime.Now.ToString("d");
            lines.Add(currentDate);
            string libraryLine = ExportModel.libraryLine;
            lines.Add(libraryLine);
            string variableMode = "mode = " + export.mode + ";\n"; 
            lines.Add(export.vpr + "\n");
            lines.Add(variableMode);
            string dataarray = "dataarray = [";
            
            // Each value is rounded to five places and any decimal comma becomes a dot, since
            // OpenSCAD reads dot decimals; the last element closes the list. For example, {0.5,
            // 0.1234567} gives dataarray = [0.5,0.12346];.
            for (int i = 0; i < export.dataarray.Length; i++)
            {
	            dataarray += Math.Round(export.dataarray[i],5).ToString().Replace(",", ".") + (i + 1 < export.dataarray.Length ? "," : "];\n");
            }
            
            lines.Add(dataarray);
            string measuringfs = "measuringfs = [";
            // Boolean ToString gives True or False; lowering it gives the true and false literals
            // OpenSCAD expects.
            for (int i = 0; i < export.measuringfs.Length; i++)
            {
                measuringfs += export.measuringfs[i].ToString().ToLower()
                               + (i + 1 < export.measuringfs.Length ? "," : "];\n");
            }
            
            lines.Add(measuringfs);
            string measured = "measured = [";
            for (int i = 0; i < export.measured.Length; i++)
            {
                measured += export.measured[i].ToString().ToLower()
                            + (i + 1 < export.measured.Length ? "," : "];\n");
            }
            
            lines.Add(measured);
            string measureResults = "measureResults = [";
            for (int i = 0; i < export.measureResults.Length; i++)
            {
                measureResults += export.measureResults[i].ToString().ToLower()
                            + (i + 1 < export.measureResults.Length ? "," : "];\n");
            }

            lines.Add(measureResults);
            string generateFromUnity = "generate_from_unity(mode, dataarray, measuringfs, measured, measureResults);";
            lines.Add(generateFromUnity);

            string[] linesToWrite = lines.ToArray();
            try
            {
                // exportPath is joined directly to the timestamped file name, so it must end with
                // a separator, which GetPathFromUser appends.
                System.IO.File.WriteAllLines(app.cfgComponent.exportPath
                                             + System.DateTime.Now.ToString("yyyy-dd-M--HH-mm-ss")
                                             +".scad",
                    linesToWrite);
                app.view.exportView.successfulExportText.gameObject.SetActive(true);
                app.view.exportView.exceptionExportText.gameObject.SetActive(false);
            }
            catch (System.Exception e)
            {
                app.view.exportView.successfulExportText.gameObject.SetActive(false);
                app.view.exportView.exceptionExportText.gameObject.SetActive(true);
                Debug.Log(e.Message);
                Debug.Log(e.GetBaseException().GetType());
                // Keeps the label text up to and including its first colon and appends the base
                // exception type, so repeated failures replace the type instead of stacking it.
                // With no colon, IndexOf gives -1 and only the type name remains.
                app.view.exportView.exceptionExportText.text = app.view.exportView.exceptionExportText.text.Substring(0,
	                app.view.exportView.exceptionExportText.text.IndexOf(':')+1) +
	                                                      e.GetBaseException().GetType();
          
            }
        }

        /// <summary>
        /// Shows or hides the panes toggle, which is the option that includes measurement data in
        /// the export.
        /// </summary>
        public void SetMeasureOnlyToggles(bool isActive)
        {
	        app.view.exportView.panesToggle.gameObject.SetActive(isActive);
        }

        public void GetPathFromUser()
        {
	        var paths = StandaloneFileBrowser.OpenFolderPanel("","",false);

	        // A cancelled dialog returns no paths and leaves the stored path as it is; only the
	        // first selection is used, and the platform's separator is added to it.
	        if (paths != null && paths.Length > 0)
	        {
		        if (System.IO.Path.DirectorySeparatorChar == '/')
		        {
			        app.cfgComponent.SetNewExportPath(paths[0] + "/");
		        }
		        else
		        {
			        app.cfgComponent.SetNewExportPath(paths[0] + "\\");
		        }
	        }
        }

	    public void UpdateExportPathVariables()
	    {
		    if (app.cfgComponent.exportPath == "" || app.cfgComponent.exportPath == null)
		    {
			    UtilityFunctionsComponent.ShowText(app.view.exportView.noExportPathErrorText);
		    }
		    else if (app.view.exportView.noExportPathErrorText.color.a == 1)
		    {
			    UtilityFunctionsComponent.HideText(app.view.exportView.noExportPathErrorText);
		    }

		    app.view.exportView.currentExportPathText.text = app.cfgComponent.exportPath;
	    }


	    /// <summary>
	    /// On hover the path label may overflow its box, so a long path can be read in full;
	    /// leaving restores wrapping. The warning handlers below do the same for the exception
	    /// label.
	    /// </summary>
	    public void OnPointerEnterPath()
	    {
		    app.view.exportView.currentExportPathText.horizontalOverflow = HorizontalWrapMode.Overflow;
		}

		public void OnPointerExitPath()
	    {
		    app.view.exportView.currentExportPathText.horizontalOverflow = HorizontalWrapMode.Wrap;
		}
		
		public void OnPointerEnterWarning()
		{
			app.view.exportView.exceptionExportText.horizontalOverflow = HorizontalWrapMode.Overflow;
		}

		public void OnPointerExitWarning()
		{
			app.view.exportView.exceptionExportText.horizontalOverflow = HorizontalWrapMode.Wrap;
		}
	}
}
