/*
 * Toggles the in-room menu with Escape. While the menu shows, mouse look and the camera are turned
 * off on the locally owned user object. The menuShowing flag decides whether Escape shows or hides
 * the menu. The hide button clears the flag as well, so the next Escape after a button hide opens
 * the menu again. Users are found by the "user" tag, and the local one is picked by RealtimeView
 * ownership.
 */
using Normal.Realtime;
using UnityEngine;
using UnityEngine.Events;

public class escapeKeyManager : MonoBehaviour
{
    public generalUtilities myGeneralUtilities;
    public UnityEvent showMenu;
    public UnityEvent hideMenu;

    /// <summary>
    /// This flag has to match the menu's visibility. init resets it to false without invoking
    /// hideMenu.
    /// </summary>
    public bool menuShowing;
    
    public void init()
    {
        menuShowing = false;
    }

    public void btnHideMenu()
    {
        hideMenu.Invoke();
        menuShowing = false;

        //Turn the look-around and the camera back on for the local user
        GameObject[] allUsers = GameObject.FindGameObjectsWithTag("user");
        foreach (GameObject u in allUsers)
        {
            // Other players' objects carry the same tag, so only the object this client owns is
            // changed.
            if (u.GetComponent<RealtimeView>().isOwnedLocally)
            {
                u.GetComponentInChildren<SimpleSmoothMouseLook>().enabled = true;
                u.GetComponentInChildren<Camera>().enabled = true;
            }
        }
    }

    void Update()
    {
        // Escape does nothing outside a room, as reported by generalUtilities.inRoom.
        if (Input.GetKeyDown(KeyCode.Escape) && myGeneralUtilities.inRoom)
        {
            if (!menuShowing)
            {
                showMenu.Invoke();
                menuShowing = true;

                //Turn the look-around and the camera off for the local user
                GameObject[] allUsers = GameObject.FindGameObjectsWithTag("user");
                foreach (GameObject u in allUsers)
                {
                    if (u.GetComponent<RealtimeView>().isOwnedLocally)
                    {
                        u.GetComponentInChildren<SimpleSmoothMouseLook>().enabled = false;
                        u.GetComponentInChildren<Camera>().enabled = false;
                    }
                }
            }
            else
            {
                hideMenu.Invoke();
                menuShowing = false;

                //Turn the look-around and the camera back on for the local user
                GameObject[] allUsers = GameObject.FindGameObjectsWithTag("user");
                foreach (GameObject u in allUsers)
                {
                    if (u.GetComponent<RealtimeView>().isOwnedLocally)
                    {
                        u.GetComponentInChildren<SimpleSmoothMouseLook>().enabled = true;
                        u.GetComponentInChildren<Camera>().enabled = true;
                    }
                }
            }
        }
    }
}
