/*
 * Treats the text's own content as a format string, filling its {0} with the beaten or unbeaten
 * colour string depending on GameStatus.
 */
using UnityEngine;

public class TitleScreenNavigation : MonoBehaviour
{
	string unbeatenColor = "666666";
	string beatenColor = "66EE66";

	void Start()
	{
		UnityEngine.UI.Text text = GetComponent< UnityEngine.UI.Text >();

		if( GameStatus.instance.HasBeatenGame )
		{
			text.text = string.Format( text.text, beatenColor );
		}
		else
		{
			text.text = string.Format( text.text, unbeatenColor );
		}
	}
}
