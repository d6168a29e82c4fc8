/*
 * Remembers the last checkpoint a player reached and, on request, plays a death sequence that
 * fades the character out, disables control, moves it to that checkpoint and fades it back in. The
 * singleton is created on first access and is not marked DontDestroyOnLoad, so it and its stored
 * checkpoint go away with each loaded scene.
 */
using UnityEngine;
using System.Collections;

public class RespawnSystem : MonoBehaviour
{
    private static RespawnSystem _instance;
    public static RespawnSystem instance
    {
        get 
        {
            if (_instance == null)
            {
                GameObject respawnSystemObject = new GameObject("RespawnSystem");
                _instance = respawnSystemObject.AddComponent<RespawnSystem>();
            }
            return _instance;
        }
    }

    Checkpoint mostRecentCheckpoint;

    void Start()
    {

    }

    void Update()
    {

    }

    public void CheckpointReached(Checkpoint c)
    {
        mostRecentCheckpoint = c;
    }

    public void Respawn(GameObject character)
    {
        // With no checkpoint reached yet, the whole level is reloaded instead of moving the
        // character.
        if (mostRecentCheckpoint == null)
        {
            Debug.LogError("Respawn requested but no checkpoint registered. Restarting level instead.");
            Application.LoadLevel(Application.loadedLevel);
            return;
        }

        StartCoroutine(RespawnCharacter(character, mostRecentCheckpoint));
    }

    IEnumerator RespawnCharacter(GameObject character, Checkpoint checkPoint)
    {
        AudioManager.instance.PlaySfx(AudioManager.SFX.Death);

        // Fade to black
        float fadeOutDuration = 0.3f;
        LeanTween.alpha(character, 0, fadeOutDuration).setEase(LeanTweenType.easeInQuad);
        // Waiting the tween's full length lets the fade finish before control is cut and the
        // character is moved.
        yield return new WaitForSeconds(fadeOutDuration);

        // Disable player control
        character.GetComponent<DemoScene>().DisableControl();

        // Wait for a moment in the darkness
        yield return new WaitForSeconds(1);

        // Move the player to the respawn point
        character.transform.position = mostRecentCheckpoint.RespawnPosition;

        // Fade them back in to full visability
        float fadeInDuration = 0.5f;
        // The character is already at the checkpoint, so it fades back in at the respawn point.
        LeanTween.alpha(character, 1, fadeInDuration).setEase(LeanTweenType.easeInQuad);
        yield return new WaitForSeconds(fadeInDuration);

        // Enable player control
        character.GetComponent<DemoScene>().EnableControl();
    }
}
