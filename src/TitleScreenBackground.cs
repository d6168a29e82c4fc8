/*
 * Once the game has been beaten, swaps this renderer's _BaseTexture to the purple background.
 */
using UnityEngine;

public class TitleScreenBackground : MonoBehaviour
{
	[SerializeField] Texture2D purpleBackground;

	void Start()
	{
		if( GameStatus.instance.HasBeatenGame )
		{
			GetComponent<Renderer>().material.SetTexture( "_BaseTexture", purpleBackground );
		}
	}
}
