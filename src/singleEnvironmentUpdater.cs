/*
 * Drives one environment card. It shows a title and description, loads the thumbnail from the
 * persistent data folder or requests a download, and fills the image in when a download completes.
 * Its createRoom sends a room request for env_id, on a guest endpoint or with the user's access
 * token. It then passes the resulting room code to api_Room.startGetRoomByRoomCode and restores
 * the main UI on failure. The env_ fields and thumbnail must be set before updateEnvironment or
 * createRoom runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class singleEnvironmentUpdater : MonoBehaviour
{
    public Image envThumbnail;
    public TextMeshProUGUI myTitle;
    public TextMeshProUGUI myDescription;

    public int env_id;
    public string env_name;
    public string env_description;
    public int env_category;
    public string env_asset_bundle_url;
    public string thumbnail;

    /// <summary>
    /// Start replaces this downloader with a new one.
    /// </summary>
    private LargeFileDownloader.FileDownloader downloader = new LargeFileDownloader.FileDownloader();
    private LargeFileDownloader.DownloadEvent evt;

    public GameObject mainUI;
    public bool guestCreate;

    // Start is called before the first frame update
    void Start()
    {
        downloader = new LargeFileDownloader.FileDownloader();
        // onComplete and onProgress are static, so every card's handler runs for every download.
        // Each handler checks only its own thumbnail file. OnDestroy removes them.
        LargeFileDownloader.FileDownloader.onComplete += OnDownloadComplete;
        LargeFileDownloader.FileDownloader.onProgress += OnProgress;

    }

    void OnDestroy()
    {
        LargeFileDownloader.FileDownloader.onComplete -= OnDownloadComplete;
        LargeFileDownloader.FileDownloader.onProgress -= OnProgress;
    }


    public void updateEnvironment(string title , string description)
    {
        myTitle.text = title;
        myDescription.text = description;

        
        
        downloadTexture();

    }


    public void downloadTexture()
    {
        Debug.Log("DOWNLOAD THE TEXTURE");

        
        // The file name in thumbnail is used both as the cache path under persistentDataPath and
        // as the download suffix.
        if(System.IO.File.Exists(Application.persistentDataPath + "/" + thumbnail))
        {
            var fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + thumbnail);
            // The 64×64 size is only a starting size. LoadImage resizes the texture to the image's
            // real size.
            var texture = new Texture2D(64, 64, TextureFormat.RGBA32, false);
            texture.LoadImage(fileData);
            texture.name = System.IO.Path.GetFileNameWithoutExtension(Application.persistentDataPath + "/" + thumbnail);
            
            // The sprite covers the whole texture, with its pivot at the centre and 100 pixels per
            // world unit.
            Sprite tempSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
            envThumbnail.sprite = tempSprite;

        }
        else
        {
            downloader.Download("https://app-server.example/uploads/images/" + thumbnail);      
        }
    }

    void OnDownloadComplete(LargeFileDownloader.DownloadEvent e)
    {
        // The completed event can come from any card's download. This card reloads its thumbnail
        // whenever that file exists, even if it already showed it.
        if (e.status == LargeFileDownloader.DownloadStatus.Completed)
        {
            if (System.IO.File.Exists(Application.persistentDataPath + "/" + thumbnail))
            {
                var fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + thumbnail);
                var texture = new Texture2D(64, 64, TextureFormat.RGBA32, false);
                texture.LoadImage(fileData);
                texture.name = System.IO.Path.GetFileNameWithoutExtension(Application.persistentDataPath + "/" + thumbnail);

                Sprite tempSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
                envThumbnail.sprite = tempSprite;

            }
        }
        else if(e.status == LargeFileDownloader.DownloadStatus.Downloading)
        {

        }
        else if (e.status == LargeFileDownloader.DownloadStatus.Error)
        {

        }
        else if (e.status == LargeFileDownloader.DownloadStatus.Unknown)
        {

        }
    }

    void OnProgress(LargeFileDownloader.DownloadEvent e)
    {
        if (e.status == LargeFileDownloader.DownloadStatus.Completed)
        {

        }
        else if (e.status == LargeFileDownloader.DownloadStatus.Downloading)
        {

        }
        else if (e.status == LargeFileDownloader.DownloadStatus.Error)
        {

        }
        else if (e.status == LargeFileDownloader.DownloadStatus.Unknown)
        {

        }
    }


    /// <summary>
    /// Must run after env_id is set. The loading text stays until roomResponseFail calls
    /// finishLoading.
    /// </summary>
    public void createRoom()
    {
        Object.FindObjectOfType<loadingManager>().updateLoadingText("CREATING ROOM");
        mainUI.SetActive(false);
        // The temporary GameObject hosts the request component and is passed through to the
        // callbacks, which destroy it.
        GameObject tempGO = new GameObject();
        httpRequest roomCreateHTTP = tempGO.AddComponent<httpRequest>();

        // A user ID of "GUEST" selects the guest endpoint. The flag is stored because the response
        // handler reads it later.
        if(globalConfigInstance.instance.gc.userData.userID == "GUEST")
        {
            guestCreate = true;
            // For env_id 7, the body is [{"environment":7}].
            roomCreateHTTP.Post("https://app-server.example:3001/guest_room/" + env_id, "[{\"environment\":" + env_id + "}]", roomResponsePass, roomResponseFail, tempGO);
        }
        else
        {
            guestCreate = false;
            roomCreateHTTP.Post("https://app-server.example:3001/rooms", globalConfigInstance.instance.gc.userData.accessToken, "[{\"environment\":" + env_id + "}]", roomResponsePass, roomResponseFail, tempGO);
        }
        
    }

    public void roomResponsePass(string s , GameObject obj)
    {
        Debug.Log("Login Response: " + s);
        // An empty JSON array counts as a failed creation.
        if (s == "[]")
        {
            roomResponseFail(s, obj);
        }
        else
        {
            Debug.Log("Room Creation Passed");
            // The temporary request object is destroyed before the response is handled.
            Destroy(obj);

            // A guest response is passed on as the room code without parsing, while a user
            // response is parsed as an array with the code taken from its first entry.
            if(guestCreate)
            {
                Debug.Log(s);
                Object.FindObjectOfType<api_Room>().startGetRoomByRoomCode(s);
                return;                
            }
            RoomResponse[] tempRR = Newtonsoft.Json.JsonConvert.DeserializeObject<RoomResponse[]>(s);
            Debug.Log(tempRR[0].room_code);
            Object.FindObjectOfType<api_Room>().startGetRoomByRoomCode(tempRR[0].room_code);

        }
    }

    public void roomResponseFail(string s, GameObject obj)
    {
        // Ends the loading display started in createRoom, and shows the main UI that it hid.
        Object.FindObjectOfType<loadingManager>().finishLoading();
        mainUI.SetActive(true);
        Debug.Log("Room Creation Failed");
        Destroy(obj);
    }
}
