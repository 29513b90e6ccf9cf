/*
 * Holds an inRoom flag for other code to read, and logs room joins and leaves through analytics
 * using the current room code from the global config. It also quits the application and switches
 * the cursor between free and locked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class generalUtilities : MonoBehaviour
{

    public bool inRoom = false;
    public api_Analytics myAnalytics;


    public void updateJoinedRoomAnalytics()
    {
        // Reads the room code when called, so it logs whichever room the global config holds at
        // that moment.
        myAnalytics.addAnalytics("USER CONNECTED TO: " + globalConfigInstance.instance.gc.roomData.room_code);
    }

    public void updateDisconnectedRoomAnalytics()
    {
        myAnalytics.addAnalytics("USER DISCONNECTED FROM: " + globalConfigInstance.instance.gc.roomData.room_code);
    }

    public void exitApplication()
    {
        Application.Quit();
    }


    public void setInRoomTrue()
    {
        inRoom = true;
    }

    public void setInRoomFalse()
    {
        inRoom = false;
    }

    public void disableMouse()
    {
        // Hides the cursor and locks it to the window centre, as mouse-look control needs.
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void enableMouse()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }
}
