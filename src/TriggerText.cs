/*
 * Fades a hidden text mesh in when a Player first enters the trigger, waits stayDuration, then
 * fades it out; the trigger works once per scene load.
 */
using UnityEngine;
using System.Collections;


public class TriggerText : MonoBehaviour
{
    bool triggerEntered = false;
    bool skipText = false;

    [SerializeField]
    GameObject textObject;
    [SerializeField]
    float fadeInDuration;
    [SerializeField]
    float stayDuration;
    [SerializeField]
    float fadeOutDuration;

    // Use this for initialization
    void Start()
    {
        var color = textObject.GetComponent<MeshRenderer>().material.color;
        // The text starts fully transparent so it stays hidden until the trigger fires.
        textObject.GetComponent<MeshRenderer>().material.color = new Color(color.r, color.g, color.b, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Waits stayDuration, then moves alpha linearly over timerDuration, upward for fadeIn or
    /// downward otherwise, and finally sets it to exactly 1 or 0.
    /// </summary>
    IEnumerator Fade(GameObject fadeObject, float timerDuration, bool fadeIn, float stayDuration)
    {
        Color startColor = fadeObject.GetComponent<MeshRenderer>().material.color;

        float timer = 0;
        float stayTimer = 0;

        while (stayTimer < stayDuration && skipText == false)
        {
            stayTimer += Time.deltaTime;

            yield return null;
        }

        while (timer < timerDuration && skipText == false)
        {
            timer += Time.deltaTime;

            float alpha;

            if (fadeIn)
            {
                // With timerDuration 2 and timer 0.5, alpha is 0.25; timer can overshoot
                // timerDuration by one frame, which the final assignment below corrects.
                alpha = timer / timerDuration;
            }

            else
            {
                alpha = 1f - (timer / timerDuration);
            }

            fadeObject.GetComponent<MeshRenderer>().material.color = new Color(startColor.r, startColor.g, startColor.b, alpha);

            yield return null;
        }
        if (timer >= timerDuration || skipText == true)
        {
            float alpha;

            if (fadeIn)
            {
                skipText = false;
                alpha = 1;
            }

            else
            {
                alpha = 0;
            }

            fadeObject.GetComponent<MeshRenderer>().material.color = new Color(startColor.r, startColor.g, startColor.b, alpha);
        }
    }

    IEnumerator OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && triggerEntered == false)
        {
            triggerEntered = true;
            // Yielding on each coroutine chains them: the fade-out, with its stay wait, starts
            // only after the fade-in ends.
            yield return StartCoroutine(Fade(textObject, fadeInDuration, true, 0f));
            yield return StartCoroutine(Fade(textObject, fadeOutDuration, false, stayDuration)); 
        }
    }
}
