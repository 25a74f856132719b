/*
 * Guides the user through loading an example state in the enter-states form. OnEnable shows the
 * cube, refreshes register probabilities, hides the success text and turns off the load and state
 * highlights. Update then watches the model selection and the state inputs. It moves the highlight
 * from the dropdown to the load button, and finally to state 8 once every input equals the
 * example.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quatabex.QuantumRegisterSimulation;
using Quatabex.EnterStates;
using Quatabex.Application;
using Quatabex.Components.UtilityFunctions;

namespace Quatabex.Tutorials.Forms
{


public class Forms2Controller : CubeSimElement
{

    private UnityEngine.Rect camViewport = new UnityEngine.Rect(0.65f, 0f, 0.5f, 0.4f);

    private GameObject highlightingState;
    private GameObject highlightingLoadBtn;
    private GameObject highlightingDropdown;
    private bool exampleSelected = false;
    private bool exampleLoaded = false;

    /// <summary>
    /// Eight values that Update compares as strings, so "0,35355" only matches input text written
    /// with a comma.
    /// </summary>
    public static EnterStatesLoadableStateModel exampleLoadable
        = new EnterStatesLoadableStateModel("Tutorial", new string[] {
                                                                        "Sqrt(1/8)", 
                                                                        "0,35355", 
                                                                        "Sqrt(1/4)", 
                                                                        "0,25", 
                                                                        "0", 
                                                                        "0", 
                                                                        "0", 
                                                                        "0"
                                                                    });

    /// <summary>
    /// GameObject.Find only returns active objects, so the highlights are looked up here, before
    /// OnEnable deactivates them.
    /// </summary>
    private void Awake() 
    {
        highlightingState = GameObject.Find("Highlight State 8");
        highlightingLoadBtn = GameObject.Find("Highlight Load Btn");
        highlightingDropdown = GameObject.Find("Highlight Dropdown");
        // Keeps the highlight for the current language and deactivates the other one; any language
        // other than English uses the Zustand object.
        if(DFTGames.Localization.Locale.CurrentLanguage == "English")
        {
            highlightingState = GameObject.Find("Highlight State 8");
            GameObject.Find("Highlight Zustand 8").gameObject.SetActive(false);
        }
        else
        {
            highlightingState = GameObject.Find("Highlight Zustand 8");
            GameObject.Find("Highlight State 8").gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // selectedModel stays null until a model is chosen.
        if(this.gameObject.activeSelf && app.model.enterStatesModel.selectedModel != null && app.model.enterStatesModel.selectedModel.name == "Tutorial")
        {
            exampleSelected = true;
            highlightingDropdown.SetActive(false);
        }
        // exampleSelected and exampleLoaded are never reset, so once finished the step stays
        // finished when it is re-enabled.
        if(exampleSelected && !exampleLoaded)
        {
            highlightingLoadBtn.SetActive(true);
            bool exampleLoadableFits = true;
            // Iterates over the displayed inputs, so exampleLoadable.values needs at least that
            // many entries. A single mismatching index fails the whole check.
            for(int i = 0; i < app.view.enterStatesView.enterStatesAllStates.Count; i++)
            {
                if(exampleLoadable.values[i] != app.view.enterStatesView.enterStatesAllStates[i].text)
                {
                    exampleLoadableFits = false;
                }
            }
            if(exampleLoadableFits)
            {
                // Setting exampleLoaded ends all further checks and highlight changes.
                exampleLoaded = true;
                highlightingLoadBtn.SetActive(false);
                highlightingState.SetActive(true);
            } 
        }
    }

    void OnEnable() {
        GameObject.Find("UI Manager").GetComponent<uiManager>().ShowCube();
        // Refreshes the register probabilities before the labels are adjusted a frame later.
        app.controller.enterStatesController.CalculateCurrentRegisterProb();
        UtilityFunctionsComponent.HideText(app.view.enterStatesView.SuccessText);
        StartCoroutine(SetLabels());     
        highlightingState.SetActive(false);
        highlightingLoadBtn.SetActive(false);
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeCameraViewportRect(camViewport);
        
    }

    void OnDisable() {
    }

    IEnumerator SetLabels() { // The labels are adjusted one frame later.
        // Unity stops this coroutine if the object is deactivated before the next frame, and in
        // that case the labels are not adjusted.
        yield return 0;
        app.controller.enterStatesController.AdjustStateLabels();
    }

}






}
