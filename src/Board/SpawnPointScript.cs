/*
 * Draws a blue wire sphere of radius 1 at this object in the editor.
 */
using UnityEngine;

public class SpawnPointScript : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, 1);
    }

    
}
