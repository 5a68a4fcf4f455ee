// Stand-in for the phone's storage: the device folder that MOBILEVR_DEVICE names (stubs/device by
// default) holds apps.json with icons, photos and videos under DCIM, and catalogue.json with
// thumbnails for the online video services. The phone's classes below read it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using StbImageSharp;

namespace android.app
{
    public class Activity
    {
        public void finish() { Console.WriteLine("Phone: the launcher activity finishes"); }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static readonly android.app.Activity currentActivity = new android.app.Activity();

        public static void UnitySendMessage(string gameObject, string method, string message)
        {
            UnityEngine.Engine.SendMessage(gameObject, method, message);
        }
    }
}

namespace Phone
{
    public static class Device
    {
        internal const int THUMBNAIL_SIZE = 256;
        internal const string PLUGIN_OBJECT = "MobileVRPlugin";

        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("MOBILEVR_DEVICE") ?? Path.Combine("stubs", "device"); }
        }

        internal static JObject Read(string file)
        {
            string path = Path.Combine(Folder, file);
            return File.Exists(path) ? (JObject)MiniJSON.Json.Parse(File.ReadAllText(path)) : new JObject();
        }

        internal static IEnumerable<JObject> Apps()
        {
            return (Read("apps.json")["apps"] ?? new JArray()).Cast<JObject>();
        }

        /// <summary>Photos (PNG, JPEG) or videos (MP4) under DCIM, in path order.</summary>
        internal static List<string> Media(bool photos)
        {
            string dcim = Path.Combine(Folder, "DCIM");
            if (!Directory.Exists(dcim)) return new List<string>();
            string[] kinds = photos ? new[] { ".png", ".jpg", ".jpeg" } : new[] { ".mp4" };
            return Directory.GetFiles(dcim, "*", SearchOption.AllDirectories)
                .Where(f => kinds.Contains(Path.GetExtension(f).ToLowerInvariant())).Select(Path.GetFullPath).OrderBy(f => f).ToList();
        }

        /// <summary>The same number for the same text in every run (FNV-1a, positive).</summary>
        internal static int Id(string text)
        {
            uint hash = 2166136261;
            foreach (char c in text) hash = (hash ^ c) * 16777619;
            return (int)(hash & 0x7fffffff);
        }

        /// <summary>RGBA bytes of an image file; null when it is missing or no image.</summary>
        internal static ImageResult Decode(string path)
        {
            try { return ImageResult.FromMemory(File.ReadAllBytes(path), ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return null; }
        }

        /// <summary>The image scaled to 256x256 RGBA (nearest pixel); blank for what is not an image.</summary>
        internal static byte[] Thumbnail(string path)
        {
            byte[] thumbnail = new byte[THUMBNAIL_SIZE * THUMBNAIL_SIZE * 4];
            ImageResult image = Decode(path);
            if (image == null) return thumbnail;
            for (int y = 0; y < THUMBNAIL_SIZE; y++)
                for (int x = 0; x < THUMBNAIL_SIZE; x++)
                    Array.Copy(image.Data, ((y * image.Height / THUMBNAIL_SIZE) * image.Width + x * image.Width / THUMBNAIL_SIZE) * 4,
                        thumbnail, (y * THUMBNAIL_SIZE + x) * 4, 4);
            return thumbnail;
        }

        internal static void Reply(string method, string message)
        {
            com.unity3d.player.UnityPlayer.UnitySendMessage(PLUGIN_OBJECT, method, message);
        }
    }
}
