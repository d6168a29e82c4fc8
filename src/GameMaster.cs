/* This script manages the game as a whole. */
using UnityEngine;
using System.Collections;


/// <summary>
/// Owns the quit-by-holding-Escape flow and the Ctrl+Alt debug keys for skipping or reloading
/// levels.
/// </summary>
public class GameMaster : MonoBehaviour
{
    [SerializeField]
    private GameObject quitUIPrefab;
    [SerializeField]
    private float holdToQuitDuration = 2f;

    void Awake()
    {
        // Hide the mouse cursor (NOTE: commenting this line out may be useful for level design)
        Cursor.visible = false;
    }

    void Update()
    {
        // Detect escape key held for quitting
        if (Input.GetKeyDown(KeyCode.Escape))
            StartCoroutine(EscapeCoroutine());

        // Allows user to press ctrl + alt + "N" to load the next level, or ctrl + alt + Backspace to reload the current level
        else if (modifierActivated())
        {
            // N is ignored in this one named scene. Elsewhere it loads the next build index.
            if (Input.GetKeyDown(KeyCode.N) && Application.loadedLevelName != "level 5 unstable")
            {
                Application.LoadLevel(Application.loadedLevel + 1);
            }

            else if (Input.GetKeyDown(KeyCode.Backspace))
            {
                Application.LoadLevel(Application.loadedLevel);
            }

        }
    }

    bool modifierActivated()
    {
        if (!(Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)))
            return false;
        if (!(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
            return false;
        return true;
    }

    /// <summary>
    /// Shows the quit UI while Escape is held. Leaves for the title only if Escape is still held
    /// after holdToQuitDuration; releasing early removes the UI.
    /// </summary>
    IEnumerator EscapeCoroutine()
    {
        float startTime = Time.time;

        GameObject uiObject = Instantiate(quitUIPrefab) as GameObject;

        while (Input.GetKey(KeyCode.Escape) && Time.time - startTime < holdToQuitDuration)
            yield return null;

        // If we finished the wait, then transition to the title screen
        if (Input.GetKey(KeyCode.Escape))
        {
			AudioManager.instance.StopMusic (1.0f);
            Application.LoadLevel("title");
        }
        else
        {
            Destroy(uiObject);
        }
    }
}
