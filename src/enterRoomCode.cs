/*
 * Passes the typed room code to api_Room's join-by-code path and then clears the field.
 */
using TMPro;
using UnityEngine;

public class enterRoomCode : MonoBehaviour
{
    public TMP_InputField roomCodeEntered;
    public api_Room myRoomAPI;

    public void joinRoom()
    {
        myRoomAPI.startGetRoomByRoomCode(roomCodeEntered.text);
        roomCodeEntered.text = "";
    }
}
