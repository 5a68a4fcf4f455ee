// Stand-in for the app's Java plugin class AndroidHelper: the photos and videos of the device
// folder, their 256x256 RGBA thumbnails and original photo bytes, sync, async with a reply to
// MobileVRPlugin on the next frame, and from its caches; and whether the 360 video app is installed.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Phone;

namespace com.braribex.mobilevr.support
{
    public static class AndroidHelper
    {
        internal const string YOUKU_PACKAGE = "com.youku.phone";
        const int PHOTO = 0;

        static readonly Dictionary<int, byte[]> thumbnails = new Dictionary<int, byte[]>();
        static readonly Dictionary<int, byte[]> photos = new Dictionary<int, byte[]>();

        static string MediaList(bool photo)
        {
            JArray media = new JArray(Device.Media(photo).Select(file => new JObject
            {
                ["id"] = Device.Id(file),
                ["data"] = file,
                ["dateModified"] = new System.DateTimeOffset(File.GetLastWriteTimeUtc(file)).ToUnixTimeSeconds().ToString(),
                ["folderName"] = Path.GetFileName(Path.GetDirectoryName(file)),
                ["folderID"] = Device.Id(Path.GetDirectoryName(file)).ToString(),
                ["folderPath"] = Path.GetDirectoryName(file)
            }));
            return new JObject { ["media"] = media }.ToString(Formatting.None);
        }

        public static string getPhotoFromDevice(object context) { return MediaList(true); }

        public static string getVideoFromDevice(object context) { return MediaList(false); }

        public static void getPhotoVideoFromDeviceAsync(object context)
        {
            Device.Reply("OnGetPhotoVideoFromDeviceAsync", new JObject { ["photo"] = MediaList(true), ["video"] = MediaList(false) }.ToString(Formatting.None));
        }

        /// <summary>A photo scaled down; a video's is a blank placeholder.</summary>
        public static byte[] getThumbnail(object context, int id, int type)
        {
            string file = Device.Media(type == PHOTO).FirstOrDefault(f => Device.Id(f) == id);
            return type == PHOTO && file != null ? Device.Thumbnail(file) : new byte[Device.THUMBNAIL_SIZE * Device.THUMBNAIL_SIZE * 4];
        }

        public static void getThumbnailAsync(object context, int id, int type)
        {
            thumbnails[id] = getThumbnail(context, id, type);
            Device.Reply("OnGetThumbnailAsync", id.ToString());
        }

        public static byte[] getThumbnailFromCache(int id) { return thumbnails.GetValueOrDefault(id); }

        public static byte[] getOriginalPhoto(string path) { return File.ReadAllBytes(path); }

        public static void getOriginalPhotoAsync(int id, string path)
        {
            photos[id] = getOriginalPhoto(path);
            Device.Reply("OnGetOriginalPhoto", id.ToString());
        }

        public static byte[] getOriginalPhotoCache(object activity, int id) { return photos.GetValueOrDefault(id); }

        public static bool checkIsYoukuInstalled(object activity)
        {
            return Device.Apps().Any(a => (string)a["packageName"] == YOUKU_PACKAGE);
        }
    }
}
