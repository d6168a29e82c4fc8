/*
 * Sends any Player-tagged collider entering this trigger to RespawnSystem for respawn; the gizmo
 * marks the zone in the editor.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            RespawnSystem.instance.Respawn(other.gameObject);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "danger_icon.png", false);
    }
}
