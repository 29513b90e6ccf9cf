/*
 * Gives one category button its thumbnail image and opens its panel when clicked. downloadTexture
 * loads the thumbnail from persistentDataPath if the file is there. Otherwise it starts a
 * download, and the static completion event reloads the file later. Both paths decode the file
 * into a texture and set the same sprite on both images.
 */
using LargeFileDownloader;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.IO;

using Michsky.UI.Zone;

public class categoryUpdater : MonoBehaviour
{
    public int localCount;
    public MainPanelManager mainPanelManager;
    public Image thumbnail_1, thumbnail_2;
    public string thumbnail;


    /// <summary>
    /// categoriesLoader calls downloadTexture straight after Instantiate, before Start runs, so the
    /// first download uses this instance. Start then replaces it.
    /// </summary>
    FileDownloader downloader = new FileDownloader();
    DownloadEvent evt;

    void Start()
    {
        downloader = new FileDownloader();
        // These are static events, so every button gets every completion. Each one reloads its own
        // thumbnail file once that file is there, whichever download finished.
        FileDownloader.onComplete += OnDownloadComplete;
        FileDownloader.onProgress += OnProgress;
    }

    /// <summary>
    /// Unsubscribing keeps destroyed buttons from being called by later downloads. This matters
    /// because categoriesLoader destroys every button on each reload.
    /// </summary>
    void OnDestroy()
    {
        FileDownloader.onComplete -= OnDownloadComplete;
        FileDownloader.onProgress -= OnProgress;
    }

    public void loadPanel()
    {
        // localCount is the index that categoriesLoader assigned, which matches this button's
        // panel position.
        mainPanelManager.PanelAnim(localCount);
    }

    public void downloadTexture()
    {
        Debug.Log("DOWNLOAD THE TEXTURE");

        if (File.Exists(Application.persistentDataPath + "/" + thumbnail))
        {
            var webBytes = File.ReadAllBytes(Application.persistentDataPath + "/" + thumbnail);
            // LoadImage replaces the 64x64 size with the decoded size. The sprite rect then covers
            // the whole image, with a centered pivot and 100 pixels per unit.
            Texture2D _src = new Texture2D(64, 64, TextureFormat.ARGB32, false);
            _src.LoadImage(webBytes);
            _src.name = Path.GetFileNameWithoutExtension(Application.persistentDataPath + "/" + thumbnail);
            Sprite _sprite = Sprite.Create(_src, new Rect(0.0f, 0.0f, _src.width, _src.height), new Vector2(0.5f, 0.5f), 100.0f);


            thumbnail_1.sprite = _sprite;
            thumbnail_2.sprite = _sprite;
        }
        else
        {
            downloader.Download("https://api.example/uploads/images/" + thumbnail);
        }
    }

    private void OnDownloadComplete(DownloadEvent e)
    {
        // If the file was already there, every later completion reloads it and assigns the sprite
        // again.
        if (e.status == DownloadStatus.Completed && File.Exists(Application.persistentDataPath + "/" + thumbnail))
        {
            var webBytes = File.ReadAllBytes(Application.persistentDataPath + "/" + thumbnail);
            Texture2D _src = new Texture2D(64, 64, TextureFormat.ARGB32, false);
            _src.LoadImage(webBytes);
            _src.name = Path.GetFileNameWithoutExtension(Application.persistentDataPath + "/" + thumbnail);
            Sprite _sprite = Sprite.Create(_src, new Rect(0.0f, 0.0f, _src.width, _src.height), new Vector2(0.5f, 0.5f), 100.0f);


            thumbnail_1.sprite = _sprite;
            thumbnail_2.sprite = _sprite;
        }

    }
    private void OnProgress(DownloadEvent e)
    {
    }
}
