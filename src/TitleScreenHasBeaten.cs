/*
 * On the title screen, shows Level only once the game is beaten; right after beating it, fades the
 * player in over three seconds with control disabled and the child platforms' _FinalAlpha from 0
 * to 1 over six seconds.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TitleScreenHasBeaten : MonoBehaviour
{
    [SerializeField]
    GameObject Level;

    // Use this for initialization
    IEnumerator Start()
    {
        Level.SetActive(GameStatus.instance.HasBeatenGame);

        if (GameStatus.instance.JustBeatGame)
        {
            Level.SetActive(true);

            // Reading .material gives each renderer its own material instance, so only these
            // platforms change.
            Material[] platforms = GetComponentsInChildren<MeshRenderer>().Select(r => r.material).ToArray();
            foreach (var m in platforms)
                m.SetFloat("_FinalAlpha", 0);

            var playerCharacter = GameObject.FindGameObjectWithTag("Player");
            var playerColor = playerCharacter.GetComponent<SpriteRenderer>().color;
            playerColor.a = 0;
            playerCharacter.GetComponent<SpriteRenderer>().color = playerColor;
            playerCharacter.GetComponent<DemoScene>().DisableControl();

            LeanTween.alpha(playerCharacter, 1, 3).setEase(LeanTweenType.easeInQuad).setOnComplete(
            () =>
            {
                playerCharacter.GetComponent<DemoScene>().EnableControl();
            }); ;

            float alpha = 0;
            float duration = 6;
            float startTime = Time.time;
            while (alpha < 1)
            {
                float elapsed = Time.time - startTime;
                // Clamping holds alpha at 1 once elapsed passes duration, which ends the loop; 3 s
                // in gives 0.5.
                alpha = Mathf.Clamp01(elapsed / duration);
                foreach (var m in platforms)
                    m.SetFloat("_FinalAlpha", alpha);

                yield return null;
            }
        }
    }
}
