using System;
using System.Collections.Generic;
using UnityEngine;

public class MobileVRSupportLib
{
    public delegate void onGetMediaItemThumbnail( byte[] thumbnailData );
    public delegate void onGetThumbnailFromUrl( byte[] photoData );
    public delegate void onGetOriginalPhoto( byte[] photoData );
    public delegate void onGetPhotoVideoList( List<MediaItem> photos, List<MediaItem> videos );
    public delegate void onGetPlaylistInChannel( List<Playlist> playlists );
    public delegate void onGetYouku360VideosWithDetail( List<Video> videos );
    public delegate void onSearchByKeywordInChannelWithDetail( List<Video> videos );

    private static AndroidJavaClass mLauncherUtil = null;
    private static AndroidJavaClass mYoutubeHelper = null;
    private static AndroidJavaClass mYoukuHelper = null;
    private static AndroidJavaClass mAndroidHelper = null;

    private static MediaPlayerCtrl mediaControlRef = null;
    private static MobileVRPlugin mobileVRPluginRef = null;

    private static AndroidJavaClass mUnityPlayer = null;
    public static AndroidJavaClass UnityPlayer
    {
        get
        {
            if( mUnityPlayer == null )
            {
                mUnityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
            }
            return mUnityPlayer;
        }
    }

    public static AndroidJavaClass LauncherUtil
    {
        get
        {
            if( mLauncherUtil == null )
            {
                mLauncherUtil = new AndroidJavaClass( "com.braribex.mobilevr.support.LauncherUtil" );
            }
            return mLauncherUtil;
        }
    }

    public static AndroidJavaClass YoutubeHelper
    {
        get
        {
            if( mYoutubeHelper == null )
            {
                mYoutubeHelper = new AndroidJavaClass( "com.braribex.mobilevr.support.YoutubeHelper" );
            }
            return mYoutubeHelper;
        }
    }

    public static AndroidJavaClass YoukuHelper
    {
        get
        {
            if( mYoukuHelper == null )
            {
                mYoukuHelper = new AndroidJavaClass( "com.braribex.mobilevr.support.YoukuHelper" );
            }
            return mYoukuHelper;
        }
    }
    public static AndroidJavaClass AndroidHelper
    {
        get
        {
            if( mAndroidHelper == null )
            {
                mAndroidHelper = new AndroidJavaClass( "com.braribex.mobilevr.support.AndroidHelper" );
            }
            return mAndroidHelper;
        }
    }

    public static AndroidJavaObject currentActivity
    {
        get
        {
            return UnityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
        }
    }

    public static AndroidJavaObject currentContext
    {
        get
        {
            return currentActivity;
        }
    }

    public static List<PackageInfo> GetInstalledApps()
    {
        string result = LauncherUtil.CallStatic<string>( "getInstalledApps", currentContext );
        Debug.Log( result );
        AppPackageList packagelist = JsonUtility.FromJson<AppPackageList>( result );
        if( packagelist != null )
        {
            List<PackageInfo> newlist = new List<PackageInfo>();
            foreach( AppPackage pack in packagelist.apps )
            {
                newlist.Add( new PackageInfo( pack ) );
            }
            return newlist;
        }
        return new List<PackageInfo>();
    }

    public static byte[] GetIcon( PackageInfo app )
    {
        byte[] result = LauncherUtil.CallStatic<byte[]>( "getIcon", currentContext, app.packageName );
        Debug.Log( "Icon data from = " + app.packageName );
        Debug.Log( "Icon data size = " + result.GetLength( 0 ) );
        Debug.Log( "Icon image size =" + app.iconWidth + " , " + app.iconHeight );
        return result;
    }

    public static byte[] GetThumbnail( string url )
    {
        byte[] result = YoutubeHelper.CallStatic<byte[]>( "getThumbnailFromUrl", url );
        Debug.Log( "Icon data size = " + result.GetLength( 0 ) );
        return result;
    }

    public static void GetThumbnailAsync( string url, onGetThumbnailFromUrl callback )
    {
        MobileVRPlugin obj = getMobileVRPlugin();
        if( obj != null )
        {
            int hash = url.GetHashCode();
            if( !obj.m_GetThumbnailFromUrl_map.ContainsKey( hash ) )
            {
                obj.m_GetThumbnailFromUrl_map.Add( hash, callback );
                YoutubeHelper.CallStatic( "getThumbnailFromUrlAsync", url );
            }
            else
            {
                obj.m_GetThumbnailFromUrl_map[ hash ] += callback;
            }
        }
    }

    public static byte[] GetThumbnailFromCache( int id )
    {
        byte[] result = YoutubeHelper.CallStatic<byte[]>( "getThumbnailFromUrlFromCache", id );
        return result;
    }

    public static void ExitLauncher()
    {
        if( Application.platform != RuntimePlatform.Android )
            return;
        LauncherUtil.CallStatic( "exitLauncher", currentActivity );
    }

    public static void StartApp( string packageName, bool isExitThisApp )
    {
        if( Application.platform != RuntimePlatform.Android )
            return;
        RecentApp.Add( packageName );
        MobileVRPlugin obj = getMobileVRPlugin();

        LauncherUtil.CallStatic( "startApp", currentActivity, packageName );
        if( isExitThisApp )
        {
            currentActivity.Call( "finish" );
        }
    }

    public static List<MediaItem> GetPhotoFromDevice()
    {
        string result = AndroidHelper.CallStatic<string>( "getPhotoFromDevice", currentContext );
        Debug.Log( result );
        DeviceItemList itemlist = JsonUtility.FromJson<DeviceItemList>( result );
        if( itemlist != null )
        {
            List<MediaItem> newlist = new List<MediaItem>();
            foreach( DeviceItem item in itemlist.media )
            {
                newlist.Add( new MediaItem( item, MediaType.Photo ) );
            }
            return newlist;
        }
        return new List<MediaItem>();
    }

    public static MobileVRPlugin getMobileVRPlugin()
    {
        if( mobileVRPluginRef == null )
        {
            GameObject go = new GameObject( "MobileVRPlugin" );
            mobileVRPluginRef = go.AddComponent<MobileVRPlugin>();
        }
        return mobileVRPluginRef;
    }

    public static void GetPhotoVideoFromDeviceAsync( onGetPhotoVideoList callback )
    {
#if UNITY_EDITOR || UNITY_ANDROID 
        MobileVRPlugin obj = getMobileVRPlugin();
        if( obj != null )
        {
            obj.m_onGetPhotoVideoList = callback;
            AndroidHelper.CallStatic( "getPhotoVideoFromDeviceAsync", currentContext );
        }
#endif
    }

    public static List<MediaItem> GetVideoFromDevice()
    {
        string result = AndroidHelper.CallStatic<string>( "getVideoFromDevice", currentContext );
        Debug.Log( result );
        DeviceItemList itemlist = JsonUtility.FromJson<DeviceItemList>( result );
        if( itemlist != null )
        {
            List<MediaItem> newlist = new List<MediaItem>();
            foreach( DeviceItem item in itemlist.media )
            {
                newlist.Add( new MediaItem( item, MediaType.Video ) );
            }
            return newlist;
        }
        return new List<MediaItem>();
    }

    public static byte[] GetMediaItemThumbnail( MediaItem item )
    {
        byte[] result = AndroidHelper.CallStatic<byte[]>( "getThumbnail", currentContext, item.id, (int)item.type );
        return result;
    }

    public static void GetMediaItemThumbnailAsync( MediaItem item, onGetMediaItemThumbnail callback )
    {
#if UNITY_EDITOR || UNITY_ANDROID 
        MobileVRPlugin obj = getMobileVRPlugin();
        if( obj != null )
        {
            if( !obj.m_onGetMediaItemThumbnail_map.ContainsKey( item.id ) )
            {
                obj.m_onGetMediaItemThumbnail_map.Add( item.id, callback );
                AndroidHelper.CallStatic( "getThumbnailAsync", currentContext, item.id, (int)item.type );
            }
            else
            {
                obj.m_onGetMediaItemThumbnail_map[ item.id ] += callback;
            }
        }
#endif
    }

    public static byte[] GetMediaItemThumbnailFromCache( int id )
    {
        byte[] result = AndroidHelper.CallStatic<byte[]>( "getThumbnailFromCache", id );
        return result;
    }

    public static byte[] GetOriginalPhoto( MediaItem item )
    {
        if( item.type != MediaType.Photo )
        {
            return null;
        }

        byte[] result = AndroidHelper.CallStatic<byte[]>( "getOriginalPhoto", item.data );
        Debug.Log( "Thumbnail data from = " + item.data );
        Debug.Log( "Thumbnail data size = " + result.GetLength( 0 ) );
        return result;
    }

    public static void GetOriginalPhotoAsync( MediaItem item, onGetOriginalPhoto callback )
    {
        if( item.type != MediaType.Photo )
        {
            return;
        }
        MobileVRPlugin obj = getMobileVRPlugin();
        if( obj != null && !obj.m_GetOriginalPhoto_map.ContainsKey( item.id ) )
        {
            obj.m_GetOriginalPhoto_map.Add( item.id, callback );
            AndroidHelper.CallStatic( "getOriginalPhotoAsync", item.id, item.data );
        }
    }

    public static byte[] GetOriginalPhotoFromCache( int id )
    {
        byte[] result = AndroidHelper.CallStatic<byte[]>( "getOriginalPhotoCache", currentActivity, id );
        return result;
    }

    public static void LaunchYouku( string videoID )
    {
        if( Application.platform != RuntimePlatform.Android )
            return;
        YoukuHelper.CallStatic( "launchYouku", currentActivity, videoID );
    }
    public static void LaunchYouku( string videoID, string videoTitle )
    {
        if( Application.platform != RuntimePlatform.Android )
            return;
        YoukuHelper.CallStatic( "launchYouku", currentActivity, videoID, videoTitle );
    }
    public static void LaunchYoukuWelcomePage()
    {
        if( Application.platform != RuntimePlatform.Android )
            return;
        YoukuHelper.CallStatic( "launchYoukuWelcomePage", currentActivity );
    }

    public static bool CheckIsYoukuInstalled()
    {
        bool result = AndroidHelper.CallStatic<bool>( "checkIsYoukuInstalled", currentActivity );
        return result;
    }

    public static List<Video> GetYouku360VideosWithDetail( int maxCount )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoukuHelper.CallStatic<string>( "GetYouku360VideosWithDetail", maxCount );
        return parselist( result, "GetYouku360VideosWithDetail" );
    }

    public static List<Video> GetYouku360VideosWithDetailMaxcount()
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoukuHelper.CallStatic<string>( "GetYouku360VideosWithDetail", 20 );
        return parselist( result, "GetYouku360VideosWithDetail" );
    }

    public static void GetYouku360VideosWithDetailAsync( onGetYouku360VideosWithDetail callback )
    {
        if( Application.platform != RuntimePlatform.Android )
            return;
        MobileVRPlugin obj = getMobileVRPlugin();
        obj.m_onGetYouku360VideosWithDetail = callback;
        if( obj != null )
        {
            YoukuHelper.CallStatic( "GetYouku360VideosWithDetailAsync", 20 );
        }
    }

    public static void GetYouku360VideosWithDetailMaxcountAsync( int maxCount, onGetYouku360VideosWithDetail callback )
    {
        if( Application.platform != RuntimePlatform.Android )
            return;
        MobileVRPlugin obj = getMobileVRPlugin();
        obj.m_onGetYouku360VideosWithDetail = callback;
        if( obj != null )
        {
            YoukuHelper.CallStatic( "GetYouku360VideosWithDetailAsync", maxCount );
        }
    }

    public static List<Video> parselist( string result, string from )
    {
        List<Video> newlist = new List<Video>();
        if( string.IsNullOrEmpty( result ) )
        {
            Debug.Log( "Parse youtube video list exception, http request is empty!!!! from:" + from );
            return newlist;
        }
        Debug.Log( "UnityResult:\n" + result );
        try
        {
            Dictionary<string, object> obj = MiniJSON.Json.Deserialize( result ) as Dictionary<string, object>;
            Debug.Log( "UnityResult dict:" + obj );
            List<object> listobj = obj[ "Video" ] as List<object>;
            Debug.Log( "UnityResult videos:" + listobj.Count );
            foreach( object obj2 in listobj )
            {
                Dictionary<string, object> node = (Dictionary<string, object>)obj2;
                Video myvideo = new Video();
                myvideo.videoId = node.ContainsKey( "videoId" ) ? (string)node[ "videoId" ] : string.Empty;
                myvideo.title = node.ContainsKey( "title" ) ? (string)node[ "title" ] : string.Empty;
                myvideo.thumbnailUrl = node.ContainsKey( "thumbnailUrl" ) ? (string)node[ "thumbnailUrl" ] : string.Empty;
                myvideo.videoDescription = node.ContainsKey( "videoDescription" ) ? (string)node[ "videoDescription" ] : string.Empty;
                myvideo.author = node.ContainsKey( "author" ) ? (string)node[ "author" ] : string.Empty;
                myvideo.likeCount = node.ContainsKey( "likeCount" ) ? Convert.ToInt32( (long)node[ "likeCount" ] ) : 0;
                myvideo.dislikeCount = node.ContainsKey( "dislikeCount" ) ? Convert.ToInt32( (long)node[ "dislikeCount" ] ) : 0;
                myvideo.viewCount = node.ContainsKey( "viewCount" ) ? Convert.ToInt32( (long)node[ "viewCount" ] ) : 0;
                myvideo.duration = node.ContainsKey( "duration" ) ? Convert.ToInt32( (long)node[ "duration" ] ) : 0;
                myvideo.dimension = node.ContainsKey( "dimension" ) ? (string)node[ "dimension" ] : string.Empty;
                myvideo.projection = node.ContainsKey( "projection" ) ? (string)node[ "projection" ] : string.Empty;
                myvideo.publishedAt = node.ContainsKey( "publishedAt" ) ? (string)node[ "publishedAt" ] : string.Empty;
                newlist.Add( myvideo );
            }
        }
        catch( Exception ex )
        {
            Debug.Log( "Parse youtube video list exception!!!" + ex.Message + " from:" + from );
        }
        return newlist;
    }
    public static List<Video> SearchByKeywordInChannel( string keyword, string channelID, int maxCount )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "SearchByKeywordInChannel", keyword, channelID, maxCount );
        return parselist( result, "SearchByKeywordInChannelMaxCount" );
    }

    public static List<Video> SearchByKeywordInChannel( string keyword, string channelID )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "SearchByKeywordInChannel", keyword, channelID );
        return parselist( result, "SearchByKeywordInChannel" );
    }

    public static List<Video> SearchByKeywordInChannelWithDetail( string keyword, string channelID, int maxCount )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "SearchByKeywordInChannelWithDetail", keyword, channelID, maxCount );
        return parselist( result, "SearchByKeywordInChannelWithDetail" );
    }

    public static List<Video> SearchByKeywordInChannelWithDetail( string keyword, string channelID )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "SearchByKeywordInChannelWithDetail", keyword, channelID );
        return parselist( result, "SearchByKeywordInChannelWithDetail" );
    }

    public static void SearchByKeywordInChannelWithDetailAsync( string keyword, string channelID, int maxCount, onSearchByKeywordInChannelWithDetail callback )
    {
        if( Application.platform != RuntimePlatform.Android )
            return;
        MobileVRPlugin obj = getMobileVRPlugin();
        obj.m_onSearchByKeywordInChannelWithDetail = callback;
        if( obj != null )
        {
            YoutubeHelper.CallStatic( "SearchByKeywordInChannelWithDetailAsync", keyword, channelID, maxCount );
        }
    }

    public static void SearchByKeywordInChannelWithDetailAsync( string keyword, string channelID, onSearchByKeywordInChannelWithDetail callback )
    {
        if( Application.platform != RuntimePlatform.Android )
            return;
        MobileVRPlugin obj = getMobileVRPlugin();
        obj.m_onSearchByKeywordInChannelWithDetail = callback;
        if( obj != null )
        {
            YoutubeHelper.CallStatic( "SearchByKeywordInChannelWithDetailAsync", keyword, channelID );
        }
    }

    public static List<Video> SearchByKeyword360Video( string keyword, int maxCount )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "SearchByKeyword360Video", keyword, maxCount );
        return parselist( result, "SearchByKeyword360Video" );
    }

    public static List<Video> SearchByKeyword360Video( string keyword )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "SearchByKeyword360Video", keyword );
        return parselist( result, "SearchByKeyword360Video" );
    }

    public static List<Video> SearchByKeyword360VideoWithDetail( string keyword, int maxCount )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "SearchByKeyword360VideoWithDetail", keyword, maxCount );
        return parselist( result, "SearchByKeyword360VideoWithDetail" );
    }

    public static List<Video> SearchByKeyword360VideoWithDetail( string keyword )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "SearchByKeyword360VideoWithDetail", keyword );
        return parselist( result, "SearchByKeyword360VideoWithDetail" );
    }

    public static List<Video> GetYoutubeVideo()
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "GetYoutube360Videos" );
        return parselist( result, "GetYoutubeVideoWithDetail" );
    }

    public static List<Video> GetYoutubeVideoWithDetail()
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "GetYoutube360VideosWithDetail" );
        return parselist( result, "GetYoutubeVideoWithDetail" );
    }

    public static List<Video> GetVideosByPlaylist( string playlistID )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "GetVideosByPlaylist", playlistID );
        return parselist( result, "GetVideosByPlaylist" );
    }

    public static List<Video> GetVideosByPlaylist( string playlistID, int maxCount )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "GetVideosByPlaylist", playlistID, maxCount );
        return parselist( result, "GetVideosByPlaylist" );
    }

    public static List<Video> GetVideosByPlaylistWithDetail( string playlistID )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "GetVideosByPlaylistWithDetail", playlistID );
        return parselist( result, "GetVideosByPlaylistWithDetail" );
    }

    public static List<Video> GetVideosByPlaylistWithDetail( string playlistID, int maxCount )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        string result = YoutubeHelper.CallStatic<string>( "GetVideosByPlaylistWithDetail", playlistID, maxCount );
        return parselist( result, "GetVideosByPlaylistWithDetail" );
    }

    public static string ParseYoutubeFileUrl( string videoID )
    {
        AndroidJavaClass handler = new AndroidJavaClass( "in.fulldive.youtube.service.data.YoutubeUrlHandler" );
        string rawUrl = handler.CallStatic<string>( "fetchStreamUrl", 1000000, videoID );
        return rawUrl;
    }

    public static int GetItemCountByPlaylistID( string PlaylistID )
    {
        if( Application.platform != RuntimePlatform.Android )
            return 0;
        int result = YoutubeHelper.CallStatic<int>( "GetItemCountFromPlaylist", PlaylistID );
        return result;
    }

    public static List<Playlist> GetPlaylistInChannel( string channelID )
    {
        if( Application.platform != RuntimePlatform.Android )
            return null;
        List<Playlist> newlist = new List<Playlist>();
        string result = YoutubeHelper.CallStatic<string>( "GetPlaylistItemCountFromChannelID", channelID );
        if( string.IsNullOrEmpty( result ) )
        {
            Debug.Log( "GeyPlaylistInChannel http request is empty!!!!" );
            return newlist;
        }
        Debug.Log( "GeyPlaylistInChannel result:\n" + result );
        try
        {
            Dictionary<string, object> obj = MiniJSON.Json.Deserialize( result ) as Dictionary<string, object>;
            Debug.Log( "GeyPlaylistInChannel UnityResult dict:" + obj );
            List<object> listobj = obj[ "Playlist" ] as List<object>;
            Debug.Log( "GeyPlaylistInChannel UnityResult playlists:" + listobj.Count );
            foreach( object obj2 in listobj )
            {
                Dictionary<string, object> node = (Dictionary<string, object>)obj2;
                Playlist myplaylist = new Playlist();
                myplaylist.playlistId = (string)node[ "playlistID" ];
                myplaylist.title = (string)node[ "title" ];
                myplaylist.thumbnailUrl = (string)node[ "thumbnailUrl" ];
                myplaylist.description = (string)node[ "description" ];
                myplaylist.author = (string)node[ "author" ];
                myplaylist.itemCount = Convert.ToInt32( (long)node[ "itemCount" ] );
                newlist.Add( myplaylist );
            }
        }
        catch( Exception ex )
        {
            Debug.Log( "GeyPlaylistInChannel exception!!!" + ex.Message );
        }
        return newlist;
    }

    public static void GetPlaylistInChannelAsync( string channelID, onGetPlaylistInChannel callback )
    {
        if( Application.platform != RuntimePlatform.Android )
            return;
        MobileVRPlugin obj = getMobileVRPlugin();
        obj.m_onGetPlaylistInChannel = callback;
        if( obj != null )
        {
            YoutubeHelper.CallStatic( "GetPlaylistItemCountFromChannelIDAsync", channelID );
        }
    }

    private static MediaPlayerCtrl getMediaPlayerCtrl()
    {
        if( mediaControlRef == null )
        {
            GameObject sphere = GameObject.Find( "Sphere" );
            mediaControlRef = sphere.GetComponent<MediaPlayerCtrl>();
        }
        return mediaControlRef;
    }

    public static void VideoLoad( string filePath )
    {
        getMediaPlayerCtrl().Load( filePath );
    }

    public static void VideoPlay()
    {
        getMediaPlayerCtrl().Play();
    }

    public static void VideoStop()
    {
        getMediaPlayerCtrl().Stop();
    }

    public static void VideoPause()
    {
        getMediaPlayerCtrl().Pause();
    }

    public static void VideoSeek( int time )
    {
        getMediaPlayerCtrl().SeekTo( time );
    }

    public static int VideoGetCurrentSeekPosition()
    {
        return getMediaPlayerCtrl().GetSeekPosition();
    }

    public static int VideoGetDuration()
    {
        return getMediaPlayerCtrl().GetDuration();
    }
    public static float VideoGetSeekBarPosition()
    {
        return getMediaPlayerCtrl().GetSeekBarValue();
    }

    public static void VideoSetSeekBarPosition( float fValue )
    {
        getMediaPlayerCtrl().SetSeekBarValue( fValue );
    }

    public static int VideoGetVideoWidth()
    {
        return getMediaPlayerCtrl().GetVideoWidth();
    }

    public static int VideoGetVideoHeight()
    {
        return getMediaPlayerCtrl().GetVideoHeight();
    }

    public static void StaticMethod()
    {

    }

    public static void VideoTEST()
    {
        VideoSetDelegate(
        new MediaPlayerCtrl.VideoReady( delegate ()
        {

        } ), new MediaPlayerCtrl.VideoEnd( delegate ()
        {

        } ), new MediaPlayerCtrl.VideoError( delegate ( MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra )
        {

        } ), new MediaPlayerCtrl.VideoFirstFrameReady( delegate ()
        {

        } ) );
    }

    public static void VideoSetDelegate( MediaPlayerCtrl.VideoReady ready, MediaPlayerCtrl.VideoEnd end, MediaPlayerCtrl.VideoError error, MediaPlayerCtrl.VideoFirstFrameReady frameReady )
    {
        MediaPlayerCtrl myCtrl = getMediaPlayerCtrl();
        myCtrl.OnReady = new MediaPlayerCtrl.VideoReady( ready );
        myCtrl.OnEnd = new MediaPlayerCtrl.VideoEnd( end );
        myCtrl.OnVideoError = new MediaPlayerCtrl.VideoError( error );
        myCtrl.OnVideoFirstFrameReady = new MediaPlayerCtrl.VideoFirstFrameReady( frameReady );
    }
}
