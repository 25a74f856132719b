/*
 * Survives scene changes and loads scenes by name, with helpers for the main, starting and
 * tutorial scenes, whose names are editable fields.
 */
using UnityEngine;

namespace Quatabex.Components
{
public class SceneManagementComponent : MonoBehaviour
{
    
    public StyleComponent styleComponent;

    public string mainScene = "Main";
    public string startingScene = "StartingScene";
    public string tutorialScene = "TutorialScene";
    
    void Start()
    {
        // Keeps this object alive when LoadScene replaces the current scene.
        DontDestroyOnLoad(this);
    }

    public void LoadScene(string sceneName)
    {
        // Uses the default single mode, so the current scene is unloaded.
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public void LoadMainScene()
    {
        this.LoadScene(mainScene);
    }

    public void LoadStartingScene()
    {
        this.LoadScene(startingScene);
    }

    public void LoadTutorialScene()
    {
        this.LoadScene(tutorialScene);
    }
    

    
}


}
