using UnityEngine;
using Newtonsoft.Json;
using Google.Protobuf;
using UnityEngine.Profiling;
using UnityEngine.Events;

/// <summary>
/// Posts one analytics string to the server. Each call makes its own temporary GameObject that
/// carries the request, and whichever callback runs destroys it.
/// </summary>
public class api_Analytics : MonoBehaviour
{
    public void addAnalytics(string analytics)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        // The value is put inside the JSON body as it is, so quotes or backslashes in it change
        // the JSON that gets sent.
        req.Post("https://api.example:3001/analytics", globalConfigInstance.instance.gc.userData.accessToken, "[{\"data\":\"" + analytics + "\"}]", analyticsResponsePass, analyticsResponseFail, tempReq);
    }

    public void analyticsResponsePass(string s, GameObject obj)
    {
        Debug.Log("Login Response: " + s);
        // An empty JSON array in the response counts as failure. Either way the request object is
        // destroyed.
        if(s == "[]"){
            Debug.Log("Analytic Add Failed");
            Destroy(obj);
        } else {
            Debug.Log("Analytic Added");
            Destroy(obj);
            Debug.Log(s);
        }
    }
    public void analyticsResponseFail(string s, GameObject obj)
    {
        Debug.Log("Analytic Add Failed");
        Destroy(obj);
    }
}
