/// <summary>
/// The server's JSON records, with fields named as the server names them.
/// </summary>
public class announcementParser
{
    public int id;
    public string title;
    public string description;
}

public class avatarParser
{
    public int head_color;
    public int eye_color;
    public int ear_index;
    public int ear_color;
    public int prop_index;
    public int prop_color;
    public int mask_index;
    public int mask_color;
}

public class environmentCatParser
{
    public int id;
    public string title;
    public string description;
    public string icon;
}

public class environmentParser
{
    public int id;
    public string name;
    public string description;
    public int env_category;
    public string asset_bundle_url;
    public string thumbnail_image;
}

/// <summary>
/// images is a comma-separated list of file names.
/// </summary>
public class imagePack
{
    public string images;
}

/// <summary>
/// data is itself a JSON array of placed objects.
/// </summary>
public class objectParser
{
    public string data;
}

/// <summary>
/// The login reply is a user record that also carries accessToken.
/// </summary>
public class userParser
{
    public int id;
    public string fullname;
    public string email;
    public string accessToken;
}

public class RoomResponse
{
    public string user;
    public int environment;
    public string room_code;
    public string environment_name;
    public string environment_bundle;
}
