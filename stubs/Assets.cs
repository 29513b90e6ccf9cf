// Stand-ins for the asset-store packages the scripts use: TextMesh Pro's text and input field, the
// realtime networking package's view and avatar voice, the Zone UI kit's panel manager and tooltip,
// the large-file downloader, the Download helper and the smooth mouse-look script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
    }
}

namespace Normal.Realtime
{
    /// <summary>isOwnedLocally is set by the host for each copy of a networked object.</summary>
    public class RealtimeView : Behaviour
    {
        public bool isOwnedLocally;
    }

    /// <summary>voiceVolume is the microphone's level, a device: the host sets it.</summary>
    public class RealtimeAvatarVoice : Behaviour
    {
        public bool mute;
        public float voiceVolume;
    }
}

namespace Michsky.UI.Zone
{
    public class MainPanelManager : MonoBehaviour
    {
        public List<GameObject> buttons = new List<GameObject>();
        public List<GameObject> panels = new List<GameObject>();
        public List<string> titles = new List<string>();

        public void Init() => PanelAnim(0);

        public void PanelAnim(int newPanel)
        {
            for (int i = 0; i < panels.Count; i++)
            {
                panels[i].SetActive(i == newPanel);
            }
        }
    }

    public class TooltipContent : MonoBehaviour
    {
        public string title;
        public string description;
        public GameObject mouseTooltipObject;
        public TMPro.TextMeshProUGUI mouseTitle;
        public TMPro.TextMeshProUGUI mouseDescription;
    }
}

namespace LargeFileDownloader
{
    public enum DownloadStatus { Completed, Downloading, Error, Unknown }

    public class DownloadEvent
    {
        public string url;
        public DownloadStatus status;
    }

    /// <summary>Saves the file to persistentDataPath/FILE NAME, then raises onProgress and onComplete on the main thread.</summary>
    public class FileDownloader
    {
        public static Action<DownloadEvent> onComplete;
        public static Action<DownloadEvent> onProgress;

        public void Download(string url)
        {
            var e = new DownloadEvent { url = url, status = DownloadStatus.Downloading };
            string path = Path.Combine(Application.persistentDataPath, Path.GetFileName(url));
            Engine.Background(async () =>
            {
                try
                {
                    var response = await Engine.Fetch(new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url));
                    response.EnsureSuccessStatusCode();
                    Directory.CreateDirectory(Application.persistentDataPath);
                    await File.WriteAllBytesAsync(path, await response.Content.ReadAsByteArrayAsync());
                    e.status = DownloadStatus.Completed;
                }
                catch (Exception)
                {
                    e.status = DownloadStatus.Error;
                }
            }, () =>
            {
                onProgress?.Invoke(e);
                onComplete?.Invoke(e);
            });
        }
    }
}

/// <summary>Saves to persistentDataPath/downloads/FILE NAME, then calls back with the finished WWW on the main thread.</summary>
public static class Download
{
    public static void Async(string url, Action<WWW> callback, bool overwrite, int retries)
    {
        new WWW(url).onDone = www =>
        {
            if (www.error == null)
            {
                string folder = Path.Combine(Application.persistentDataPath, "downloads");
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(url)), www.bytes);
            }
            callback(www);
        };
    }
}

public class SimpleSmoothMouseLook : MonoBehaviour { }
