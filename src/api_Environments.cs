/*
 * Fetches every environment in a single list. The response handler stores it in environments,
 * destroys the request object and fires gotEnvironment. environmentUpdater finds this component
 * with FindObjectOfType and filters the same array by category, so its panels list environments
 * only after this response has been stored.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Google.Protobuf;
using UnityEngine.Profiling;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public class api_Environments : MonoBehaviour
{
    public UnityEvent gotEnvironment;
    public environmentParser[] environments;

    public void GetEnvironments()
    {
        FindObjectOfType<loadingManager>().updateLoadingText("DOWNLOADING AVAILABLE ENVIRONMENTS");
        GetAllEnvironments(GetAllEnvironmentsResponse);
    }
    public void GetAllEnvironments(System.Action<string, GameObject> response)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        req.Get("https://api.example:3001/environments", response, tempReq);
    }
    public void GetAllEnvironmentsResponse(string s, GameObject obj)
    {
        Debug.Log(s);
        environments = JsonConvert.DeserializeObject<environmentParser[]>(s);
        Destroy(obj);

        gotEnvironment.Invoke();
    }
}
