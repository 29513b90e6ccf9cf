// Stand-in for the game's server: the API at api.example:3001 and app-server.example:3001, and the
// files under /uploads on both hosts. It holds its data in memory, seeded at start from data.json
// beside it, and listens on the loopback port given at its start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public class GameServer
{
    public JsonObject data;
    public string url;
    WebApplication app;
    readonly Dictionary<string, string> tokenOwners = new Dictionary<string, string>();

    public static void Main(string[] args)
    {
        GameServer server = Start("http://127.0.0.1:" + args[0]);
        Console.WriteLine("Server stand-in listening on " + server.url);
        server.app.WaitForShutdown();
    }

    /// <summary>Starts on url; port 0 takes a free port, and url then holds the one taken.</summary>
    public static GameServer Start(string url)
    {
        string folder = AppContext.BaseDirectory;
        GameServer server = new GameServer { data = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "data.json"))).AsObject() };
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(url);
        WebApplication app = server.app = builder.Build();
        SemaphoreSlim oneAtATime = new SemaphoreSlim(1);
        app.Use(async (context, next) =>
        {
            await oneAtATime.WaitAsync();
            try
            {
                await next();
            }
            finally
            {
                oneAtATime.Release();
            }
        });

        app.MapPost("/login", async (HttpRequest request) =>
        {
            JsonNode form = (await Body(request))[0];
            JsonNode user = server.List("users").FirstOrDefault(u => (string)u["email"] == (string)form["email"] && (string)u["password"] == (string)form["password"]);
            if (user == null)
            {
                return Json(new JsonArray());
            }
            string token = "token-" + (server.tokenOwners.Count + 1);
            server.tokenOwners[token] = (string)user["email"];
            JsonObject reply = Profile(user);
            reply["accessToken"] = token;
            return Json(new JsonArray(reply));
        });
        app.MapGet("/users/{email}", (string email) => Json(server.Select("users", u => (string)u["email"] == email, Profile)));
        app.MapGet("/avatars/{id}", (int id) => Json(server.Select("avatars", a => (int)a["id"] == id, a => a.DeepClone())));
        foreach (string list in new[] { "announcements", "env_categories", "environments", "imagepacks" })
        {
            app.MapGet("/" + list, () => Json(server.List(list)));
        }
        app.MapGet("/rooms/{email}", (string email) => Json(server.Select("rooms", r => (string)r["user"] == email, server.Room)));
        app.MapGet("/rooms_code/{code}", (string code) => Json(server.Select("rooms", r => (string)r["room_code"] == code, server.Room)));
        app.MapPost("/rooms", async (HttpRequest request) =>
        {
            string owner = server.TokenOwner(request);
            if (owner == null)
            {
                return Results.Unauthorized();
            }
            int environment = (int)(await Body(request))[0]["environment"];
            // No room is made for an environment that is no longer listed.
            if (!server.List("environments").Any(e => (int)e["id"] == environment))
            {
                return Json(new JsonArray());
            }
            return Json(new JsonArray(server.Room(server.NewRoom(owner, environment))));
        });
        app.MapMethods("/guest_room/{id}", new[] { "GET", "POST" }, (int id) => Results.Text((string)server.NewRoom("GUEST", id)["room_code"]));
        app.MapGet("/objects/{bundle}", (string bundle) =>
        {
            JsonNode objects = server.data["objects"][bundle];
            return Json(objects == null ? new JsonArray() : new JsonArray(new JsonObject { ["data"] = objects.ToJsonString() }));
        });
        app.MapPost("/analytics", async (HttpRequest request) =>
        {
            JsonNode row = (await Body(request))[0].DeepClone();
            row["user"] = server.TokenOwner(request);
            server.List("analytics").Add(row);
            return Json(server.List("analytics"));
        });
        app.MapGet("/uploads/{kind}/{file}", (string kind, string file) =>
        {
            string path = Path.Combine(folder, "uploads", kind, file);
            return (kind == "images" || kind == "bundles") && File.Exists(path) ? Results.File(path) : Results.NotFound();
        });

        app.Start();
        server.url = app.Urls.First();
        return server;
    }

    public void Stop()
    {
        app.StopAsync().Wait();
    }

    public JsonArray List(string name)
    {
        return data[name].AsArray();
    }

    JsonArray Select(string list, Func<JsonNode, bool> match, Func<JsonNode, JsonNode> reply)
    {
        return new JsonArray(List(list).Where(match).Select(reply).ToArray());
    }

    string TokenOwner(HttpRequest request)
    {
        return tokenOwners.GetValueOrDefault(request.Headers.Authorization.ToString());
    }

    /// <summary>A room as the client reads it: with its environment's name and bundle.</summary>
    JsonNode Room(JsonNode room)
    {
        JsonNode environment = List("environments").FirstOrDefault(e => (int)e["id"] == (int)room["environment"]);
        JsonNode reply = room.DeepClone();
        reply["environment_name"] = environment?["name"]?.DeepClone();
        reply["environment_bundle"] = environment?["asset_bundle_url"]?.DeepClone();
        return reply;
    }

    JsonNode NewRoom(string owner, int environment)
    {
        int code = List("rooms").Select(r => int.Parse((string)r["room_code"])).DefaultIfEmpty(1000).Max() + 1;
        JsonNode room = new JsonObject { ["user"] = owner, ["environment"] = environment, ["room_code"] = code.ToString() };
        List("rooms").Add(room);
        return room;
    }

    static JsonObject Profile(JsonNode user)
    {
        return new JsonObject { ["id"] = (int)user["id"], ["fullname"] = (string)user["fullname"], ["email"] = (string)user["email"] };
    }

    static async Task<JsonNode> Body(HttpRequest request)
    {
        return JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync());
    }

    static IResult Json(JsonNode node)
    {
        return Results.Text(node.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }), "application/json");
    }
}
