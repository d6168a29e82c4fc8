/*
 * Gives an object a mood color and turns its child 2D colliders on or off as one, through
 * CurrentlyEnabled. It also draws a half-transparent cube in the color of its mood in the editor.
 */
using UnityEngine;

public class ColoredObject : MonoBehaviour {
	Collider2D[] childColliders;

	[SerializeField] ColorManager.MoodColor _moodColor;
	public ColorManager.MoodColor CurrentMoodColor {
		get {
			return _moodColor;
		}
	}

	bool _currentlyEnabled = true;
	public bool CurrentlyEnabled {
		get {
			return _currentlyEnabled;
		}
		set {
			// Colliders are touched only on an actual change. Before Awake, childColliders is
			// still unset.
			if (value != _currentlyEnabled) {
				_currentlyEnabled = value;
				foreach (Collider2D collider in childColliders) {
					collider.enabled = value;
				}
			}
		}
	}

	void Awake() {
		// Caches the colliders once, so colliders added later under this object are not switched.
		// It also applies the starting state to them.
		childColliders = GetComponentsInChildren<Collider2D>();
		foreach (Collider2D collider in childColliders) {
			collider.enabled = _currentlyEnabled;
		}
	}
	
	void OnDrawGizmos() {
		if (isActiveAndEnabled) {
			switch (CurrentMoodColor) {
				case ColorManager.MoodColor.Blue:
					Gizmos.color = new Color(0.0f, 0.0f, 1.0f, 0.5f);
					break;
				case ColorManager.MoodColor.Green:
					Gizmos.color = new Color(0.0f, 1.0f, 0.0f, 0.5f);
					break;
				case ColorManager.MoodColor.Red:
					Gizmos.color = new Color(1.0f, 0.0f, 0.0f, 0.5f);
					break;
				case ColorManager.MoodColor.Purple:
					// Purple is drawn as a half-transparent black cube, and any other value keeps
					// the previous gizmo color.
					Gizmos.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
					break;
				case ColorManager.MoodColor.Gray:
					Gizmos.color = new Color(0.4f, 0.4f, 0.4f, 0.5f);
					break;
			}
			Gizmos.DrawCube(this.transform.position, this.transform.localScale);
		}
	}
}
