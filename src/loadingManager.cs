using TMPro;
using UnityEngine;

/// <summary>
/// Shows the loading screen with what is being downloaded, and hides it when done.
/// </summary>
public class loadingManager : MonoBehaviour
{
    public GameObject loadingScreen;
    public TextMeshProUGUI loadingText;

    public void updateLoadingText(string text)
    {
        loadingScreen.SetActive(true);
        loadingText.text = text;
    }

    public void finishLoading()
    {
        loadingScreen.SetActive(false);
    }
}
