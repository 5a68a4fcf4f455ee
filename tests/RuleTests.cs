/*
 * Checks the edge cases that the features rest on: query restore across pause and resume, the
 * install prompt, how plugin replies are matched to callbacks and parsed, logging with the library
 * switched off, surface switching, time formats, re-localizing and the recent-app list. The
 * parselist, logging and recent-app tests run without building the scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the app's features rest on.</summary>
public class RuleTests : AppTest
{
    /// <summary>
    /// Passing true includes buttons on hidden pages, so the titles from every page come back in
    /// list order.
    /// </summary>
    string[] Titles() { return Commands.Find("Canvas/VideoView").GetComponentsInChildren<YoutubeVideoButton>(true).Select(b => b.video.title).ToArray(); }

    [Fact]
    public void ResumeRestoresTheLastQuery()
    {
        Online();
        Start();
        Run("Canvas ShowVideoView", "wait 2.5", "Canvas/VideoView SearchYoutubeVideos walk");
        Assert.Equal(new[] { "City walk at night", "Puzzle walkthrough" }, Titles());
        // Pause then resume runs the saved walk query again, and this time only one of the two
        // titles comes back.
        Run("pause", "resume");
        Assert.Equal(new[] { "City walk at night" }, Titles());
        // A channel query is saved the same way and comes back with its three titles.
        Run("Canvas/VideoView GetYoutubeVideos " + YoutubePageController.gamingChannel, "pause", "resume");
        Assert.Equal(new[] { "Racing lap", "Puzzle walkthrough", "Space battle" }, Titles());
        // A resume with no pause before it returns to the default list, whose first title is Great
        // Wall.
        Run("resume");
        Assert.Equal("Great Wall", Titles()[0]);

        Run("Canvas/VideoView SearchYoutubeVideos walk", "pause");
        Offline();
        // If the app is offline at resume, the restored query returns nothing; once it is back
        // online, the query is retried within 2.5 s and the single title returns.
        Run("wait 2.5", "resume");
        Assert.Empty(Titles());
        Online();
        Run("wait 2.5");
        Assert.Equal(new[] { "City walk at night" }, Titles());
    }

    [Fact]
    public void InstallPromptGoesWithAnyOtherView()
    {
        // The installed-apps file is kept in memory so it can be put back partway through the
        // test.
        string apps = Path.Combine(device, "apps.json"), installed = File.ReadAllText(apps);
        File.WriteAllText(apps, "{\"apps\":[]}");
        Start();
        // Moving to any other view takes the prompt down.
        Run("Canvas ShowVideoView", "Canvas ShowSearchView");
        Assert.False(Active("Canvas/YoukuPrompt"));
        Run("Canvas ShowVideoView");
        File.WriteAllText(apps, installed);
        // With the app installed again, the video view opens and no prompt shows.
        Run("Canvas ShowVideoView");
        Assert.False(Active("Canvas/YoukuPrompt"));
        Assert.True(Active("Canvas/VideoView"));
    }

    [Fact]
    public void PluginRepliesReachEachCallbackOnce()
    {
        Start();
        MediaItem photo = MobileVRSupportLib.GetPhotoFromDevice()[0];
        int thumbnails = 0;
        MobileVRSupportLib.GetMediaItemThumbnailAsync(photo, data => thumbnails++);
        MobileVRSupportLib.GetMediaItemThumbnailAsync(photo, data => thumbnails += 10);
        // A reply for an id that no request asked for reaches neither callback.
        Engine.SendMessage("MobileVRPlugin", "OnGetThumbnailAsync", "12345");
        Engine.Frame();
        Engine.SendMessage("MobileVRPlugin", "OnGetThumbnailAsync", photo.id.ToString());
        Engine.Frame();
        // Two requests for the same photo each get their callback once, giving 1 + 10 = 11; a
        // double call or a stray match would change the total.
        Assert.Equal(11, thumbnails);

        List<MediaItem> photos = null, videos = null;
        List<Video> found = null;
        List<Playlist> playlists = null;
        MobileVRSupportLib.GetPhotoVideoFromDeviceAsync((p, v) => { photos = p; videos = v; });
        MobileVRSupportLib.SearchByKeywordInChannelWithDetailAsync("x", "", v => found = v);
        MobileVRSupportLib.GetPlaylistInChannelAsync("", p => playlists = p);
        Engine.Frame();
        foreach (string reply in new[] { "OnGetPhotoVideoFromDeviceAsync", "OnSearchByKeywordInChannelWithDetail", "OnGetPlaylistInChannel" })
            Engine.SendMessage("MobileVRPlugin", reply, "");
        Engine.Frame();
        Assert.Empty(photos.Concat(videos));
        Assert.Empty(found);
        Assert.Empty(playlists);

        // Of the three playlist entries, only the one with every field is kept; b, with only an
        // id, and c, with an id and a title, are dropped.
        Engine.SendMessage("MobileVRPlugin", "OnGetPlaylistInChannel", "{\"Playlist\":[{\"playlistID\":\"a\",\"title\":\"A\",\"thumbnailUrl\":\"\","
            + "\"description\":\"\",\"author\":\"\",\"itemCount\":3},{\"playlistID\":\"b\"},{\"playlistID\":\"c\",\"title\":\"C\"}]}");
        Engine.Frame();
        Assert.Equal(new[] { "A" }, playlists.Select(p => p.title));
    }

    [Fact]
    public void VideoListsToleratePartialAndBrokenReplies()
    {
        Video video = MobileVRSupportLib.parselist("{\"Video\":[{\"title\":\"T\",\"viewCount\":7}]}", "test").Single();
        // Fields missing from the entry default to an empty string and 0.
        Assert.Equal(("T", 7, "", 0), (video.title, video.viewCount, video.videoId, video.duration));
        // A truncated reply and an empty string both give an empty list instead of throwing.
        Assert.Empty(MobileVRSupportLib.parselist("{\"Video\":[{\"title\":", "test"));
        Assert.Empty(MobileVRSupportLib.parselist("", "test"));
        // An entry whose title is a number is dropped, and the rest of the list is kept.
        Assert.Equal(new[] { "A" }, MobileVRSupportLib.parselist("{\"Video\":[{\"title\":\"A\"},{\"title\":5}]}", "test").Select(v => v.title));
    }

    [Fact]
    public void LoggingWithoutTheLoggerLibrarySendsNothing()
    {
        // bNoLib is private and static, so reflection sets it; the finally block restores it so
        // later tests still log.
        var noLib = typeof(BiLogger).GetField("bNoLib", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        noLib.SetValue(null, true);
        try
        {
            BiLogger.send(BiLogger.EvType.click, "Nowhere", BiLogger.ObjType.Button);
            // Covers the builder path with int, bool, double and long values as well as the plain
            // send.
            BiLogger.log("other").addData("n", 1).addData("b", true).addData("d", 1.5).addData("l", 2L).send();
        }
        finally
        {
            noLib.SetValue(null, false);
        }
        Assert.DoesNotContain("BI ", output.ToString());
    }

    [Fact]
    public void SurfacesSwitchWithAndWithoutStereo()
    {
        Start();
        TransportControls controls = TransportControls.instance;
        // This is the same array as the player's field, so the assertions see what SetData and
        // SwitchSurfaceType write into it.
        GameObject[] targets = controls.mediaPlayerControl.m_TargetMaterial;
        controls.SetData(null, VideoSurfaceType.Video360, true);
        Assert.False(controls.header.activeSelf || controls.infoButton.activeSelf || controls.video360Surface.activeSelf);
        // Stereo 360 hides the header, the info button and the mono surface, and targets the left
        // and right surfaces.
        Assert.Equal(new[] { controls.video360Surface_Stereo_L, controls.video360Surface_Stereo_R }, targets);
        controls.SwitchSurfaceType(VideoSurfaceType.Video2D);
        // 2D fills only slot 0, clears slot 1 and hides both stereo surfaces.
        Assert.Equal(new[] { controls.video2DSurface, null }, targets);
        Assert.False(controls.video360Surface_Stereo_L.activeSelf || controls.video360Surface_Stereo_R.activeSelf);
        controls.SetData(null, VideoSurfaceType.Video360, true);
        // Going from stereo to mono 360 also clears slot 1 and hides the stereo pair.
        controls.SetData(null, VideoSurfaceType.Video360, false);
        Assert.Equal(new[] { controls.video360Surface, null }, targets);
        Assert.False(controls.video360Surface_Stereo_L.activeSelf || controls.video360Surface_Stereo_R.activeSelf);

        // With a one-slot array, a stereo request falls back to the mono 360 surface.
        controls.mediaPlayerControl.m_TargetMaterial = targets = new GameObject[1];
        controls.SetData(null, VideoSurfaceType.Video360, true);
        Assert.Same(controls.video360Surface, targets[0]);
        Assert.True(controls.video360Surface.activeSelf);
        Assert.False(controls.video360Surface_Stereo_L.activeSelf);
    }

    [Fact]
    public void TimesShowHoursOnlyWhenThereAreAny()
    {
        Start();
        TransportControls controls = TransportControls.instance;
        // 3725 s is 1 h 2 min 5 s, so the end time shows 01:02:05.
        controls.mediaPlayerControl.Load(Mp4("long.mp4", 3725, 1280, 720));
        // OnDragEnd alone seeks to 65000 ms, shown without hours as 01:05; nothing was played, so
        // Play stays visible.
        Run("VideoPlayer/Controls/Slider value 65000", "VideoPlayer OnDragEnd");
        Assert.Equal(("01:05", "01:02:05"), (controls.currentTime.text, controls.endTime.text));
        Assert.True(Active("VideoPlayer/Play") && !Active("VideoPlayer/Pause"));
    }

    [Fact]
    public void LocalizingAgainLeavesTranslatedLabels()
    {
        Start();
        Text added = Commands.Find("Canvas/SettingsView").AddComponent<Text>();
        added.text = "KEY_CLICK";
        // Title is already translated and stays in English; only the text still holding a key gets
        // translated.
        Get<MainMenu>("Canvas").LocalizeStrings("sv-SE");
        Assert.Equal(("Settings", "Klick"), (Get<Text>("Canvas/SettingsView/Title").text, added.text));
    }

    [Fact]
    public void RecentAppsKeepTheirOrderAndSurviveAReload()
    {
        var apps = new List<RecentAppData> { new RecentAppData("b", 5), new RecentAppData("a", 5), new RecentAppData("c", 1) };
        // Sorted by the number ascending, with ties broken by package name: c (1) first, then a
        // and b (5).
        apps.Sort();
        Assert.Equal(new[] { "c", "a", "b" }, apps.Select(a => a.packageName));

        RecentApp.Add("com.example.maps");
        DateTime first = RecentApp.GetLastUsedTime("com.example.maps");
        RecentApp.Add("com.example.camera");
        // Adding maps again moves it behind camera instead of duplicating it, and the list is
        // saved as JSON under RecentApps.
        RecentApp.Add("com.example.maps");
        RecentAppList saved = JsonUtility.FromJson<RecentAppList>(PlayerPrefs.GetString("RecentApps", ""));
        Assert.Equal(new[] { "com.example.camera", "com.example.maps" }, saved.apps.Select(a => a.packageName));
        // The time from the second add is not earlier than the time from the first.
        Assert.True(RecentApp.GetLastUsedTime("com.example.maps") >= first);
        // An unknown package reports DateTime.MinValue.
        Assert.Equal(DateTime.MinValue, RecentApp.GetLastUsedTime("com.example.none"));
    }
}
