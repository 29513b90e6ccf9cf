/*
 * Sends one analytics string to the analytics endpoint as an authenticated POST and logs the
 * result. Each call builds a temporary GameObject that carries an httpRequest, and the request
 * passes that object back to its callbacks. Both the pass and fail handlers destroy it, so the
 * object is removed whichever path runs.
 */
using UnityEngine;
using Newtonsoft.Json;
using Google.Protobuf;
using UnityEngine.Profiling;
using UnityEngine.Events;

public class api_Analytics : MonoBehaviour
{
    public void addAnalytics(string analytics)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        // The body is [{"data":analytics}], with the value escaped as a JSON string.
        req.Post("https://api.example:3001/analytics", globalConfigInstance.instance.gc.userData.accessToken, JsonConvert.SerializeObject(new[] { new { data = analytics } }), analyticsResponsePass, analyticsResponseFail, tempReq);
    }

    /// <summary>
    /// A reply of exactly "[]" counts as not added, and any other body counts as added.
    /// </summary>
    public void analyticsResponsePass(string s, GameObject obj)
    {
        Debug.Log("Login Response: " + s);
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
