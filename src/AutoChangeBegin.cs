/*
 * At scene start, begins the intense music and starts the colour manager's timed colour change
 * with true.
 */
using UnityEngine;
using System.Collections;

public class AutoChangeBegin : MonoBehaviour
{
	IEnumerator Start ()
	{
		AudioManager.instance.BeginMusic( AudioManager.Music.Intense, 2.0f );
		ColorManager.Instance.GetComponent< TimedColorChange >().Start( true );
		yield break;
	}
	
	void Update ()
	{
	}
}
