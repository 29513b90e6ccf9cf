/*
 * Loads the signed-in user's profile by email and copies its ID, name and email into the shared
 * user data. Start blanks userID. A guest, whose userID is "GUEST", skips the request and raises
 * gotUser at once. Otherwise the first returned user supplies the fields before gotUser fires. An
 * empty result finishes the loading screen and raises nothing.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Google.Protobuf;
using UnityEngine.Profiling;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public class api_User : MonoBehaviour
{
    public login LoginData;
    public UnityEvent gotUser;
    public userParser[] users;

    void Start()
    {
        // Because the ID is blanked here, the later "GUEST" check only matches if something sets
        // that value after Start.
        globalConfigInstance.instance.gc.userData.userID = "";
    }

    public void GetUserProfile()
    {
        if (globalConfigInstance.instance.gc.userData.userID == "GUEST")
        {
            gotUser.Invoke();
            return;
        }

        FindObjectOfType<loadingManager>().updateLoadingText("DOWNLOADING USER PROFILE");
        GetUserByEmail(LoginData.userEmail, GetUserByEmailResponse);
    }
    public void GetUserByEmail(string emailAddress, System.Action<string, GameObject> response)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        req.Get("https://api.example:3001/users/" + emailAddress, response, tempReq);
    }
    public void GetUserByEmailResponse(string s, GameObject obj)
    {
        Debug.Log(s);
        users = JsonConvert.DeserializeObject<userParser[]>(s);
        Destroy(obj);

        // No matching user ends the loading display. api_Avatar parses this ID as an int.
        if (users.Length == 0)
        {
            FindObjectOfType<loadingManager>().finishLoading();
            return;
        }
        // When several users share the email, only the first is used.
        globalConfigInstance.instance.gc.userData.userID = users[0].id.ToString();
        globalConfigInstance.instance.gc.userData.userName = users[0].fullname;
        globalConfigInstance.instance.gc.userData.userEmail = users[0].email;

        gotUser.Invoke();
    }
}
