/*
 * Door that teleports the first collider to enter it, if the door has no ColoredObject or that
 * component is currently enabled. With doorOut set, the object warps there; without it, a
 * transition effect loads the next level.
 */
using UnityEngine;
using System.Collections;

public class LevelExitDoor : MonoBehaviour
{
	[SerializeField]
	Transform			doorOut;
    [SerializeField]
    GameObject transitionEffectPrefab;
    /// <summary>
    /// Set once and never cleared here, so the door fires only once per scene load.
    /// </summary>
    private bool effectBegan = false;


    // Use this for initialization
    void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void OnTriggerEnter2D( Collider2D other )
	{
        if (effectBegan == false)
        {
            if (GetComponent<ColoredObject>() == null || GetComponent<ColoredObject>().CurrentlyEnabled == true)
            {
                effectBegan = true;
                StartCoroutine(Teleport(other.gameObject, 2.0f));
            }
        }
    }

    IEnumerator Teleport( GameObject objectToMove, float time )
    {
        AudioManager.instance.PlaySfx(AudioManager.SFX.DoorTeleport);

        yield return null;

        if (doorOut == null)
        {
            // With no exit door this is the level exit: the spawned effect is told to load the
            // build index after the current one.
            GameObject effect = (GameObject)GameObject.Instantiate(transitionEffectPrefab);
            LevelTransitionEffect effectScript = effect.GetComponent<LevelTransitionEffect>();
            effectScript.levelIndexToLoad = Application.loadedLevel + 1;
            yield break;
        }

        objectToMove.transform.position = new Vector3(doorOut.position.x, doorOut.position.y, -1);

        if ( objectToMove.GetComponent<Prime31.CharacterController2D>() != null )
        objectToMove.GetComponent<Prime31.CharacterController2D>().warpToGrounded();

        doorOut.FindChild("Particle System").GetComponent<ParticleSystem>().Play();

        AudioManager.instance.PlaySfx(AudioManager.SFX.DoorActivate);
        LeanTween.alpha(objectToMove, 1, 1);
	}
}
