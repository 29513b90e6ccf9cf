using System.IO;
using LargeFileDownloader;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Downloads a room's environment bundle, loads its first scene beside the lobby, then raises
/// gotEnvironmentScene.
/// </summary>
public class assetBundleDownloader : MonoBehaviour
{
    public UnityEvent gotEnvironmentScene;
    public string bundleURL;

    FileDownloader downloader = new FileDownloader();

    void Start()
    {
        // onComplete is static, so this runs for every download. Only the bundle's own URL acts.
        FileDownloader.onComplete += OnDownloadComplete;
    }

    public void downloadAsset(string bundle)
    {
        FindObjectOfType<loadingManager>().updateLoadingText("DOWNLOADING ENVIRONMENT");
        bundleURL = "https://api.example/uploads/bundles/" + bundle;
        downloader.Download(bundleURL);
    }

    void OnDownloadComplete(DownloadEvent e)
    {
        if (e.status == DownloadStatus.Completed && e.url == bundleURL)
        {
            bundleURL = "";
            AssetBundle environmentBundle = AssetBundle.LoadFromFile(Application.persistentDataPath + "/" + Path.GetFileName(e.url));
            SceneManager.LoadScene(environmentBundle.GetAllScenePaths()[0], LoadSceneMode.Additive);
            gotEnvironmentScene.Invoke();
        }
    }
}
