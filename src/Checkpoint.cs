/*
 * Marks a checkpoint: when a Player-tagged collider enters its trigger, it registers itself with
 * RespawnSystem as the place to respawn.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    [SerializeField]
    Vector3 _respawnPosition;
    /// <summary>
    /// _respawnPosition is local to this object, so moving the checkpoint moves the world respawn
    /// point too.
    /// </summary>
    public Vector3 RespawnPosition { get { return this.transform.TransformPoint(_respawnPosition); } }



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(RespawnPosition, "Checkpoint_Flag.png", false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            RespawnSystem.instance.CheckpointReached(this);
        }
    }
}
