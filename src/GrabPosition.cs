/*
 * While the parent faces below the horizon, places the object in front of the grandparent at
 * head-relative height. Otherwise it restores the original local position.
 */
using UnityEngine;

public class GrabPosition : MonoBehaviour
{

    private Vector3 initialCamDiff;
    private Vector3 initialLocPos;

    void Start()
    {
        initialLocPos = transform.localPosition;
        initialCamDiff = transform.localPosition;
    }

    public float curDot;

    void Update()
    {
        // The dot product is below zero when looking down, and is clamped at -0.5. Then val runs
        // from 0 to 1 and dist from 2 to 1.1. For example, -0.25 gives val 0.5 and dist 1.55.
        curDot = Vector3.Dot(Vector3.up, transform.parent.forward);
        if (curDot < 0)
        {
            if (curDot < -0.5f)
            {
                curDot = -0.5f;
            }
            float val = curDot*-2;
            float dist = Mathf.Lerp(2f, 1.1f, val);
            Vector3 flatForward = transform.parent.forward;
            flatForward.y = 0;
            flatForward.Normalize();
            Vector3 newPos = transform.parent.parent.position + flatForward * dist;
            newPos.y = transform.parent.parent.position.y + initialCamDiff.y;
            transform.position = newPos;
        }
        else
        {
            transform.localPosition = initialLocPos;
        }
    }
}
