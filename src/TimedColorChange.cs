/*
 * Cycles the background colors on a timer: Blue goes to Red, Red to Green, and any other color to
 * Blue. In unified mode one center timer announces each next color, waits changeDuration, then
 * changes the whole screen. In split mode the right and left halves take turns, each with its own
 * timer, so each half changes once per two durations. Calling Start(bool) again restarts the
 * cycle, and Stop stops it and hides the timers.
 */
using System.Collections;
using UnityEngine;

public class TimedColorChange : MonoBehaviour {
  private Coroutine colorChangeCoroutine ;
  private ColorManager colorManager;
  public float changeDuration = 1.0f;
  private ColorBackgroundManager backgroundManager;

  [SerializeField] private TimerController centerChangeTimer;
  [SerializeField] private TimerController leftChangeTimer;
  [SerializeField] private TimerController rightChangeTimer;

  /// <summary>
  /// Unset, this is Green, the first enum value, so the first unified change is to Blue.
  /// </summary>
  private ColorManager.MoodColor lastMoodColor;

  void Start() {
    colorManager = GetComponent<ColorManager> ();
    backgroundManager = GetComponentInChildren<ColorBackgroundManager>();
    centerChangeTimer.gameObject.SetActive(false);
    leftChangeTimer.gameObject.SetActive(false);
    rightChangeTimer.gameObject.SetActive(false);
  }

  /// <summary>
  /// This overload has a parameter, so Unity does not call it as the Start message. Any running
  /// cycle is stopped first, so two loops never run at once.
  /// </summary>
  public void Start(bool unified = true) {
    if (colorChangeCoroutine != null) {
      StopCoroutine(colorChangeCoroutine);
    }
    colorChangeCoroutine = StartCoroutine(ChangeColors(unified));
  }

  public void Stop(){
    StopCoroutine(colorChangeCoroutine);
    colorChangeCoroutine = null;
    centerChangeTimer.gameObject.SetActive(false);
    leftChangeTimer.gameObject.SetActive(false);
    rightChangeTimer.gameObject.SetActive(false);
  }

  private IEnumerator ChangeColors(bool unified) { 
    // Only the timers for the chosen mode are shown.
    centerChangeTimer.gameObject.SetActive(unified);
    leftChangeTimer.gameObject.SetActive(!unified);
    rightChangeTimer.gameObject.SetActive(!unified);
    if (unified) {
      while (true) {
        //get the next color
        ColorManager.MoodColor nextColor = GetNextColor(lastMoodColor); 

        //Start the timer
        centerChangeTimer.StartTime = Time.time;
        centerChangeTimer.EndTime = Time.time+changeDuration;
        // The timer shows the upcoming color's texture while it counts down, and the change fires
        // at the timer's position.
        centerChangeTimer.Tex = backgroundManager.getTexForBackground(nextColor);

        //Wait
        yield return new WaitForSeconds(changeDuration);

        //Change colors
        colorManager.SetNewColor(nextColor, centerChangeTimer.transform.position);
        lastMoodColor = nextColor;
      }
    } else {
      ColorManager.MoodColor leftColor = lastMoodColor;
      // The right half starts one step ahead of the left. From Green, left is Green and right is
      // Blue, so the right half changes to Red first and then the left half changes to Blue.
      // lastMoodColor is not updated in this mode.
      ColorManager.MoodColor rightColor = GetNextColor(lastMoodColor);
      while (true) {
        ColorManager.MoodColor nextColor = GetNextColor(rightColor); 

        //Start the timer
        rightChangeTimer.StartTime = Time.time;
        rightChangeTimer.EndTime = Time.time+changeDuration;
        rightChangeTimer.Tex = backgroundManager.getTexForBackground(nextColor);

        yield return new WaitForSeconds(changeDuration);
        //Change colors
        colorManager.SetNewColor(nextColor, rightChangeTimer.transform.position, ColorManager.ColorHalf.Right);
        rightColor = nextColor;


        //get the next color
        nextColor = GetNextColor(leftColor); 

        //Start the timer
        leftChangeTimer.StartTime = Time.time;
        leftChangeTimer.EndTime = Time.time+changeDuration;
        leftChangeTimer.Tex = backgroundManager.getTexForBackground(nextColor);
        yield return new WaitForSeconds(changeDuration);
		//Change colors
		colorManager.SetNewColor(nextColor, leftChangeTimer.transform.position, ColorManager.ColorHalf.Left);
        leftColor = nextColor;

      }
    }
  }

  /// <summary>
  /// Green, Gray and Purple all lead to Blue, so the cycle settles into Blue, Red, Green from any
  /// starting color.
  /// </summary>
  private ColorManager.MoodColor GetNextColor(ColorManager.MoodColor color) {
    switch (color){
      case ColorManager.MoodColor.Blue:
        return ColorManager.MoodColor.Red;
      case ColorManager.MoodColor.Red:
        return ColorManager.MoodColor.Green;
      default:
        return ColorManager.MoodColor.Blue;
   }
  }
}
