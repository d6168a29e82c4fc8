/*
 * Shows a two-part rich-text label whose parts are hidden or shown by the mood color
 * ColorEffectManager reports at this position: the invisible color hides both, colorZero shows
 * only part one, colorOne only part zero, any other color shows both.
 */
using UnityEngine;

public class TextInThreeColors : MonoBehaviour 
{
	[SerializeField]
	private	ColorManager.MoodColor 	colorZero;
	[SerializeField]
	private ColorManager.MoodColor 	colorOne;
	[SerializeField]
	private ColorManager.MoodColor 	invisibleColor = ColorManager.MoodColor.Gray;
	[SerializeField]
	private string					value = "<color=#{3}{0}>blue</color><color=#{4}{1}>green</color>";

	private string 					colorGreen = "00EB64", colorBlue = "0011B5", colorRed = "FF0045", colorGrey = "FFFFFF";
	private string					alpha0, alpha1, result, alphaShow = "FF", alphaHide = "00";

	// Use this for initialization
	void Start () 
	{
		alpha0 = alphaShow;
		alpha1 = alphaHide;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each hex color argument is followed by an alpha of FF or 00, giving an eight-digit
		// rich-text color; alphas chosen below show from the next frame.
		gameObject.GetComponent<TextMesh>().text = string.Format(value, alpha0, alpha1, colorRed, colorBlue, colorGreen, colorGrey);
		var color = ColorManager.Instance.GetComponent<ColorEffectManager>().GetColorAtPosition(transform.position);

		if (color == invisibleColor) 
		{
			alpha0 = alphaHide;
			alpha1 = alphaHide;
		}
		else if(color == colorZero)
		{
			alpha0 = alphaHide;
			alpha1 = alphaShow;
		}
		else if(color == colorOne)
		{
			alpha0 = alphaShow;
			alpha1 = alphaHide;
		}
		else
		{
			alpha0 = alphaShow;
			alpha1 = alphaShow;
		}
	}
}
