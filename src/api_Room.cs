/*
 * Finds or creates the room a user joins and copies its details into the shared room data. There
 * are three routes: by the login email, by a typed room code, and a new guest room for a chosen
 * environment. The first two receive an array of rooms, use the first one, copy the user,
 * environment and bundle fields and start the environment bundle download. All three set the room
 * code on roomCodeManager and its display box and then raise gotRoom. An empty array only logs and
 * fires nothing.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Google.Protobuf;
using UnityEngine.Profiling;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public class api_Room : MonoBehaviour
{
    public login LoginData;
    public assetBundleDownloader assetDownloader;
    public roomCodeManager myRoomCodeManager;
    public UnityEvent gotRoom;
    public TMP_InputField inpRoomCodePopUp;

    /// <summary>
    /// Uses the email held by the linked login component.
    /// </summary>
    public void startGetJoinRoomByEmail()
    {
        getJoinRoomByEmail(LoginData.userEmail, getJoinRoomByEmailResponse);
    }

    public void getJoinRoomByEmail(string emailAddress, System.Action<string, GameObject> response)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        req.Get("https://api.example:3001/rooms/"+emailAddress, response, tempReq);
    }
    public void getJoinRoomByEmailResponse(string s, GameObject obj)
    {
        Debug.Log(s);
        RoomResponse[] roomData = JsonConvert.DeserializeObject<RoomResponse[]>(s);
        // When several rooms match, only the first is used. For example, two rooms for one email
        // yield roomData[0] alone.
        if (roomData.Length != 0)
        {
            globalConfigInstance.instance.gc.roomData.user = roomData[0].user;
            globalConfigInstance.instance.gc.roomData.environment = roomData[0].environment;
            globalConfigInstance.instance.gc.roomData.room_code = roomData[0].room_code;
            globalConfigInstance.instance.gc.roomData.environment_name = roomData[0].environment_name;
            // environment_bundle is stored before the download and the event, because api_Objects
            // builds its request from this field.
            globalConfigInstance.instance.gc.roomData.environment_bundle = roomData[0].environment_bundle;

            myRoomCodeManager.inpRoomCode = roomData[0].room_code;
            myRoomCodeManager.inpRoomCodeBox.text = "rooms.example/" + roomData[0].room_code;
            // The asset download starts before gotRoom, so listeners run while the bundle may
            // still be loading.
            assetDownloader.downloadAsset(roomData[0].environment_bundle);

            gotRoom.Invoke();
        }
        else
        {
            Debug.Log("Room Doesn't Exist");
        }


        // The request object is destroyed on both branches, whether or not a room was found.
        Destroy(obj);
    }


    public void startGetRoomByRoomCode(string roomCode)
    {
        Debug.Log(inpRoomCodePopUp.text);
        // The code is stored on roomCodeManager before it is parsed, so a rejected code still
        // remains there.
        myRoomCodeManager.inpRoomCode = roomCode;
        inpRoomCodePopUp.text = "";
        // Room codes must parse as int. Blank or non-numeric input sends no request.
        int code;
        // For example, "0042" parses to 42, so the request path drops the leading zeros, while
        // "12a" stops here.
        if (!int.TryParse(myRoomCodeManager.inpRoomCode, out code))
        {
            Debug.Log("Room Doesn't Exist");
            return;
        }
        GetRoomByRoomCode(code, GetRoomByRoomCodeResponse);
    }

    public void GetRoomByRoomCode(int roomCode, System.Action<string, GameObject> response)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        req.Get("https://api.example:3001/rooms_code/" + roomCode, response, tempReq);
    }
    /// <summary>
    /// Handles the result the same way as getJoinRoomByEmailResponse, so a change to one should be
    /// matched in the other.
    /// </summary>
    public void GetRoomByRoomCodeResponse(string s, GameObject obj)
    {
        Debug.Log(s);
        RoomResponse[] roomData = JsonConvert.DeserializeObject<RoomResponse[]>(s);
        if (roomData.Length != 0)
        {
            globalConfigInstance.instance.gc.roomData.user = roomData[0].user;
            globalConfigInstance.instance.gc.roomData.environment = roomData[0].environment;
            globalConfigInstance.instance.gc.roomData.room_code = roomData[0].room_code;
            globalConfigInstance.instance.gc.roomData.environment_name = roomData[0].environment_name;
            globalConfigInstance.instance.gc.roomData.environment_bundle = roomData[0].environment_bundle;

            myRoomCodeManager.inpRoomCode = roomData[0].room_code;
            myRoomCodeManager.inpRoomCodeBox.text = "rooms.example/" + roomData[0].room_code;
            assetDownloader.downloadAsset(roomData[0].environment_bundle);

            gotRoom.Invoke();
        }
        else
        {
            Debug.Log("Room Doesn't Exist");
        }


        Destroy(obj);
    }

    /// <summary>
    /// Unlike the other two routes, this path starts no bundle download and leaves the environment
    /// fields of the room data unchanged.
    /// </summary>
    public void startGenerateGuestRoomCode(string environment)
    {
        GenerateGuestRoomCode(environment, GenerateGuestRoomCodeResponse);
    }

    public void GenerateGuestRoomCode(string environment, System.Action<string, GameObject> response)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        req.Get("https://api.example:3001/guest_room/" + environment, response, tempReq);
    }
    /// <summary>
    /// The response is the bare room code. It is applied to the global room data before gotRoom fires.
    /// </summary>
    public void GenerateGuestRoomCodeResponse(string s, GameObject obj)
    {
        Debug.Log(s);
        globalConfigInstance.instance.gc.roomData.room_code = s;
        myRoomCodeManager.inpRoomCode = s;
        myRoomCodeManager.inpRoomCodeBox.text = "rooms.example/" + s;
        Destroy(obj);
        gotRoom.Invoke();
    }
}
