/*
 * Each frame, moves the camera toward a point offset from a target animal and turns it to face
 * that animal. Until it has a target, it searches for an object tagged "animals", copies distance
 * and height from that object's CameraPlacer, and skips the frame. Position and rotation both use
 * interpolation scaled by frame time.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public GameObject target;

    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public bool followBehind = true;
    public float rotationDamping = 10.0f;

    // Update is called once per frame
    void Update()
    {
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("animals");
            if (target != null)
            {
                distance = target.GetComponent<CameraPlacer>().distance;
                height = target.GetComponent<CameraPlacer>().height;
                Debug.Log("Target : " + target.gameObject.GetInstanceID());
            }

            // Returns even when a target was found, so following starts on the next frame.
            return;
        }
        Vector3 wantedPosition;
        if (followBehind)
        {
            // The offset is in the target's local axes: with distance 3 and height 3, the point is
            // local (5, 3, -3), behind the target and to its right.
            wantedPosition = target.transform.TransformPoint(5, height, -distance);
        }
        else
        {
            // Mirrored offset: in front of the target and to its left, looking back at it.
            wantedPosition = target.transform.TransformPoint(-5, height, distance);
        }

        // Each frame covers deltaTime times damping of the remaining gap, about 0.083 at 60 fps
        // with damping 5. Lerp clamps values above 1.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        if (smoothRotation)
        {
            // Uses the target's up vector, so the camera rolls with the target.
            Quaternion wantedRotation = Quaternion.LookRotation(target.transform.position - transform.position, target.transform.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else
        {
            transform.LookAt(target.transform, target.transform.up);

        }


    }
}
