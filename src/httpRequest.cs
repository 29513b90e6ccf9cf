/*
 * Sends one HTTP request per call from a coroutine: each Get and Post overload only chooses which
 * token, body and fail callback to pass into send. send builds the headers, waits on WWW, then
 * hands the response text to pass or the error to fail, with the caller's GameObject passed
 * through unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends one request from a coroutine. Callers add it to a temporary GameObject and pass that object
/// on, so the callback can destroy it.
/// </summary>
public class httpRequest : MonoBehaviour
{
    public void Get(string url, System.Action<string, GameObject> response, GameObject obj)
    {
        StartCoroutine(send(url, null, null, response, null, obj));
    }

    public void Get(string url, string token, System.Action<string, GameObject> response, GameObject obj)
    {
        StartCoroutine(send(url, token, null, response, null, obj));
    }

    public void Post(string url, string body, System.Action<string, GameObject> pass, System.Action<string, GameObject> fail, GameObject obj)
    {
        StartCoroutine(send(url, null, body, pass, fail, obj));
    }

    public void Post(string url, string token, string body, System.Action<string, GameObject> pass, System.Action<string, GameObject> fail, GameObject obj)
    {
        StartCoroutine(send(url, token, body, pass, fail, obj));
    }

    IEnumerator send(string url, string token, string body, System.Action<string, GameObject> pass, System.Action<string, GameObject> fail, GameObject obj)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(token))
        {
            // The token is the whole header value; no scheme prefix is added here.
            headers["Authorization"] = token;
        }
        byte[] postData = null;
        // A non-null body, even an empty string, marks the request as JSON; Get overloads pass
        // null.
        if (body != null)
        {
            headers["Content-Type"] = "application/json";
            postData = Encoding.UTF8.GetBytes(body);
        }

        // WWW issues a GET when postData is null and a POST otherwise; yield return resumes the
        // coroutine once it finishes.
        WWW www = new WWW(url, postData, headers);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            // Gets have no fail callback, so their errors are only logged.
            if (fail != null)
            {
                fail(www.error, obj);
            }
            else
            {
                Debug.Log("Request Failed: " + url + " " + www.error);
            }
        }
        else
        {
            // pass is called without a null check, so every overload needs a non-null success
            // callback.
            pass(www.text, obj);
        }
    }
}
