/*
 * Hides the cursor, then after a short grace period Tab returns to the title scene and Escape
 * quits.
 */
using UnityEngine;

public class CreditsScreen : MonoBehaviour
{
	float inputDisableDuration = 0.1f;
	
	void Start()
	{
		Cursor.visible = false;
	}

	void Update()
	{
		if ( Time.timeSinceLevelLoad > inputDisableDuration )
		{
			if ( Input.GetKeyDown( KeyCode.Tab ) )
			{
				Application.LoadLevel( "title" );
			}
			else if ( Input.GetKeyDown( KeyCode.Escape ) )
			{
				Application.Quit();
			}
		}
	}
}
