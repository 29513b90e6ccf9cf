using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene: a new data folder and server stand-in, and the lobby as the
/// start builds it. Input goes in as the start's typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly GameServer server;

    protected GameTest()
    {
        Console.SetOut(log);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        server = Program.Boot();
    }

    public void Dispose()
    {
        server.Stop();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static void EnterRoom()
    {
        Run("login ana@example.com ana-pass", "join 4821");
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected record StoredRow(string user, int environment, string room_code, string data);

    /// <summary>A list as the server stand-in holds it now.</summary>
    protected StoredRow[] Stored(string list)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<StoredRow[]>(server.List(list).ToJsonString());
    }

    protected static userDataContainer User => globalConfigInstance.instance.gc.userData;
    protected static RoomResponse Room => globalConfigInstance.instance.gc.roomData;
    protected static GameObject LocalCamera => GameObject.Find("localUser").GetComponentInChildren<Camera>().gameObject;
}
