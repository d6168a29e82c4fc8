/*
 * An orb that starts a temporary color change when the player enters it. The change uses the orb's
 * mood color and grows to changeRadius before it closes again. The durations and radius are set in
 * the inspector.
 */
using UnityEngine;

[RequireComponent(typeof(ColoredObject))]
public class TemporaryColorOrb : MonoBehaviour {
	[SerializeField] private float openDuration;
	[SerializeField] private float closeDuration;
	[SerializeField] private float changeRadius;
	[SerializeField] private float innerPercent;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Pushes innerPercent to the first child renderer's material every frame, so inspector
		// edits show up at once.
		GetComponentInChildren<Renderer>().material.SetFloat("_InnerPercent", innerPercent);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "Player") {
			ColorManager.Instance.TemporaryColorChange(GetComponent<ColoredObject>().CurrentMoodColor, transform.position, openDuration, closeDuration, changeRadius);
		}
	}
}
