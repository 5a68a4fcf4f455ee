/*
 * Drives the scene through Commands lines, direct component calls and MobileVRSupportLib calls. It
 * then checks the results through labels, active flags, textures and the captured console, where
 * analytics events appear as ev=... a0=... lines and device actions as Phone: lines. Each test
 * starts from the fresh device copy that AppTest makes. Asynchronous results show up only after
 * Engine.Frame or a wait line lets frames run.
 */
using System;
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the app does, each run through the example's scene as a user would.</summary>
public class JobTests : AppTest
{
    /// <summary>
    /// Colour of the highlighted tab or channel label; labels that are not highlighted stay white
    /// (1,1,1).
    /// </summary>
    static readonly Color orange = new Color(1, 0.6f, 0);

    [Fact]
    public void StartUpTranslatesEveryLabelAndShowsTheSplash()
    {
        // Set before Start because the labels are translated at startup; this overrides the en_US
        // value the base constructor sets.
        Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
        Start();
        Assert.Equal("Einstellungen", Get<Text>("Canvas/SettingsView/Title").text);
        Assert.Equal("Galerie", Get<Text>("Canvas/NavigationBar/Gallery").text);
        Assert.True(Active("Canvas/SettingsView"));
        // Splash state: the settings view is up while the top view and the navigation bar stay
        // hidden.
        Assert.False(Active("Canvas/TopView") || Active("Canvas/NavigationBar"));
        Assert.Equal("Willkommen", Get<Text>("Canvas/Welcome").text);
        // A later language switch rewrites labels that are already on screen, both the UI Text and
        // the 3D TextMesh.
        LanguageManager.Instance.ChangeLanguage("fr-FR");
        Assert.Equal("Bienvenue", Get<Text>("Canvas/Welcome").text);
        Assert.Equal("Bienvenue", Get<TextMesh>("Sign").text);
    }

    [Fact]
    public void TabsShowOneViewAndLogTheirEvent()
    {
        Start();
        Run("Canvas ShowGalleryView");
        Assert.True(Active("Canvas/GalleryView") && Active("Canvas/NavigationBar"));
        Assert.False(Active("Canvas/SettingsView") || Active("Canvas/VideoView"));
        Assert.Equal(orange, Get<Text>("Canvas/NavigationBar/Gallery").color);
        Assert.Equal(ApplicationState.GalleryView, EnvironmentController.instance.state);
        // A tab opened by gaze logs its name as a0 and Tab as a1.
        Assert.Contains("ev=gaze a0=Gallery a1=Tab", output.ToString());

        // An empty apps list makes the video app count as not installed, so its welcome page shows
        // the install prompt instead of the video view.
        File.WriteAllText(Path.Combine(device, "apps.json"), "{\"apps\":[]}");
        Run("Canvas ShowVideoView", "Canvas ShowYoukuWelcomePage");
        Assert.True(Active("Canvas/YoukuPrompt"));
        Assert.False(Active("Canvas/VideoView"));
        Assert.Contains("at its welcome page", output.ToString());
    }

    [Fact]
    public void SettingsChooseClickInputAndLogPauseAndResume()
    {
        Start();
        // After OnClickSelected, the Apps tab logs ev=click instead of ev=gaze, and pause and
        // resume name Settings, the view still shown when they run.
        Run("Canvas/SettingsView OnClickSelected", "pause", "resume", "Canvas ShowAppsView");
        Assert.False(Get<GazeInputModule>("EventSystem").gazeEnabled);
        string log = output.ToString();
        Assert.Contains("ev=click a0=Input/Click", log);
        Assert.Contains("ev=click a0=App a1=Tab", log);
        Assert.Contains("ev=pause a0=Settings", log);
        Assert.Contains("ev=resume a0=Settings", log);
    }

    [Fact]
    public void GalleryShowsThreePhotosAndTheVideosWithThumbnails()
    {
        Start();
        // The wait lets frames run so the gallery has finished loading before its buttons are
        // read.
        Run("Canvas ShowGalleryView", "wait 0.3");
        // Passing false skips inactive buttons, so only the listed items count.
        GalleryButton[] buttons = Commands.Find("Canvas/GalleryView").GetComponentsInChildren<GalleryButton>(false);
        // Photos come before videos: the sample folder yields three photos, then two videos.
        Assert.Equal(new[] { MediaType.Photo, MediaType.Photo, MediaType.Photo, MediaType.Video, MediaType.Video }, buttons.Select(b => b.mediaItem.type));
        Assert.All(buttons, b => Assert.Equal(256, b.GetComponent<Image>().sprite.texture.width));
        // The video thumbnail is all zero bytes, while a photo thumbnail has content.
        Assert.Equal(0, buttons[3].texture.data.Max());
        Assert.NotEqual(0, buttons[0].texture.data.Max());
    }

    [Fact]
    public void OpeningGalleryItemsShowsThePhotoAndLoadsTheVideo()
    {
        Start();
        // Button 0 is the first photo; launching it puts the 64-pixel-wide photo on the video
        // plane.
        Run("Canvas ShowGalleryView", "wait 0.3", "Canvas/GalleryView/0 LaunchApp");
        Assert.Equal(64, Get<MeshRenderer>("VideoPlane").material.mainTexture.width);
        // Button 4 is the second video; it is loaded but not played, so the player is READY and
        // reports a 12000 ms duration.
        Run("Canvas/GalleryView/4 LaunchApp");
        MediaPlayerCtrl player = Get<MediaPlayerCtrl>("VideoPlane");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.READY, player.GetCurrentState());
        Assert.Equal(12000, player.GetDuration());
    }

    [Fact]
    public void StreamingListLoadsPagesWhenOnlineAndClearsOffline()
    {
        // Online before Start, so the view's first requests get answers.
        Online();
        Start();
        Run("Canvas ShowVideoView", "wait 2.5");
        Text index = Get<Text>("Canvas/VideoView/Paging/Index");
        // Index shows current page over total: three pages.
        Assert.Equal("1/3", index.text);
        Assert.Equal("Great Wall", Get<Text>("Canvas/VideoView/2/0/Title").text);
        Assert.Equal(12, Get<RawImage>("Canvas/VideoView/2/0").texture.width);
        // Next shows page object 3 and hides page object 2.
        Run("Canvas/VideoView Next");
        Assert.Equal("2/3", index.text);
        Assert.True(Active("Canvas/VideoView/3") && !Active("Canvas/VideoView/2"));
        // Previous wraps around: from 2/3, two steps back go to 1/3 and then 3/3, and Next from
        // 3/3 wraps to 1/3.
        Run("Canvas/VideoView Previous", "Canvas/VideoView Previous");
        Assert.Equal("3/3", index.text);
        Run("Canvas/VideoView Next");
        Assert.Equal("1/3", index.text);
        Offline();
        // Once requests fail, the view clears its list on its own within the wait, leaving two
        // children and hiding the paging bar.
        Run("wait 2.5");
        Assert.Equal(2, Commands.Find("Canvas/VideoView").transform.childCount);
        Assert.False(Active("Canvas/VideoView/Paging"));
    }

    [Fact]
    public void ChannelAndSearchListTheirVideos()
    {
        Start();
        // Lists a channel by its id; passing true to GetComponentsInChildren also counts buttons
        // on hidden pages.
        Run("Canvas ShowVideoView", "Canvas/VideoView GetYoutubeVideos " + YoutubePageController.musicChannel);
        Assert.Equal(new[] { "Live concert", "Piano lesson", "Street drummers" },
            Commands.Find("Canvas/VideoView").GetComponentsInChildren<YoutubeVideoButton>(true).Select(b => b.video.title));
        Run("Canvas/VideoView SearchYoutubeVideos LAKE");
        Assert.Equal("Northern lights", Get<Text>("Canvas/VideoView/2/0/Title").text);
        Assert.True(Get<YoutubeVideoButton>("Canvas/VideoView/2/0").is360);
        // Called directly rather than through Run; the search that follows replaces the list,
        // leaving a single button.
        Get<YoutubePageController>("Canvas/VideoView").GetAllYoukuVideos();
        Run("Canvas/VideoView SearchYoutubeVideos pasta");
        Assert.Equal("Cooking pasta", Commands.Find("Canvas/VideoView").GetComponentsInChildren<YoutubeVideoButton>(true).Single().video.title);
    }

    [Fact]
    public void LaunchingAListedVideoOpensTheVideoAppAndLogs()
    {
        Start();
        Run("Canvas ShowVideoView", "Canvas/VideoView SearchYoutubeVideos pasta", "Canvas/VideoView/2/0 LaunchYoutube");
        string log = output.ToString();
        // A launched video names the package, the video id and its quoted title.
        Assert.Contains("Phone: open com.youku.phone with video v02 \"Cooking pasta\"", log);
        // Two analytics events follow: one for the pressed thumbnail and one for the play, the
        // second carrying the video id v02.
        Assert.Contains("a0=StreamThumb/0 a1=Button a2=Youku", log);
        Assert.Contains("a0=PlayVideo/Youku a1=Button a2=v02", log);
    }

    [Fact]
    public void VideoPlayerControlsFollowThePlayer()
    {
        Start();
        TransportControls controls = TransportControls.instance;
        Video video = new Video { title = "Reef", videoDescription = "Sharks", author = "Diver", viewCount = 1234567 };
        // Video360 without stereo shows the mono 360 surface and makes it the player's first
        // target.
        controls.SetData(video, VideoSurfaceType.Video360, false);
        // The view count shows with group separators: 1234567 becomes 1,234,567.
        Assert.Equal("1,234,567", controls.youtubeCountInfoPanel.text);
        Assert.True(controls.infoButton.activeSelf && controls.video360Surface.activeSelf && controls.button2D.activeSelf);
        Assert.Same(controls.video360Surface, controls.mediaPlayerControl.m_TargetMaterial[0]);
        Run("VideoPlayer ShowInfoPanel");
        Assert.True(Active("VideoPlayer/InfoPanel"));

        controls.mediaPlayerControl.Load(Mp4("wide.mp4", 80, 1920, 960));
        // A 1920 by 960 frame is 2:1, so the 2D surface's parent is scaled to 2 across.
        Assert.Equal(2f, controls.video2DSurfaceScaleParent.transform.localScale.x);
        Run("VideoPlane Play", "wait 1");
        // The slider runs in milliseconds, so one second of play gives about 1000; the 80-second
        // length shows as 01:20.
        Assert.InRange(controls.slider.value, 1000, 1100);
        Assert.Equal("01:20", controls.endTime.text);
        Assert.True(Active("VideoPlayer/Pause") && !Active("VideoPlayer/Play"));
        // OnDragStart, a slider value of 30000 ms, then OnDragEnd seeks to 30 s, shown as 00:30.
        Run("VideoPlayer OnDragStart", "VideoPlayer/Controls/Slider value 30000", "VideoPlayer OnDragEnd");
        Assert.InRange(controls.mediaPlayerControl.GetSeekPosition(), 30000, 30100);
        Assert.Equal("00:30", controls.currentTime.text);

        Run("VideoPlayer ToggleSurfaceType");
        Assert.True(controls.video2DSurface.activeSelf && !controls.video360Surface.activeSelf);
        // Toggling from 360 to 2D logs a gaze event that names VideoMode/360.
        Assert.Contains("ev=gaze a0=VideoMode/360", output.ToString());
        // After four seconds, trigger brings the header back to y 0 within 0.3 s.
        Run("wait 4", "trigger", "wait 0.3");
        Assert.Equal(0, controls.header.transform.localPosition.y);
        // HideControls slides the header up to y 100 and the controls down to -100 within 1.5 s.
        Run("VideoPlayer HideControls", "wait 1.5");
        Assert.Equal(100, controls.header.transform.localPosition.y);
        Assert.Equal(-100, controls.videoControls.transform.localPosition.y);
    }

    [Fact]
    public void StereoSurfacesTakeTheirHalves()
    {
        Start();
        TransportControls.instance.SetData(null, VideoSurfaceType.Video360, true);
        // A frame must run before the stereo surfaces' meshes carry their new UVs.
        Engine.Frame();
        // The left eye takes u from 0 to 0.5 and the right eye from 0.5 to 1, one value per
        // corner.
        Assert.Equal(new[] { 0f, 0.5f, 0.5f, 0f }, Get<MeshFilter>("VideoPlayer/Surface360L").mesh.uv.Select(v => v.x));
        Assert.Equal(new[] { 0.5f, 1f, 1f, 0.5f }, Get<MeshFilter>("VideoPlayer/Surface360R").mesh.uv.Select(v => v.x));
    }

    [Fact]
    public void HighlighterColoursTheChosenChannelAndEnablerHidesItself()
    {
        Start();
        // Selected takes the path of the chosen channel, and only that label turns orange.
        Run("Canvas ShowVideoView", "Canvas/TopView/Channels Selected Canvas/TopView/Channels/Sports");
        Assert.Equal(orange, Get<Text>("Canvas/TopView/Channels/Sports/Label").color);
        Assert.Equal(new Color(1, 1, 1), Get<Text>("Canvas/TopView/Channels/Popular/Label").color);
        // The enabler object is inactive by the time the video view is up.
        Assert.False(Commands.Find("YoutubeEnabler").activeSelf);
    }

    [Fact]
    public void AnalyticsEventsGoToTheStageEnvironmentOnADebugBuild()
    {
        // Runs without Start; on a debug build, the event line is tagged stage and lists the event
        // type, name, object type and extra value in that order.
        BiLogger.send(BiLogger.EvType.tiltleft, "Head", BiLogger.ObjType.Gesture, "left");
        Assert.Contains("BI invrclient_action (stage): ev=tiltleft a0=Head a1=Gesture a2=left", output.ToString());
    }

    [Fact]
    public void AppsAreListedWithIconsAndStartedApps()
    {
        Start();
        PackageInfo maps = MobileVRSupportLib.GetInstalledApps().Single(a => a.applicationName == "Maps");
        // 32 by 32 RGBA pixels make 4096 bytes.
        Assert.Equal(32 * 32 * 4, maps.icon.Length);
        // An app that has never been started reports DateTime.MinValue.
        Assert.Equal(DateTime.MinValue, maps.lastUsedTime);
        MobileVRSupportLib.StartApp(maps.packageName, true);
        MobileVRSupportLib.ExitLauncher();
        // StartApp records the start time, which now lies within the last minute.
        Assert.InRange(maps.lastUsedTime, DateTime.Now.AddMinutes(-1), DateTime.Now);
        MobileVRSupportLib.getMobileVRPlugin();
        // The test checks only that each of the four Phone lines appears, not their order.
        Run("resume");
        string log = output.ToString();
        Assert.Contains("Phone: start app com.example.maps", log);
        Assert.Contains("Phone: the launcher activity finishes", log);
        Assert.Contains("Phone: leave the launcher", log);
        Assert.Contains("Phone: stop the monitor service", log);
    }

    [Fact]
    public void MediaIsReadSyncAsyncAndFromTheCache()
    {
        Start();
        MediaItem photo = MobileVRSupportLib.GetPhotoFromDevice()[2];
        Assert.Equal(("Holiday", 2), (photo.folderName, MobileVRSupportLib.GetVideoFromDevice().Count));
        Assert.Equal(File.ReadAllBytes(photo.data), MobileVRSupportLib.GetOriginalPhoto(photo));
        // 256 by 256 RGBA pixels make 262144 bytes.
        Assert.Equal(256 * 256 * 4, MobileVRSupportLib.GetMediaItemThumbnail(photo).Length);
        int photos = 0;
        byte[] thumbnail = null, original = null;
        MobileVRSupportLib.GetPhotoVideoFromDeviceAsync((p, v) => photos = p.Count);
        MobileVRSupportLib.GetMediaItemThumbnailAsync(photo, data => thumbnail = data);
        MobileVRSupportLib.GetOriginalPhotoAsync(photo, data => original = data);
        // The async calls only queue work; nothing is delivered before the next frame.
        Assert.Null(thumbnail);
        Engine.Frame();
        Assert.Equal(4, photos);
        Assert.Equal(MobileVRSupportLib.GetMediaItemThumbnail(photo), thumbnail);
        Assert.Equal(File.ReadAllBytes(photo.data), original);
        // With the DCIM folder gone, the photo list comes back empty instead of failing.
        Directory.Delete(Path.Combine(device, "DCIM"), true);
        Assert.Empty(MobileVRSupportLib.GetPhotoFromDevice());
    }

    [Fact]
    public void StreamingCallsSearchListAndLaunch()
    {
        Start();
        // The last argument caps the count at two sports results; an empty keyword matches
        // everything in the channel.
        Assert.Equal(2, MobileVRSupportLib.SearchByKeywordInChannel("", YoutubePageController.sportsChannel, 2).Count);
        Video plain = MobileVRSupportLib.SearchByKeywordInChannel("ski", "").Single();
        // The plain search leaves projection empty, while the WithDetail variant below fills it
        // with 360.
        Assert.Equal(("Ski jump", ""), (plain.title, plain.projection));
        Assert.Equal("360", MobileVRSupportLib.SearchByKeywordInChannelWithDetail("ski", YoutubePageController.sportsChannel).Single().projection);
        Assert.Empty(MobileVRSupportLib.SearchByKeywordInChannelWithDetail("ski", YoutubePageController.musicChannel, 5));
        Assert.Equal(new[] { "Football highlights" }, MobileVRSupportLib.SearchByKeywordInChannel("goals", "").Select(v => v.title));
        Assert.Empty(MobileVRSupportLib.SearchByKeyword360Video("goals"));
        Assert.Equal(3, MobileVRSupportLib.SearchByKeyword360Video("", 3).Count);
        Assert.Equal(2, MobileVRSupportLib.SearchByKeyword360VideoWithDetail("o", 2).Count);
        // Without a count, the 360 searches and the video list each return 10.
        Assert.Equal(10, MobileVRSupportLib.SearchByKeyword360VideoWithDetail("").Count);
        Assert.Equal(10, MobileVRSupportLib.GetYoutubeVideo().Count);
        Assert.All(MobileVRSupportLib.GetYoutubeVideoWithDetail(), v => Assert.Equal("360", v.projection));
        // Playlist items come back in playlist order, not in id order.
        Assert.Equal(new[] { "v14", "v07", "v10" }, MobileVRSupportLib.GetVideosByPlaylist("PL360RIDES").Select(v => v.videoId));
        Assert.Single(MobileVRSupportLib.GetVideosByPlaylist("PL360RIDES", 1));
        Assert.Equal(210, MobileVRSupportLib.GetVideosByPlaylistWithDetail("PLCONCERTS").Last().duration);
        Assert.Empty(MobileVRSupportLib.GetVideosByPlaylistWithDetail("PLNONE", 5));
        Assert.Equal(3, MobileVRSupportLib.GetItemCountByPlaylistID("PL360RIDES"));
        Playlist rides = MobileVRSupportLib.GetPlaylistInChannel(YoutubePageController.Three60Channel).Single();
        Assert.Equal(("Rides in 360", 3), (rides.title, rides.itemCount));
        // The thumbnail URL resolves to the PNG under thumbnails in the device copy.
        Assert.Equal(File.ReadAllBytes(Path.Combine(device, "thumbnails", "pl360rides.png")), MobileVRSupportLib.GetThumbnail(rides.thumbnailUrl));
        Assert.Equal("https://stream.example.com/v03.mp4", MobileVRSupportLib.ParseYoutubeFileUrl("v03"));
        // A count of 2 gives the first two videos; the Maxcount variant returns all seven.
        Assert.Equal(new[] { "y1", "y2" }, MobileVRSupportLib.GetYouku360VideosWithDetail(2).Select(v => v.videoId));
        Assert.Equal(7, MobileVRSupportLib.GetYouku360VideosWithDetailMaxcount().Count);

        Video[] found = null, youku = null;
        Playlist[] playlists = null;
        byte[] thumbnail = null;
        MobileVRSupportLib.SearchByKeywordInChannelWithDetailAsync("", YoutubePageController.gamingChannel, v => found = v.ToArray());
        MobileVRSupportLib.GetPlaylistInChannelAsync(YoutubePageController.musicChannel, p => playlists = p.ToArray());
        MobileVRSupportLib.GetThumbnailAsync(rides.thumbnailUrl, data => thumbnail = data);
        // One frame delivers all three queued results; the last async call is made after that
        // frame, so it needs a frame of its own.
        Engine.Frame();
        MobileVRSupportLib.GetYouku360VideosWithDetailAsync(v => youku = v.ToArray());
        Engine.Frame();
        Assert.Equal(3, found.Length);
        Assert.Equal(("Concerts", 2), (playlists.Single().title, playlists.Single().itemCount));
        Assert.Equal(MobileVRSupportLib.GetThumbnail(rides.thumbnailUrl), thumbnail);
        Assert.Equal(7, youku.Length);

        Assert.True(MobileVRSupportLib.CheckIsYoukuInstalled());
        MobileVRSupportLib.LaunchYouku("y3");
        // Carriage returns are stripped so the check holds with either newline style; the newline
        // right after y3 shows that no title follows when launching by id alone.
        Assert.Contains("Phone: open com.youku.phone with video y3\n", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void PlaybackCallsDriveTheSpherePlayer()
    {
        Start();
        bool ended = false;
        // The second delegate is the one that fires when playback reaches the end.
        MobileVRSupportLib.VideoSetDelegate(() => { }, () => ended = true, (e, x) => { }, () => { });
        MobileVRSupportLib.VideoLoad(Mp4("short.mp4", 2, 640, 480));
        Assert.Equal((2000, 640, 480), (MobileVRSupportLib.VideoGetDuration(), MobileVRSupportLib.VideoGetVideoWidth(), MobileVRSupportLib.VideoGetVideoHeight()));
        MobileVRSupportLib.VideoPlay();
        // Half a second of play gives exactly 500 ms.
        Run("wait 0.5");
        Assert.Equal(500, MobileVRSupportLib.VideoGetCurrentSeekPosition());
        // The seek bar position is a fraction from 0 to 1 and reads back unchanged.
        MobileVRSupportLib.VideoSetSeekBarPosition(0.75f);
        Assert.Equal(0.75f, MobileVRSupportLib.VideoGetSeekBarPosition());
        MobileVRSupportLib.VideoSeek(1000);
        MobileVRSupportLib.VideoPause();
        // While paused, the position stays at the 1000 ms seek through a full second of frames.
        Run("wait 1");
        Assert.Equal(1000, MobileVRSupportLib.VideoGetCurrentSeekPosition());
        MobileVRSupportLib.VideoPlay();
        // 1000 ms plus 1.1 s passes the 2000 ms end, so the end delegate runs.
        Run("wait 1.1");
        Assert.True(ended);
        MobileVRSupportLib.VideoStop();
        // Stop resets the position to 0.
        Assert.Equal(0, MobileVRSupportLib.VideoGetCurrentSeekPosition());
    }
}
