// Stand-in for the app's Java plugin class YoutubeHelper: the online video catalogue of the device
// folder (catalogue.json), searched by keyword, channel, playlist and 360 projection, with
// thumbnails read from the folder's thumbnails/ instead of the network; async forms reply to
// MobileVRPlugin on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Phone;

namespace com.braribex.mobilevr.support
{
    public static class YoutubeHelper
    {
        internal const int DEFAULT_COUNT = 20;
        static readonly string[] plainKeys = { "videoId", "title", "thumbnailUrl", "videoDescription", "author" };
        static readonly string[] detailKeys = { "likeCount", "dislikeCount", "viewCount", "duration", "dimension", "projection", "publishedAt" };
        static readonly Dictionary<int, byte[]> thumbnails = new Dictionary<int, byte[]>();

        /// <summary>{"Video":[...]} of at most maxCount videos, with the detail keys only when asked.</summary>
        internal static string VideoList(IEnumerable<JToken> videos, int maxCount, bool detail)
        {
            string[] keys = detail ? plainKeys.Concat(detailKeys).ToArray() : plainKeys;
            JArray list = new JArray(videos.Take(maxCount).Select(v => new JObject(keys.Where(k => v[k] != null).Select(k => new JProperty(k, v[k])))));
            return new JObject { ["Video"] = list }.ToString(Formatting.None);
        }

        static IEnumerable<JToken> Videos() { return Device.Read("catalogue.json")["videos"] ?? new JArray(); }

        static IEnumerable<JToken> Playlists() { return Device.Read("catalogue.json")["playlists"] ?? new JArray(); }

        static bool Has(JToken video, string field, string text)
        {
            return ((string)video[field] ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>An empty keyword or channel matches every video.</summary>
        static IEnumerable<JToken> Search(string keyword, string channelID, bool only360)
        {
            return Videos().Where(v => (Has(v, "title", keyword) || Has(v, "videoDescription", keyword))
                && (string.IsNullOrEmpty(channelID) || (string)v["channelId"] == channelID)
                && (!only360 || (string)v["projection"] == "360"));
        }

        static IEnumerable<JToken> InPlaylist(string playlistID)
        {
            JToken playlist = Playlists().FirstOrDefault(p => (string)p["playlistID"] == playlistID);
            IEnumerable<string> ids = playlist?["items"]?.Select(i => (string)i) ?? new string[0];
            return ids.Select(id => Videos().FirstOrDefault(v => (string)v["videoId"] == id)).Where(v => v != null);
        }

        public static string SearchByKeywordInChannel(string keyword, string channelID, int maxCount = DEFAULT_COUNT)
        {
            return VideoList(Search(keyword, channelID, false), maxCount, false);
        }

        public static string SearchByKeywordInChannelWithDetail(string keyword, string channelID, int maxCount = DEFAULT_COUNT)
        {
            return VideoList(Search(keyword, channelID, false), maxCount, true);
        }

        public static void SearchByKeywordInChannelWithDetailAsync(string keyword, string channelID, int maxCount = DEFAULT_COUNT)
        {
            Device.Reply("OnSearchByKeywordInChannelWithDetail", SearchByKeywordInChannelWithDetail(keyword, channelID, maxCount));
        }

        public static string SearchByKeyword360Video(string keyword, int maxCount = DEFAULT_COUNT)
        {
            return VideoList(Search(keyword, string.Empty, true), maxCount, false);
        }

        public static string SearchByKeyword360VideoWithDetail(string keyword, int maxCount = DEFAULT_COUNT)
        {
            return VideoList(Search(keyword, string.Empty, true), maxCount, true);
        }

        public static string GetYoutube360Videos() { return SearchByKeyword360Video(string.Empty); }

        public static string GetYoutube360VideosWithDetail() { return SearchByKeyword360VideoWithDetail(string.Empty); }

        public static string GetVideosByPlaylist(string playlistID, int maxCount = DEFAULT_COUNT)
        {
            return VideoList(InPlaylist(playlistID), maxCount, false);
        }

        public static string GetVideosByPlaylistWithDetail(string playlistID, int maxCount = DEFAULT_COUNT)
        {
            return VideoList(InPlaylist(playlistID), maxCount, true);
        }

        public static int GetItemCountFromPlaylist(string playlistID) { return InPlaylist(playlistID).Count(); }

        public static string GetPlaylistItemCountFromChannelID(string channelID)
        {
            JArray list = new JArray(Playlists().Where(p => (string)p["channelId"] == channelID).Select(p => new JObject
            {
                ["playlistID"] = p["playlistID"], ["title"] = p["title"], ["thumbnailUrl"] = p["thumbnailUrl"],
                ["description"] = p["description"], ["author"] = p["author"], ["itemCount"] = GetItemCountFromPlaylist((string)p["playlistID"])
            }));
            return new JObject { ["Playlist"] = list }.ToString(Formatting.None);
        }

        public static void GetPlaylistItemCountFromChannelIDAsync(string channelID)
        {
            Device.Reply("OnGetPlaylistInChannel", GetPlaylistItemCountFromChannelID(channelID));
        }

        /// <summary>The image that the URL's last path segment names in the folder's thumbnails/; empty when missing.</summary>
        public static byte[] getThumbnailFromUrl(string url)
        {
            string file = Path.Combine(Device.Folder, "thumbnails", Path.GetFileName(new Uri(url).AbsolutePath));
            return File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
        }

        /// <summary>Cached and answered under the URL's hash, the key that the caller filed the request under.</summary>
        public static void getThumbnailFromUrlAsync(string url)
        {
            thumbnails[url.GetHashCode()] = getThumbnailFromUrl(url);
            Device.Reply("OnGetThumbnailFromUrl", url.GetHashCode().ToString());
        }

        public static byte[] getThumbnailFromUrlFromCache(int id) { return thumbnails.GetValueOrDefault(id); }
    }

    public static class YoukuHelper
    {
        static IEnumerable<JToken> Videos() { return Device.Read("catalogue.json")["youku"] ?? new JArray(); }

        public static string GetYouku360VideosWithDetail(int maxCount) { return YoutubeHelper.VideoList(Videos(), maxCount, true); }

        public static void GetYouku360VideosWithDetailAsync(int maxCount)
        {
            Device.Reply("OnGetYouku360VideosWithDetailAsync", GetYouku360VideosWithDetail(maxCount));
        }

        public static void launchYouku(object activity, string videoID, string videoTitle = null)
        {
            Console.WriteLine("Phone: open " + AndroidHelper.YOUKU_PACKAGE + " with video " + videoID + (videoTitle != null ? " \"" + videoTitle + "\"" : string.Empty));
        }

        public static void launchYoukuWelcomePage(object activity)
        {
            Console.WriteLine("Phone: open " + AndroidHelper.YOUKU_PACKAGE + " at its welcome page");
        }
    }
}

namespace @in.fulldive.youtube.service.data
{
    public static class YoutubeUrlHandler
    {
        /// <summary>The video's streamUrl in the catalogue; null for an unknown video.</summary>
        public static string fetchStreamUrl(int timeout, string videoID)
        {
            JObject catalogue = Device.Read("catalogue.json");
            return (string)(catalogue["videos"] ?? new JArray()).Concat(catalogue["youku"] ?? new JArray())
                .FirstOrDefault(v => (string)v["videoId"] == videoID)?["streamUrl"];
        }
    }
}

namespace com.braribex.vr.bilog
{
    /// <summary>Stand-in for the analytics logger library: each event sent is printed.</summary>
    public class BiLogger
    {
        static string environment = "production";
        readonly string category;
        readonly List<string> data = new List<string>();

        BiLogger(string category) { this.category = category; }

        public static void init(object activity, int mode) { }

        public static void setEnvironment(string name) { environment = name; }

        public static BiLogger log(string category) { return new BiLogger(category); }

        public BiLogger addData(string key, object value)
        {
            data.Add(key + "=" + value);
            return this;
        }

        public void send() { Console.WriteLine("BI " + category + " (" + environment + "): " + string.Join(" ", data)); }
    }
}
