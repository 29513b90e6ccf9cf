/*
 * Loads the interactive objects placed in the current environment and spawns them in the scene.
 * The request is keyed by the room's environment bundle. Each returned record carries a JSON
 * string in data, which LoadObjects parses a second time into interactObjData entries. Each entry
 * names a Resources prefab that is instantiated, tagged "object" and placed by its position and
 * rotation.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Google.Protobuf;
using UnityEngine.Profiling;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// One placed object as stored in a record's data string. objType is the path passed to
/// Resources.Load.
/// </summary>
public class interactObjData
{
    public string objType;
    public Vector3 objPosition;
    public Vector3 objRotation;
    public Vector3 objScale;
}

public class api_Objects : MonoBehaviour
{
    public UnityEvent gotObjects;
    public objectParser[] objects;

    public void GetObjects()
    {
        GetAllObjects(globalConfigInstance.instance.gc.roomData.environment_name, GetAllObjectsResponse);
    }
    public void GetAllObjects(string environmentName, System.Action<string, GameObject> response)
    {
        Debug.Log("GETTING OBJECTS for " + globalConfigInstance.instance.gc.roomData.environment_bundle);
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        // The URL is built from roomData.environment_bundle, so an api_Room response has to set it
        // before this call.
        req.Get("https://api.example:3001/objects/" + globalConfigInstance.instance.gc.roomData.environment_bundle, response, tempReq);
    }
    public void GetAllObjectsResponse(string s, GameObject obj)
    {
        Debug.Log(s);
        objects = JsonConvert.DeserializeObject<objectParser[]>(s);
        Destroy(obj);

        gotObjects.Invoke();

        // gotObjects fires before spawning, so listeners see the parsed records before the scene
        // objects exist.
        foreach (objectParser i in objects)
        {
            Debug.Log("LOAD OBJECT: " + i.data);
            LoadObjects(i.data);
        }
    }
    public void LoadObjects(string inpJSON)
    {
        interactObjData[] data = JsonConvert.DeserializeObject<interactObjData[]>(inpJSON);

        foreach (interactObjData od in data) {
            Debug.Log("CREATE OBJECT: " + od.objType);
            // If Resources.Load finds nothing under objType, the cast and Instantiate fail for
            // that entry and the loop stops there.
            GameObject newObj = (GameObject)Instantiate(Resources.Load(od.objType));
            newObj.transform.tag = "object";
            newObj.transform.position = od.objPosition;
            newObj.transform.eulerAngles = od.objRotation;
        }
    }
}
