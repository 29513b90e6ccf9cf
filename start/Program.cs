// The start. It stands in for the engine's player: it starts the server stand-in, loads the lobby
// as its scene file would, runs the frames, and turns typed commands, one a line, into what a
// user does with the mouse and keys. README lists the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Michsky.UI.Zone;
using Normal.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Program
{
    /// <summary>
    /// Boots once, then echoes and runs one line at a time until a quit command sets Engine.quit or
    /// input ends, and only then stops the server.
    /// </summary>
    public static void Main()
    {
        GameServer server = Boot();
        string line;
        // Engine.quit is tested before reading, so no line after quit is consumed; ReadLine
        // returns null at end of input.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line);
        }
        server.Stop();
    }

    /// <summary>Starts the server stand-in on a free loopback port, points the engine at it and loads the lobby.</summary>
    public static GameServer Boot()
    {
        // A path already set in the environment is kept; otherwise each run gets a new temporary
        // directory.
        if (Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") == null)
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("meeting-room").FullName);
        }
        // Port 0 asks the system for any free port, so server.url holds the address actually
        // bound.
        GameServer server = GameServer.Start("http://127.0.0.1:0");
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.url);
        Engine.Reset();
        Scenes.BuildLobby();
        // Frames run until no request or download is pending, so the first command meets a settled
        // lobby.
        Engine.RunUntilIdle();
        return server;
    }

    /// <summary>Does one command, then runs frames until no request or download is pending.</summary>
    public static void Run(string line)
    {
        // RemoveEmptyEntries tolerates extra spaces; a blank line gives no words, so
        // FirstOrDefault returns null and the switch falls to default.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Commands that need a third word read words[2] directly, so a missing one throws and
        // lands in the catch.
        string arg = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words.FirstOrDefault())
            {
                case "login":
                    // Both fields are filled before signIn, which reads their text.
                    Find<login>().inpEmail.text = arg;
                    Find<login>().inpPassword.text = words[2];
                    Find<login>().signIn();
                    break;
                case "guest":
                    // The name is entered before guestSignIn, whose signedIn event starts the
                    // profile requests.
                    Find<enterGuestName>()._GuestName.text = arg;
                    Find<enterGuestName>().updateGuestName();
                    Find<login>().guestSignIn();
                    break;
                case "category":
                    // A non-number or out-of-range index throws and is reported by the catch.
                    Find<categoriesLoader>().myCategoryObjs[int.Parse(arg)].GetComponent<categoryUpdater>().loadPanel();
                    break;
                case "create":
                    Find<environmentUpdater>().environmentObjects[int.Parse(arg)].GetComponent<singleEnvironmentUpdater>().createRoom();
                    break;
                case "join":
                    Find<enterRoomCode>().roomCodeEntered.text = arg;
                    Find<enterRoomCode>().joinRoom();
                    break;
                case "myroom":
                    Find<api_Room>().startGetJoinRoomByEmail();
                    break;
                case "guestroom":
                    Find<api_Room>().startGenerateGuestRoomCode(arg);
                    break;
                case "key":
                    // Parsing ignores case, so key escape and key Escape match the same KeyCode;
                    // the key counts as pressed for exactly one frame.
                    Input.pressed.Add(Enum.Parse<KeyCode>(arg, true));
                    Engine.Frame();
                    Input.pressed.Clear();
                    break;
                case "hold":
                    Input.held.Add(Enum.Parse<KeyCode>(arg, true));
                    // The key stays held across the counted frames, e.g. hold W 30 runs 30 frames
                    // with W down.
                    frames(int.Parse(words[2]));
                    Input.held.Clear();
                    break;
                case "click":
                    // The button is down for a single frame, like one click.
                    Input.mouseButtonDown = true;
                    Engine.Frame();
                    Input.mouseButtonDown = false;
                    break;
                case "voice":
                    // Invariant culture makes 0.5 parse as one half whatever the system locale.
                    Find<RealtimeAvatarVoice>().voiceVolume = float.Parse(arg, CultureInfo.InvariantCulture);
                    break;
                case "play":
                    Find<videoPlayerControls>().playAndSetTexture();
                    break;
                case "stop":
                    Find<videoPlayerControls>().myVP.Stop();
                    break;
                case "remote":
                    Find<uiOverlayPC>().enableRemoteDesktopUI();
                    break;
                case "close":
                    Find<escapeKeyManager>().btnHideMenu();
                    break;
                case "leave":
                    // Disconnect analytics are sent while inRoom is still true; inRoom is cleared
                    // after.
                    Find<generalUtilities>().updateDisconnectedRoomAnalytics();
                    Find<generalUtilities>().setInRoomFalse();
                    break;
                case "frames":
                    frames(int.Parse(arg));
                    break;
                case "show":
                    show();
                    break;
                case "quit":
                    Find<quitApplication>().quit();
                    break;
                default:
                    Console.WriteLine("Unknown command. README lists the commands.");
                    break;
            }
        }
        catch (Exception)
        {
            // Any exception, such as Find returning null for an object not in the scene, becomes a
            // message instead of ending the program.
            Console.WriteLine("Not possible now: " + line);
        }
        // Runs after failed commands too, so requests already started finish before the next line
        // is read.
        Engine.RunUntilIdle();
    }

    /// <summary>
    /// Returns null when no object of type T exists, so member access on the result then throws.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static void frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Prints each object with its active state, position and what it shows.</summary>
    static void show()
    {
        Console.WriteLine("cursor " + (Cursor.visible ? "visible" : "hidden") + ", " + Cursor.lockState);
        foreach (GameObject g in Engine.SceneObjects())
        {
            string path = g.name;
            // Prefixes each ancestor's name, e.g. muted under voice under localUser prints as
            // localUser/voice/muted.
            for (Transform t = g.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            // A w above 0.99999 means a turn of under about half a degree, which is treated as no
            // rotation.
            string rotation = g.transform.rotation.w > 0.99999f ? "" : " rot " + g.transform.eulerAngles;
            // describe returns null for components with nothing to show; those are dropped and the
            // rest each get a comma prefix.
            string shows = string.Concat(g.GetComponents<Component>().Select(c => describe(c)).Where(d => d != null).Select(d => ", " + d));
            // Position is left out only at exactly the origin.
            string position = g.transform.position.magnitude == 0 ? "" : " at " + g.transform.position;
            // Untagged is the default tag, so only set tags such as user print.
            string tag = g.tag == "Untagged" ? "" : " tagged " + g.tag;
            Console.WriteLine(path + (g.activeInHierarchy ? "" : " (inactive)") + tag + position + rotation + shows);
        }
    }

    static string describe(Component c)
    {
        // Cases are tried in order, so any disabled Behaviour prints as its type name and off
        // before a more specific case can match.
        switch (c)
        {
            case Behaviour b when !b.enabled:
                return c.GetType().Name + " off";
            case TextMeshProUGUI text:
                return "text \"" + text.text + "\"";
            case TMP_InputField field:
                return "field \"" + field.text + "\"";
            case Image image:
                // Alpha prints only below 1, e.g. 0.5 shows as alpha 0.50.
                return "image " + texture(image.sprite?.texture) + (image.color.a < 1 ? " alpha " + image.color.a.ToString("F2", CultureInfo.InvariantCulture) : "");
            case RawImage raw:
                return "shows " + texture(raw.texture) + (raw.material == null ? "" : " with " + raw.material.name);
            case TooltipContent tooltip:
                return "tooltip \"" + tooltip.title + ": " + tooltip.description + "\"";
            case MainPanelManager panels:
                // FindIndex gives the first active panel, or -1 when none is active.
                return "shown panel " + panels.panels.FindIndex(p => p.activeSelf);
            case VideoPlayer player:
                return player.isPlaying ? "video playing" : "video paused";
            case AudioSource audio:
                return audio.isPlaying ? "music playing" : "music stopped";
            case RealtimeAvatarVoice voice:
                return "voice " + (voice.mute ? "muted" : "on") + " level " + voice.voiceVolume.ToString(CultureInfo.InvariantCulture);
            case MeshRenderer renderer:
                return string.Format(CultureInfo.InvariantCulture, "colour {0:F2} {1:F2} {2:F2}", renderer.material.color.r, renderer.material.color.g, renderer.material.color.b);
            case Collider collider:
                return collider.GetType().Name;
            case generalUtilities utilities:
                return "inRoom " + utilities.inRoom;
            case globalConfigInstance config:
                userDataContainer user = config.gc.userData;
                return "user " + user.userID + " \"" + user.userName + "\" " + user.userEmail + " avatar " + user.avatarID + ", room " + config.gc.roomData.room_code + " " + config.gc.roomData.environment_name;
        }
        return null;
    }

    static string texture(Texture t)
    {
        // Trim drops the leading space when the texture has an empty name, leaving e.g. 64x64.
        return t == null ? "nothing" : (t.name + " " + t.width + "x" + t.height).Trim();
    }
}
