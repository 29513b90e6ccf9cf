using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The sign-in form. Signing in, or entering as a guest, raises signedIn, which starts the profile
/// and avatar downloads.
/// </summary>
public class login : MonoBehaviour
{
    public TMP_InputField inpEmail;
    public TMP_InputField inpPassword;
    public string userEmail;
    public UnityEvent signedIn;

    public void signIn()
    {
        // The typed email is kept, because api_User and api_Room look the user up by it.
        userEmail = inpEmail.text;
        GameObject tempReq = new GameObject();
        httpRequest req = tempReq.AddComponent<httpRequest>();
        req.Post("https://api.example:3001/login", JsonConvert.SerializeObject(new[] { new { email = inpEmail.text, password = inpPassword.text } }), loginResponsePass, loginResponseFail, tempReq);
    }

    public void guestSignIn()
    {
        globalConfigInstance.instance.gc.userData.userID = "GUEST";
        signedIn.Invoke();
    }

    public void loginResponsePass(string s, GameObject obj)
    {
        Debug.Log("Login Response: " + s);
        // An empty JSON array means the email or password was wrong.
        if (s == "[]")
        {
            Debug.Log("Login Failed");
            Destroy(obj);
            return;
        }
        Destroy(obj);
        userParser[] users = JsonConvert.DeserializeObject<userParser[]>(s);
        globalConfigInstance.instance.gc.userData.accessToken = users[0].accessToken;
        signedIn.Invoke();
    }

    public void loginResponseFail(string s, GameObject obj)
    {
        Debug.Log("Login Failed");
        Destroy(obj);
    }
}
