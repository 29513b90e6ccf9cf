/*
 * Fetches the announcement list and publishes it through a UnityEvent. GetAnnouncements updates
 * the loading text and starts the GET. The response handler deserializes the JSON array into
 * announcements, destroys the temporary request object and then fires gotAnnouncement, so
 * listeners can read the field when the event arrives.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Google.Protobuf;
using UnityEngine.Profiling;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public class api_Announcements : MonoBehaviour
{
    public UnityEvent gotAnnouncement;
    public announcementParser[] announcements;

    public void GetAnnouncements()
    {
        FindObjectOfType<loadingManager>().updateLoadingText("DOWNLOADING ANNOUNCMENTS");
        GetAllAnnouncements(GetAllAnnouncementsResponse);
    }
    public void GetAllAnnouncements(System.Action<string, GameObject> response)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        req.Get("https://api.example:3001/announcements", response, tempReq);
    }
    /// <summary>
    /// A body that is not a JSON array throws during parsing, before the request object is
    /// destroyed and before the event fires.
    /// </summary>
    public void GetAllAnnouncementsResponse(string s, GameObject obj)
    {
        Debug.Log(s);
        announcements = JsonConvert.DeserializeObject<announcementParser[]>(s);
        Destroy(obj);

        gotAnnouncement.Invoke();
    }
}
