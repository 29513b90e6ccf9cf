/*
 * Fetches the environment category list for the UI. GetEnvironmentCats sets the loading text and
 * sends the GET. The response is deserialized into environmentCats, the temporary request object
 * is destroyed, and gotEnvironmentCat is raised. categoriesLoader builds its tabs from
 * environmentCats, so that array has to be filled first.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Google.Protobuf;
using UnityEngine.Profiling;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public class api_EnvironmentCategories : MonoBehaviour
{
    public UnityEvent gotEnvironmentCat;
    public environmentCatParser[] environmentCats;

    public void GetEnvironmentCats()
    {
        FindObjectOfType<loadingManager>().updateLoadingText("DOWNLOADING ENVIRONMENT CATEGORIES");
        GetAllEnvironmentCats(GetAllEnvironmentCatsResponse);
    }
    public void GetAllEnvironmentCats(System.Action<string, GameObject> response)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        req.Get("https://api.example:3001/env_categories", response, tempReq);
    }
    /// <summary>
    /// The array is stored before the event fires, so listeners see the new data.
    /// </summary>
    public void GetAllEnvironmentCatsResponse(string s, GameObject obj)
    {
        Debug.Log(s);
        environmentCats = JsonConvert.DeserializeObject<environmentCatParser[]>(s);
        Destroy(obj);

        gotEnvironmentCat.Invoke();
    }
}
