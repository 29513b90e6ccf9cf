/*
 * Downloads the player's avatar settings and turns them into one avatar ID string. GetAvatar
 * requests the avatar for the current user's numeric ID, or avatar 9 for a guest. The response
 * fills avatars and fires gotAvatar. syncAvatarData has to run after that, because it reads
 * avatars[0] unless the user is in the staff list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Google.Protobuf;
using UnityEngine.Profiling;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public class api_Avatar : MonoBehaviour
{
    public UnityEvent gotAvatar;
    public avatarParser[] avatars;

    /// <summary>
    /// A user ID listed here skips the avatar fields in syncAvatarData, and its avatarID is set to
    /// the user ID itself.
    /// </summary>
    public List<string> ralrolorStaffUserIDs = new List<string>();

    public void GetAvatar()
    {
        FindObjectOfType<loadingManager>().updateLoadingText("DOWNLOADING AVATAR INFORMATION");
        // "GUEST" is checked first because int.Parse would throw on that string.
        if (globalConfigInstance.instance.gc.userData.userID == "GUEST")
        {
            GetAvatarById(9, GetAvatarByIdResponse);
        }
        else
        {
            GetAvatarById(int.Parse(globalConfigInstance.instance.gc.userData.userID), GetAvatarByIdResponse);
        }
    }

    public void GetAvatarById(int id, System.Action<string, GameObject> response)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        req.Get("https://api.example:3001/avatars/" + id.ToString(), response, tempReq);
    }
    public void GetAvatarByIdResponse(string s, GameObject obj)
    {
        Debug.Log(s);
        avatars = JsonConvert.DeserializeObject<avatarParser[]>(s);
        Destroy(obj);

        gotAvatar.Invoke();
    }

    public void syncAvatarData()
    {
        if (ralrolorStaffUserIDs.Contains(globalConfigInstance.instance.gc.userData.userID))
        {
            globalConfigInstance.instance.gc.userData.avatarID = globalConfigInstance.instance.gc.userData.userID;
            return;
        }

        // The eight values are joined with no separator: values that print as 1, 2, 0, 3, 1, 4, 0,
        // 5 give "12031405". A value that prints as more than one character shifts every later
        // one, so the string cannot be split back by position.
        globalConfigInstance.instance.gc.userData.avatarID =
            avatars[0].head_color.ToString() +
            avatars[0].eye_color.ToString() +
            avatars[0].ear_index.ToString() +
            avatars[0].ear_color.ToString() +
            avatars[0].prop_index.ToString() +
            avatars[0].prop_color.ToString() +
            avatars[0].mask_index.ToString() +
            avatars[0].mask_color.ToString();
    }
}
