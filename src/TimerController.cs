/*
 * Maps the current time within a StartTime–EndTime window to a shader angle; callers set both
 * times, and Tex swaps the texture.
 */
using UnityEngine;

public class TimerController : MonoBehaviour
{
	public Texture2D Tex { set { material.SetTexture( "_Texture", value ); } }

	Material material;

	public float StartTime { get; set; }
	public float EndTime { get; set; }

	void Awake()
	{
		material = GetComponent<Renderer>().material;
	}

	void Update()
	{
		// Only the second half of the window sweeps: with a 0–10 window, time 7.5 gives
		// 2·(0.75−0.5) = 0.5, an angle of π; earlier or later times give 0.
		float percent = 2 * ( (Time.time - StartTime) / (EndTime - StartTime)	- 0.5f );
		if( percent < 0 || percent > 1 )
		{
			percent = 0;
		}
		material.SetFloat( "_TargetAngle", percent * Mathf.PI * 2 );
	}
}
