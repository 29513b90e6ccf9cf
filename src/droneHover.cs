/*
 * Bobs the object up and down on a sine wave around its starting height and keeps whatever x and z
 * it has.
 */
using Normal.Realtime;
using UnityEngine;

public class droneHover : MonoBehaviour
{
    public float verticalSpeed = 2.0f;
    public float amplitude = 2.0f;
    public float horizontalSpeed;

    Vector3 tempPosition;
    Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.position;
        tempPosition = transform.position;
    }

    void FixedUpdate()
    {
        tempPosition.x = startPosition.x;
        // With a speed of 2 and an amplitude of 2, the y offset swings from -2 to 2 with a period
        // of π seconds, which is about 3.14 seconds.
        tempPosition.y = Mathf.Sin(Time.realtimeSinceStartup * verticalSpeed) * amplitude;
        tempPosition.z = startPosition.z;
        transform.position = new Vector3( transform.position.x, tempPosition.y + startPosition.y, transform.position.z );
    }
}
