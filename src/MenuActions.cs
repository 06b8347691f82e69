using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// called by button objects for loading the things
/// </summary>
public class MenuActions : MonoBehaviour
{
    public static Canvas menuCanvas;

    // Use this for initialization
    void Start()
    {
        // Cached statically and shared by every MenuActions, so only the first one searches for
        // the object tagged menu.
        if (menuCanvas == null)
        {
            var menu = GameObject.FindGameObjectWithTag("menu");
            menuCanvas = menu.GetComponent<Canvas>();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadLevel(int levelIndex)
    {
        LevelManager.LoadLevel(levelIndex);
        menuCanvas.enabled = false;
    }

    public void LoadLevelCheckpoint(int fullIndex)
    {
        LevelManager.LoadLevelFadeWhiteCombinedNum(fullIndex);
        menuCanvas.enabled = false;
    }

    public void LoadCurrentProgress()
    {
        LevelManager.LoadFurthestProgress();
        menuCanvas.enabled = false;
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
