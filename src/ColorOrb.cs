/*
 * On contact with the "Player"-tagged object, it makes a permanent, full-screen color change to
 * this orb's color, centered on the orb.
 */
using UnityEngine;

[RequireComponent(typeof(ColoredObject))]
public class ColorOrb : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "Player") {
			ColorManager.Instance.SetNewColor(GetComponent<ColoredObject>().CurrentMoodColor, transform.position);
		}
	}
}
