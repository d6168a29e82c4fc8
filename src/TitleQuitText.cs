/*
 * Has no behaviour: its Start and Update are empty.
 */
using UnityEngine;

public class TitleQuitText : MonoBehaviour
{
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
}
