// Stand-in for the Unity engine's values, assets and services that the scripts call: vectors and
// colours, the clock, the log, the platform and language, textures (decoded by StbImageSharp),
// meshes and materials (nothing is drawn), JsonUtility (Newtonsoft.Json), PlayerPrefs (a JSON file
// outside the repository) and WWW (a real HTTP GET). Not Unity itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using StbImageSharp;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public static readonly Vector3 one = new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Quaternion { }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Rect
    {
        /// <summary>
        /// The arguments are dropped, where Unity's Rect keeps its position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    /// <summary>The clock moves a fixed step a frame.</summary>
    public static class Time
    {
        public static float deltaTime = 0.1f;
        public static float time;
        public static float fixedTime { get { return time; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public enum RuntimePlatform { Android }

    public enum SystemLanguage
    {
        Arabic, Chinese, ChineseSimplified, ChineseTraditional, Czech, Danish, Dutch, English, Finnish, French, German,
        Italian, Japanese, Korean, Norwegian, Polish, Russian, Spanish, Swedish, Unknown
    }

    public static class Application
    {
        static readonly string languages = "ar Arabic cs Czech da Danish nl Dutch en English fi Finnish fr French de German it Italian "
            + "ja Japanese ko Korean nb Norwegian no Norwegian pl Polish ru Russian es Spanish sv Swedish";

        /// <summary>
        /// Fixed at Android, where Unity reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>The phone's language, from the process's LANG (fr_FR.UTF-8 is French; zh_TW Traditional Chinese).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                if (lang.StartsWith("zh")) return lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                string[] words = languages.Split(' ');
                for (int i = 0; i < words.Length; i += 2)
                    if (lang.StartsWith(words[i])) return Enum.Parse<SystemLanguage>(words[i + 1]);
                return SystemLanguage.Unknown;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 }

    public class Texture2D : Texture
    {
        public byte[] data;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Decodes PNG or JPEG bytes and takes the image's size; false for what is not an image.</summary>
        public bool LoadImage(byte[] bytes)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                data = image.Data;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void LoadRawTextureData(byte[] bytes)
        {
            if (bytes.Length < width * height * 4)
                throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            data = bytes;
        }

        /// <summary>
        /// Nothing is uploaded here; Unity copies the changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// The rect and pivot are ignored, while Unity's sprite uses them to cut out and place the
        /// texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 offset, scale = new Vector2(1, 1);
        /// <summary>
        /// The property name is ignored, so one offset stands for every texture, where Unity sets
        /// it per named property.
        /// </summary>
        public void SetTextureOffset(string property, Vector2 value) { offset = value; }
        public void SetTextureScale(string property, Vector2 value) { scale = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    /// <summary>Maps public fields, creating objects without running their constructors, as Unity does.</summary>
    public static class JsonUtility
    {
        class Fields : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                JsonObjectContract contract = base.CreateObjectContract(type);
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }

        /// <summary>
        /// Newtonsoft's default resolver also maps public properties, which Unity's JsonUtility
        /// leaves out.
        /// </summary>
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Fields() };

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
    }

    /// <summary>Kept in the JSON file that MOBILEVR_PREFS names (a temporary file by default), read and written at each call.</summary>
    public static class PlayerPrefs
    {
        static string file
        {
            get { return Environment.GetEnvironmentVariable("MOBILEVR_PREFS") ?? Path.Combine(Path.GetTempPath(), "mobilevr-playerprefs.json"); }
        }

        static Dictionary<string, string> Load()
        {
            return File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue)
        {
            return Load().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            File.WriteAllText(file, JsonConvert.SerializeObject(prefs));
        }

        public static void Save() { }
    }

    /// <summary>
    /// A GET through .NET's client, honouring http_proxy. It finishes before the constructor returns;
    /// error is set only when no answer came.
    /// </summary>
    public class WWW : IDisposable
    {
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; }

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler { Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy), UseProxy = !string.IsNullOrEmpty(proxy) };
            try
            {
                // The five-second limit belongs to this stub; Unity's WWW sets no timeout.
                using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(5) })
                    text = client.GetAsync(url).Result.Content.ReadAsStringAsync().Result;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            isDone = true;
        }

        /// <summary>The request is over once answered; nothing is left to release.</summary>
        public void Dispose() { }
    }
}
