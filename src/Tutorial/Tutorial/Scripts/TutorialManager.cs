/*
 * Switches between tutorial roots and builds a chapter button list for the chosen one.
 * HandleTutorialSelection hides the previous root and its open chapter and activates the new root.
 * It then rebuilds one button per TutorialModel.chapterButtonTags entry and resets a counter. For
 * the next ten frames Update calls CheckForUnselected, which clicks the first button when no
 * chapter is marked. ShowChapter swaps the visible chapter and marker and hands the chapter
 * background to uiManager.
 */
using DFTGames.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Quatabex.Tutorials
{
    public class TutorialManager : MonoBehaviour
    {

        // Tutorial Content Prefabs and Tutorial-Selection Prefabs
        public GameObject contentSelectionPrefab;
        public Transform tut_chapters_tform;

        public GameObject general_tutorial;
        public GameObject forms_tutorial;
        public GameObject gates_tutorial;
        public GameObject teleport_tutorial;

        public GameObject currentTutorial;
        /// <summary>
        /// Child index of the open chapter in both currentTutorial and tut_chapters_tform; it is -1
        /// until a chapter has been shown.
        /// </summary>
        public int currentChapter = -1;
        /// <summary>
        /// Counts checks since the last selection; Update stops calling CheckForUnselected once
        /// this reaches 10.
        /// </summary>
        int counterCheckUnselected = 0;

        public void Update()
        {
            if (counterCheckUnselected < 10)
            {
                CheckForUnselected();
            }
        }

        public void SelectGeneralTutorial()
        {
            HandleTutorialSelection(general_tutorial);
        }


        public void SelectFormsTutorial()
        {
            HandleTutorialSelection(forms_tutorial);
        }


        public void SelectGatesTutorial()
        {
            HandleTutorialSelection(gates_tutorial);
        }

        public void SelectTeleportTutorial()
        {
            HandleTutorialSelection(teleport_tutorial);
        }

        public void HandleTutorialSelection(GameObject currentTutGO)
        {
            // Close currntly open tutorial contents and deactivate them
            if (currentTutorial != null)
            {
                // currentChapter is used as a child index in the previous root, so a chapter must
                // have been shown there first.
                currentTutorial.transform.GetChild(currentChapter).gameObject.SetActive(false);
                currentTutorial.SetActive(false);
            }

            // reference the currently wanted tutorials gameobject
            currentTutorial = currentTutGO;
            currentTutorial.SetActive(true);

            // get the model script => holds the tutorial chapter tags
            TutorialModel tutModel = currentTutorial.GetComponent<TutorialModel>();

            // open tutorial chapter selection
            GameObject.Find("UI").transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<Button>().onClick.Invoke();

            // delete old selection buttons
            foreach (Transform child in tut_chapters_tform)
            {
                // Destroy is deferred to the end of the frame, so during this frame the old
                // buttons still sit in front of the new ones.
                Destroy(child.gameObject);
            }

            // add new tutorial selection fields
            for (int i = 0; i < tutModel.chapterButtonTags.Length; i++)
            {
                GameObject chapterSelection = Instantiate(contentSelectionPrefab);

                // change localization of the chapters texts
                chapterSelection.transform.GetChild(0).GetChild(0).GetComponent<Localize>().localizationKey = tutModel.chapterButtonTags[i].ToString();

                // add chapter opening listener
                int index = i;
                // index is copied from i before this, so each listener keeps its own chapter
                // number; a lambda capturing i itself would see the value i has after the loop.
                chapterSelection.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
                {
                    ShowChapter(index);
                });
                chapterSelection.gameObject.SetActive(true);
                chapterSelection.transform.SetParent(tut_chapters_tform);
            }
            counterCheckUnselected = 0;
        }

        /// <summary>
        /// Checks if one button option was wrongly unclosed
        /// </summary>
        public void CheckForUnselected()
        {
            bool isUnclosed = false;
            for (int i = 0; i < tut_chapters_tform.childCount; i++)
            {
                // Child 1 of each button entry is its selection marker, which ShowChapter switches
                // on for the open chapter.
                if (tut_chapters_tform.GetChild(i).GetChild(1).gameObject.activeSelf)
                {
                    isUnclosed = true;
                }
            }
            if(!isUnclosed && tut_chapters_tform.childCount != 0)
            {
                // Clicking the first button runs its listener, ShowChapter(0).
                tut_chapters_tform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.Invoke();
            }
            counterCheckUnselected++;
        }


        public void ShowChapter(int chapterNumber)
        {
            // gameObject would be deactivated if switching between this types of tutorials
            if (currentChapter != -1 && currentTutorial.transform.childCount > currentChapter)
            {
                // The bound check covers the case where the new tutorial has fewer chapters than
                // the old index.
                currentTutorial.transform.GetChild(currentChapter).gameObject.SetActive(false);
                tut_chapters_tform.GetChild(currentChapter).GetChild(1).gameObject.SetActive(false);
            }

            // open indicator and mark
            currentTutorial.transform.GetChild(chapterNumber).gameObject.SetActive(true);
            tut_chapters_tform.GetChild(chapterNumber).GetChild(1).gameObject.SetActive(true);

            // set the correct chapter panel for the background
            GameObject uiManagerGO = GameObject.Find("UI Manager");
            // While this is set, uiManager's Update resizes and repositions the panel every frame.
            uiManagerGO.GetComponent<uiManager>().currentChapterPanel = currentTutorial.transform.GetChild(chapterNumber).GetChild(0).GetComponent<Image>().rectTransform;

            currentChapter = chapterNumber;
        }
    }
}
