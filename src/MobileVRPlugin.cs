/*
 * Receives string replies and turns them into typed results for callbacks that other code has
 * stored on this component. Device photo and video lists are read with JsonUtility, playlists with
 * MiniJSON, and video lists through MobileVRSupportLib.parselist. Each of these replies goes to
 * its single delegate field and is dropped when that field is null. Thumbnail and photo replies
 * carry only a request id: the bytes are read from a MobileVRSupportLib cache by that id and
 * handed to the callback stored under it in one of the three maps. Returning from pause calls
 * stopMonitorService.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class MobileVRPlugin : MonoBehaviour {
    /// <summary>
    /// Holds the latest pause state reported by Unity and is read only right after being set.
    /// </summary>
    private bool isPaused;

    /// <summary>
    /// Listeners for list replies; while a field is null, its reply is discarded without being
    /// parsed.
    /// </summary>
    public MobileVRSupportLib.onGetPhotoVideoList m_onGetPhotoVideoList;
    public MobileVRSupportLib.onGetPlaylistInChannel m_onGetPlaylistInChannel;
    public MobileVRSupportLib.onSearchByKeywordInChannelWithDetail m_onSearchByKeywordInChannelWithDetail;
    public MobileVRSupportLib.onGetYouku360VideosWithDetail m_onGetYouku360VideosWithDetail;
    /// <summary>
    /// Pending requests are keyed by the id the plugin echoes back. An entry is removed after its
    /// callback runs, so each callback fires at most once. A request repeated while its id is
    /// pending adds its callback to that entry. A reply whose id has no entry is ignored.
    /// </summary>
    public Dictionary<int, MobileVRSupportLib.onGetMediaItemThumbnail> m_onGetMediaItemThumbnail_map = new Dictionary<int, MobileVRSupportLib.onGetMediaItemThumbnail>();
    public Dictionary<int, MobileVRSupportLib.onGetOriginalPhoto> m_GetOriginalPhoto_map = new Dictionary<int, MobileVRSupportLib.onGetOriginalPhoto>();
    public Dictionary<int, MobileVRSupportLib.onGetThumbnailFromUrl> m_GetThumbnailFromUrl_map = new Dictionary<int, MobileVRSupportLib.onGetThumbnailFromUrl>();

	/// <summary>
	/// Unity calls this with true when the app goes to the background and with false when it
	/// returns, and only the return runs OnResume.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;

        if (!isPaused)
        {
            OnResume();
        }
    }

    void OnResume()
    {
        MobileVRSupportLib.LauncherUtil.CallStatic("stopMonitorService", MobileVRSupportLib.currentActivity);
    }
    
    void OnGetPhotoVideoFromDeviceAsync(string results)
    {
        Debug.Log("OnGetPhotoVideoFromDeviceAsync: " + results);

        if (m_onGetPhotoVideoList != null)
        {
            // A null or empty reply still answers a set listener, with two empty lists.
            if (results != null && results.Length > 0)
            {
                // The outer object holds photo and video as strings that are themselves JSON, so
                // each needs a second FromJson. For example, {"photo":"{...}","video":""} yields
                // the parsed photos and an empty video list.
                PhotoVideoItem item = JsonUtility.FromJson<PhotoVideoItem>(results);

                List<MediaItem> photos = new List<MediaItem>();

                if (item.photo != null && item.photo.Length > 0)
                {
                    DeviceItemList photoItems = JsonUtility.FromJson<DeviceItemList>(item.photo);

                    if (photoItems != null)
                    {
                        foreach (DeviceItem data in photoItems.media)
                        {
                            photos.Add(new MediaItem(data, MediaType.Photo));
                        }
                    }
                }

                List<MediaItem> videos = new List<MediaItem>();

                if (item.video != null && item.video.Length > 0)
                {
                    DeviceItemList videoItems = JsonUtility.FromJson<DeviceItemList>(item.video);

                    if (videoItems != null)
                    {
                        foreach (DeviceItem data in videoItems.media)
                        {
                            videos.Add(new MediaItem(data, MediaType.Video));
                        }
                    }
                }

                m_onGetPhotoVideoList(photos, videos);
            }
            else
            {
                m_onGetPhotoVideoList(new List<MediaItem>(), new List<MediaItem>());
            }
        }
    }

    void OnGetThumbnailAsync(string results)
    {
        Debug.Log("OnGetThumbnailAsync: " + results);

        if (results != null && results.Length > 0)
        {
            // The reply is only the request id in decimal text, such as "42". int.Parse throws on
            // any other text before any lookup is made.
            int id = int.Parse(results);

            if (m_onGetMediaItemThumbnail_map != null && m_onGetMediaItemThumbnail_map.ContainsKey(id))
            {
                // The bytes come from the library cache, not from the reply, and are read only
                // while an entry is pending for this id.
                byte[] data = MobileVRSupportLib.GetMediaItemThumbnailFromCache(id);
                MobileVRSupportLib.onGetMediaItemThumbnail callback = m_onGetMediaItemThumbnail_map[id];
                callback(data);

                // Removal comes after the call, so if the callback throws, the entry stays in the
                // map.
                m_onGetMediaItemThumbnail_map.Remove(id);
            }
        }
    }

    void OnGetOriginalPhoto(string results)
    {
        Debug.Log("OnGetOriginalPhoto: " + results);

        if (results != null && results.Length > 0)
        {
            // Same id-to-cache flow as OnGetThumbnailAsync, here against the original-photo cache
            // and map.
            int id = int.Parse(results);

            if (m_GetOriginalPhoto_map != null && m_GetOriginalPhoto_map.ContainsKey(id))
            {
                byte[] data = MobileVRSupportLib.GetOriginalPhotoFromCache(id);
                MobileVRSupportLib.onGetOriginalPhoto callback = m_GetOriginalPhoto_map[id];
                callback(data);

                m_GetOriginalPhoto_map.Remove(id);
            }
        }
    }

    void OnGetThumbnailFromUrl(string results)
    {
        Debug.Log("OnGetThumbnailFromUrl: " + results);
        if (results != null && results.Length > 0)
        {
            // Same id-to-cache flow, here against the URL-thumbnail cache and map.
            int key = int.Parse(results);
            if (m_GetThumbnailFromUrl_map != null && m_GetThumbnailFromUrl_map.ContainsKey(key))
            {

                byte[] data = MobileVRSupportLib.GetThumbnailFromCache(key);

                MobileVRSupportLib.onGetThumbnailFromUrl callback = m_GetThumbnailFromUrl_map[key];
                callback(data);

                m_GetThumbnailFromUrl_map.Remove(key);
            }
        }
    }

    void OnGetPlaylistInChannel(string results)
    {
        Debug.Log("OnGetPlaylistInChannel: " + results);

        if (m_onGetPlaylistInChannel != null)
        {
            if (results != null && results.Length > 0)
            {
                List<Playlist> playlists = new List<Playlist>();
                if (string.IsNullOrEmpty(results))
                {
                    Debug.Log("GeyPlaylistInChannel http request is empty!!!!");
                }
                else
                {
                    Debug.Log("GeyPlaylistInChannel result:\n" + results);
                    // A missing key, a wrong type or an itemCount outside int range throws and is
                    // caught here. Items added before the failure are kept; if the third playlist
                    // lacks "title", the listener gets the first two.
                    try
                    {
                        // MiniJSON yields Dictionary<string, object> for objects, List<object> for
                        // arrays and long for whole numbers. That is why itemCount is unboxed as
                        // long before Convert.ToInt32.
                        Dictionary<string, object> UnityResult = Json.Deserialize(results) as Dictionary<string, object>;
                        Debug.Log("GeyPlaylistInChannel UnityResult dict:" + UnityResult);
                        List<object> playlist_array = UnityResult["Playlist"] as List<object>;

                        Debug.Log("GeyPlaylistInChannel UnityResult playlists:" + playlist_array.Count);

                        foreach (object playlist_dict in playlist_array)
                        {
                            Dictionary<String, object> playlist = (Dictionary<String, object>)playlist_dict;
                            Playlist item = new Playlist();
                            item.playlistId = (string)playlist["playlistID"];
                            item.title = (string)playlist["title"];
                            item.thumbnailUrl = (string)playlist["thumbnailUrl"];
                            item.description = (string)playlist["description"];
                            item.author = (string)playlist["author"];
                            item.itemCount = Convert.ToInt32((long)playlist["itemCount"]);
                            playlists.Add(item);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.Log("GeyPlaylistInChannel exception!!!" + e.Message);
                    }
                }
                // Runs whether or not parsing finished, so the listener receives the full list, a
                // partial one or an empty one.
                m_onGetPlaylistInChannel(playlists);
            }
            else
            {
                m_onGetPlaylistInChannel(new List<Playlist>());
            }
        }
    }

    void OnSearchByKeywordInChannelWithDetail(string results)
    {
        if (m_onSearchByKeywordInChannelWithDetail != null)
        {
            if (results != null && results.Length > 0)
            {
                // Parsing is delegated to parselist, which is also passed this handler's name. An
                // empty or null reply gives the listener an empty list instead.
                List<Video> videos = MobileVRSupportLib.parselist(results, "OnSearchByKeywordInChannelWithDetail");
                m_onSearchByKeywordInChannelWithDetail(videos);
            }
            else
            {
                m_onSearchByKeywordInChannelWithDetail(new List<Video>());
            }
        }
    }

    void OnGetYouku360VideosWithDetailAsync(string results)
    {
        if (m_onGetYouku360VideosWithDetail != null)
        {
            if (results != null && results.Length > 0)
            {
                // Same flow as the keyword search, delivering to the 360-video listener.
                List<Video> videos = MobileVRSupportLib.parselist(results, "OnGetYouku360VideosWithDetailAsync");
                m_onGetYouku360VideosWithDetail(videos);
            }
            else
            {
                m_onGetYouku360VideosWithDetail(new List<Video>());
            }
        }
    }
}
