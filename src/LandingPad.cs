/*
 * At start, drops the object onto the first surface below it, leaving it a quarter unit above the
 * hit point.
 */
using UnityEngine;

public class LandingPad : MonoBehaviour
{
    private void Start()
    {
        RaycastHit rc;
        Vector3 pos = this.transform.position;
        pos.y -= 0.1f;

        // If the ray hits nothing, the position stays unchanged.
        if (Physics.Raycast(pos, Vector3.down, out rc))
        {
            Vector3 posHit = rc.point;
            posHit.y += 0.25f;
            this.transform.position = posHit;
        }
    }

    private void Update()
    {
    }
}
