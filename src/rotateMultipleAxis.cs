/*
 * Spins the object each frame about its local up, right and forward axes. The amounts are degrees
 * per frame, so 1 gives 60 degrees per second at 60 fps.
 */
using UnityEngine;

public class rotateMultipleAxis : MonoBehaviour
{
    public float upAmt = 1f;
    public float rightAmt = 1f;
    public float forwardAmt = 1f;



    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up, upAmt);
        transform.Rotate(Vector3.right, rightAmt);
        transform.Rotate(Vector3.forward, forwardAmt);

    }
}
