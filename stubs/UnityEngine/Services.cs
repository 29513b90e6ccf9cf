// Stand-in for the Unity engine's services the scripts call: input, physics raycasts, logging, the
// cursor, application, resources, textures and sprites, rendering and audio components, WWW,
// asset bundles, scene loading, UnityEvent, UI images and the video player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using StbImageSharp;

namespace UnityEngine
{
    public enum KeyCode { A, D, M, S, W, Escape }

    /// <summary>The host presses keys for one frame and holds them for several.</summary>
    public static class Input
    {
        public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool mouseButtonDown;

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;

        public static float GetAxis(string axisName)
        {
            // Any name other than "Horizontal" reads W and S. The value jumps straight to -1, 0 or
            // 1 with no smoothing, while Unity's keyboard axes ramp up and down.
            KeyCode plus = axisName == "Horizontal" ? KeyCode.D : KeyCode.W;
            KeyCode minus = axisName == "Horizontal" ? KeyCode.A : KeyCode.S;
            return (held.Contains(plus) ? 1 : 0) - (held.Contains(minus) ? 1 : 0);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    /// <summary>A box around the object's position; MeshCollider stands in as the same box.</summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class BoxCollider : Collider { }

    public class MeshCollider : Collider { }

    public static class Physics
    {
        /// <summary>The nearest active collider hit within maxDistance. A ray that starts inside a collider does not hit it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool found = false;
            Vector3 d = direction.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                // The box stays aligned to the world axes and ignores the object's rotation and
                // its parents' scale. Unity's colliders turn with their transform.
                Vector3 size = Vector3.Scale(c.size, c.transform.localScale);
                Vector3 low = c.transform.position + c.center - size * 0.5f;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (MathF.Abs(d[i]) < 1e-6f)
                    {
                        if (origin[i] < low[i] || origin[i] > low[i] + size[i])
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float a = (low[i] - origin[i]) / d[i], b = (low[i] + size[i] - origin[i]) / d[i];
                    near = MathF.Max(near, MathF.Min(a, b));
                    far = MathF.Min(far, MathF.Max(a, b));
                }
                if (near >= 0 && near <= far && near <= maxDistance)
                {
                    maxDistance = near;
                    found = true;
                    hitInfo = new RaycastHit { point = origin + d * near, transform = c.transform };
                }
            }
            return found;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing. Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        /// <summary>The setting PERSISTENT_DATA_PATH gives the folder.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "persistent");

        public static void Quit() => Engine.quit = true;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.resources.GetValueOrDefault(path);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { ARGB32, RGBA32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
    }

    public static class ImageConversion
    {
        /// <summary>
        /// Only the width and height are taken from the image, and no pixel data is kept.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data);
            tex.width = image.Width;
            tex.height = image.Height;
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Camera : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing plays, and isPlaying stays true until Stop. In Unity a clip that does not loop
        /// stops on its own when it ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>An HTTP GET, or a POST with a body and headers; a coroutine can wait on it.</summary>
    public class WWW
    {
        public bool isDone;
        public string text;
        public byte[] bytes;
        public string error;
        internal Action<WWW> onDone;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
            }
            foreach (var header in headers ?? new Dictionary<string, string>())
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                {
                    request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            byte[] body = null;
            string failure = null;
            Engine.Background(async () =>
            {
                try
                {
                    HttpResponseMessage response = await Engine.Fetch(request);
                    body = await response.Content.ReadAsByteArrayAsync();
                    failure = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
            }, () =>
            {
                bytes = body;
                text = body == null ? "" : Encoding.UTF8.GetString(body);
                error = failure;
                isDone = true;
                onDone?.Invoke(this);
            });
        }
    }

    /// <summary>A stand-in bundle file lists its scene names, one a line.</summary>
    public class AssetBundle : Object
    {
        string[] scenePaths;

        public static AssetBundle LoadFromFile(string path) => new AssetBundle { scenePaths = File.ReadAllLines(path) };
        public string[] GetAllScenePaths() => scenePaths;
    }

    namespace SceneManagement
    {
        public enum LoadSceneMode { Single, Additive }

        public static class SceneManager
        {
            /// <summary>Builds the scene the host registered under that name, beside the ones loaded.</summary>
            public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.scenes[sceneName]();
        }
    }

    namespace Events
    {
        public delegate void UnityAction();

        public class UnityEvent
        {
            UnityAction calls;
            public void AddListener(UnityAction call) => calls += call;
            public void Invoke() => calls?.Invoke();
        }
    }

    namespace Profiling
    {
        public static class Profiler { }
    }

    namespace UI
    {
        public class Image : Behaviour
        {
            public Sprite sprite;
            public Color color = Color.white;
        }

        public class RawImage : Behaviour
        {
            public Texture texture;
            public Material material;
        }
    }

    namespace Video
    {
        public class VideoPlayer : Behaviour
        {
            public Texture texture;
            public bool isPlaying { get; private set; }

            public void Play()
            {
                isPlaying = true;
                texture = texture ?? new Texture { name = "video frame", width = 1280, height = 720 };
            }

            public void Pause() => isPlaying = false;
            public void Stop() => isPlaying = false;
        }
    }
}
