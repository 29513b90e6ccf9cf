/*
 * Exposes one public method that quits the running player application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class quitApplication : MonoBehaviour
{

    public void quit()
    {
        Application.Quit();
    }
}
