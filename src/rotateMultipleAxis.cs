using UnityEngine;

public class rotateMultipleAxis : MonoBehaviour
{
    public float upAmt = 1f;
    public float rightAmt = 1f;
    public float forwardAmt = 1f;



    // Update is called once per frame
    void Update()
    {
        // Amounts are degrees per frame. At 60 fps, a value of 1 gives 60 degrees per second on
        // that axis.
        transform.Rotate(transform.up, upAmt);
        transform.Rotate(transform.right, rightAmt);
        transform.Rotate(transform.forward, forwardAmt);

    }
}
