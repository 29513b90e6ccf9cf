/*
 * Turns the object on one axis toward a random angle, picking a new target angle every 2 seconds
 * and easing toward it each frame.
 */
using System;
using UnityEngine;

public class randomJointRotation : MonoBehaviour
{
    /// <summary>
    /// This is the Slerp rate factor. It gives a fraction per frame, not degrees per second.
    /// </summary>
    private float rotateSpeed = 3f;

    private Quaternion qTo;

    private float timer;

    public float minRotateRange = -180f;
    public float maxRotateRange = 180f;

    public bool rotateX;
    public bool rotateY;
    public bool rotateZ;

    // Start is called before the first frame update
    void Start()
    {
        // Only the first flag that is set is used, checked in the order X, Y, Z, so setting more
        // than one still turns the object on a single axis.
        if (rotateX)
        {
            // Random.Range for floats includes both ends, so the default range gives any angle
            // from -180 to 180 degrees.
            qTo = Quaternion.Euler(new Vector3(UnityEngine.Random.Range(minRotateRange, maxRotateRange), 0, 0));
        }
        else if (rotateY)
        {
            qTo = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(minRotateRange, maxRotateRange), 0));
        }
        else if (rotateZ)
        {
            qTo = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(minRotateRange, maxRotateRange)));
        }
    }

    // Update is called once per frame
    void Update()
    {

        timer += Time.deltaTime;


        // The timer runs in seconds. Once it passes 2, a new target is chosen and the timer starts
        // again from zero.
        if (timer > 2)
        {

            if (rotateX)
            {
                qTo = Quaternion.Euler(new Vector3(UnityEngine.Random.Range(minRotateRange, maxRotateRange), 0, 0));
            }
            else if (rotateY)
            {
                qTo = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(minRotateRange, maxRotateRange), 0));
            }
            else if (rotateZ)
            {
                qTo = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(minRotateRange, maxRotateRange)));
            }
            timer = 0;
        }

        // The factor 3 × deltaTime, about 0.05 at 60 fps, covers about 5% of the remaining angle
        // each frame. The motion slows as it nears the target and may still be moving when the
        // next target is chosen.
        transform.rotation = Quaternion.Slerp(transform.rotation, qTo, Time.deltaTime * rotateSpeed);

    }
}
