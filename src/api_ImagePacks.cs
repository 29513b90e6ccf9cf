/*
 * Fetches the image packs, downloads the images named in the last pack and hands the loaded
 * textures to every presentation board. GetImagePacks resets the counter and the name list before
 * the GET. The response fills imagePacks, fires gotImagePacks, splits the last pack's names and
 * starts one download per name. Each finished download increments imagesDownloaded, and the files
 * are read from disk and pushed to the boards only when that count equals images.Count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Google.Protobuf;
using UnityEngine.Profiling;
using UnityEngine.Events;
using System.IO;
using TMPro;
using UnityEngine.UI;

public class api_ImagePacks : MonoBehaviour
{
    public UnityEvent gotImagePacks;
    public imagePack[] imagePacks;
    /// <summary>
    /// Counts finished downloads for the current fetch. GetImagePacks resets it, so a second fetch
    /// counts from zero.
    /// </summary>
    public int imagesDownloaded;
    public bool gotImages;

    public List<string> images = new List<string>();

    public void GetImagePacks()
    {
        imagesDownloaded = 0;
        images.Clear();
        GetAllImagePacks(globalConfigInstance.instance.gc.roomData.environment_name, GetAllImagePacksResponse);
    }
    public void GetAllImagePacks(string environmentName, System.Action<string, GameObject> response)
    {
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        req.Get("https://api.example:3001/imagepacks", globalConfigInstance.instance.gc.userData.accessToken, response, tempReq);
    }
    public void GetAllImagePacksResponse(string s, GameObject obj)
    {
        Debug.Log(s);
        imagePacks = JsonConvert.DeserializeObject<imagePack[]>(s);
        Destroy(obj);
        
        gotImagePacks.Invoke();
        // Only the last pack is used. Its images field is a comma-separated list of file names.
        // The list is cleared when a fetch starts, so a second call does not add duplicates.
        images.AddRange(imagePacks[imagePacks.Length - 1].images.Split(','));

        foreach (string i in images)
        {
            Download.Async(
                "https://api.example/uploads/images/" + i, // url
                imageDownloadComplete,  // callback
                true,
                5);
        }
    }

    void imageDownloadComplete(WWW _www)
    {
        // Only callbacks whose request is done are counted. When the count reaches the list
        // length, for example 3 of 3, all the files are loaded at once.
        if (_www.isDone)
        {
            imagesDownloaded++;
            if (imagesDownloaded == images.Count)
            {
                gotImages = true;
                List<Texture> _temp = new List<Texture>();
                foreach (var item in images)
                {
                    string currAssetURL = Application.persistentDataPath + "/downloads/" + item;
                    Texture2D _src = null;
                    // A missing file adds a null entry instead of being skipped, so the slide list
                    // keeps one entry per name, in the same order as images.
                    if (File.Exists(currAssetURL))
                    {
                        var webBytes = File.ReadAllBytes(currAssetURL);
                        // LoadImage resizes the texture to the decoded image, so the 2x2 size is
                        // only a placeholder.
                        _src = new Texture2D(2, 2);
                        _src.LoadImage(webBytes);
                    }
                    _temp.Add(_src);
                }
                foreach (presentationBoardController p in FindObjectsOfType<presentationBoardController>())
                {
                    // Every board gets the same list and is reset to slide 0 before it redraws.
                    p.mySlides = _temp;
                    p.curSlideIndex = 0;
                    p.updateSlide();
                }
            }
        }
    }
}
