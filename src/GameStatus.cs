/*
 * Holds game-wide progress flags and run times in one object that is created on first access to
 * instance. Ctrl+Alt+B flips HasBeatenGame and reloads the current level.
 */
using UnityEngine;

public class GameStatus : MonoBehaviour
{

    private static GameStatus _instance;
    public static GameStatus instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameStatusObject = new GameObject("GameStatus");
                // Keeps the flags alive across Application.LoadLevel, so the title screen can
                // still read them after a level is loaded.
                DontDestroyOnLoad(gameStatusObject);
                _instance = gameStatusObject.AddComponent<GameStatus>();
            }
            return _instance;
        }
    }

    public bool HasBeatenGame;
    public bool JustBeatGame;
    public float TimeStarted;
    public float TimeEnded;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (modifierActivated() && Input.GetKeyDown(KeyCode.B))
        {
            instance.HasBeatenGame = !instance.HasBeatenGame;
            Application.LoadLevel(Application.loadedLevel);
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
}
