using UnityEngine;

/// <summary>
/// The one config object of the app. Every script reads the signed-in user, the current room and
/// the input manager through instance.gc.
/// </summary>
public class globalConfigInstance : MonoBehaviour
{
    public static globalConfigInstance instance;
    public globalConfig gc = new globalConfig();

    void Awake()
    {
        instance = this;
    }
}

public class globalConfig
{
    public userDataContainer userData = new userDataContainer();
    public RoomResponse roomData = new RoomResponse();
    public inputManager inputManagerData;
}

public class userDataContainer
{
    public string userID;
    public string userName;
    public string userEmail;
    public string accessToken;
    public string avatarID;
}
