/*
 * Moves the locally owned player on the horizontal plane of the camera's view, using the Vertical
 * and Horizontal axes from the shared input manager. Each axis is applied as its own step, and a
 * step is skipped when a raycast finds a surface within 2 units in that direction.
 */
using UnityEngine;

public class pcMovementController : MonoBehaviour
{
    public float climbSpeed = 1f;
    public float normalMoveSpeed = 2.5f;
    public float slowMoveFactor = 0.0625f;
    public float fastMoveFactor = 0.75f;
    public inputManager myInputManager;

    public Transform myCamera;

    private void Start()
    {
        // Gets the input manager from the global config before the ownership check, so copies
        // owned by others still get it before they are disabled.
        myInputManager = globalConfigInstance.instance.gc.inputManagerData;

        // Turning the component off on copies owned by others stops Update from moving avatars
        // they control.
        if (!GetComponent<Normal.Realtime.RealtimeView>().isOwnedLocally)
        {
            enabled = false;
            return;
        }
    }

    // Update is called once per frame
    void Update()
    {

        // The step for this frame is speed times axis times frame time. For example, 2.5 × 1 ×
        // 0.02 s gives 0.05 units.
        Vector3 _camFwd = (myCamera.transform.forward * normalMoveSpeed * myInputManager.jlGetInput("Vertical").inputValue) * Time.deltaTime;

        Vector3 _camS = (myCamera.transform.right * normalMoveSpeed * myInputManager.jlGetInput("Horizontal").inputValue) * Time.deltaTime;

        Debug.DrawRay(transform.position, _camFwd, Color.red);

        RaycastHit hitFwd;
        // Physics.Raycast uses only the direction of the step, so any surface up to 100 units
        // ahead counts. The step is blocked only when that surface is 2 units away or closer.
        if (Physics.Raycast(transform.position, _camFwd, out hitFwd, 100))
        {

            if (Vector3.Distance(transform.position, hitFwd.point) > 2)
            {
                transform.position += _camFwd;
            }

        }
        else
        {
            transform.position += _camFwd;
        }

        // The sideways ray starts from the position after the forward step, so the two checks run
        // in order.
        Debug.DrawRay(transform.position, _camS, Color.blue);

        RaycastHit hitSide;


        if (Physics.Raycast(transform.position, _camS, out hitSide, 100))
        {

            if (Vector3.Distance(transform.position, hitSide.point) > 2)
            {
                transform.position += _camS;
            }

        }
        else
        {
            transform.position += _camS;
        }
    }
}
