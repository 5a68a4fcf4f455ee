/*
 * Drives the streaming-video tab. A coroutine polls a web address every checkInterval seconds. The
 * first successful poll loads the default list via GetAllYoukuVideos, a success after a failed
 * poll replays the last saved query, and a failed poll clears the pages. Each fetch method records
 * currentChannel and currentKeyword. OnApplicationPause copies those into lastChannel and
 * lastKeyword, and RestoreYoutubeVideos replays them. The fetch methods share the inherited pages
 * list, numberOfPages and numberOfItems. Pause and resume are also reported through BiLogger.send.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows a video list as pages of thumbnail buttons under this transform. Every fetch first
/// destroys the old pages, and each async callback destroys them again before it rebuilds them and
/// calls SetFirstPage, so only one result set is ever shown, even when an earlier fetch's reply
/// comes in after a new fetch has started.
/// </summary>
public class YoutubePageController : PageController
{
    public const string popularChannel = "UCF0pVplsI8R5kcAqgtoRqoA";
    public const string musicChannel = "UC-9-kyTW8ZkZNDHQJ6FgpwQ";
    public const string sportsChannel = "UCEgdi0XIXXZ-qJOFPf4JSKw";
    public const string gamingChannel = "UCOpNcN46UbXVtpKMrmU4Abg";
    public const string Three60Channel = "UCzuqhhs6NWbgTzMuM09WKDQ";

    public const bool USEYOUTUBE = false;
    /// <summary>
    /// Maximum number of videos asked for in each video request.
    /// </summary>
    const int YOUTUBE_VIDEO_COUNT = 12;

    List<Video> videos;
    List<Playlist> playlist;

    public GameObject youtubeButtonPrefab;
    public GameObject youtubePlaylistButtonPrefab;

    /// <summary>
    /// Result of the most recent poll; false until the first poll succeeds.
    /// </summary>
    private bool isNetworkConnected;
    /// <summary>
    /// Time the last poll started; starting at 0 lets the first poll run once the interval has
    /// passed.
    /// </summary>
    private float checkTime;

    /// <summary>
    /// Ensures the default list is loaded only on the first successful poll.
    /// </summary>
    bool started = false;
    UISpinner spinner;

    /// <summary>
    /// lastChannel and lastKeyword hold the query saved at pause. RestoreYoutubeVideos consumes
    /// them and then clears them.
    /// </summary>
    string lastChannel = string.Empty;
    string lastKeyword = string.Empty;

    string currentChannel = string.Empty;
    string currentKeyword = string.Empty;
    bool needsRestore = true;
    /// <summary>
    /// Minimum gap between polls, in seconds.
    /// </summary>
    float checkInterval = 2f; // sec


    protected override void Awake()
    {
        base.Awake();
        // The fetch methods call spinner.Play and spinner.Stop, so a UISpinner must be on the same
        // GameObject.
        spinner = GetComponent<UISpinner>();
    }

    public void Start()
    {
        StartCoroutine(CheckConnection());
        // Shows the first page right away, before any poll has finished and while no pages exist
        // yet.
        SetFirstPage();
    }

    IEnumerator CheckConnection()
    {
        while (true)
        {
            // Example: with checkTime at 0 and a 2-second interval, the first poll starts once the
            // elapsed time passes 2 seconds.
            if (Time.fixedTime - checkTime > checkInterval)
            {
                checkTime = Time.time;
                WWW www = new WWW("http://braribex.com");

                // Waits for the request to finish before continuing, so only one poll is ever in
                // flight.
                yield return www;

                if (www.error != null)
                {
                    isNetworkConnected = false;
                    // Offline: the current list is cleared and the empty first page is shown.
                    DestroyPreviousPages();
                    SetFirstPage();
                    isNetworkConnected = false;
                }
                else
                {
                    // The first success loads the default list. A later success that follows a
                    // failed poll rebuilds the last query.
                    if (!started)
                    {
                        GetAllYoukuVideos();
                        started = true;
                    }
                    else if (!isNetworkConnected)
                    {
                        RestoreYoutubeVideos();
                    }
                    isNetworkConnected = true;
                }
                // Releases the request before the next poll.
                www.Dispose();
            }
            // Yields every frame, so the polling loop never blocks the main thread.
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// On pause the current query is saved. On resume it is refetched if the last poll succeeded;
    /// otherwise needsRestore is set.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            if (isNetworkConnected)
            {
                RestoreYoutubeVideos();
            }
            else
            {
                needsRestore = true;
            }
        }
        else
        {
            lastChannel = currentChannel;
            lastKeyword = currentKeyword;
        }
        // Logs "StreamingVideo" as a Tab with a pause or resume event.
        BiLogger.send(pause ? BiLogger.EvType.pause : BiLogger.EvType.resume, "StreamingVideo", BiLogger.ObjType.Tab);
    }

    /// <summary>
    /// Destroys every page GameObject and zeroes the counts, so they stay at zero until a fetch
    /// callback rebuilds them.
    /// </summary>
    private void DestroyPreviousPages()
    {
        for (int i = 0; i < pages.Count; i++)
        {
            Destroy(pages[i].gameObject);
        }
        pages.Clear();

        numberOfPages = 0;
        numberOfItems = 0;
    }

    /// <summary>
    /// Builds pages of playlist buttons for a channel. Only currentChannel is recorded, and no
    /// spinner is shown.
    /// </summary>
    private void GetYoutubePlaylist(string channelID)
    {
        DestroyPreviousPages();
        this.currentChannel = channelID;
        
        MobileVRSupportLib.GetPlaylistInChannelAsync(channelID,
        delegate (List<Playlist> playlist)
        {
            DestroyPreviousPages();
            if (playlist != null)
            {
                // Rounds up so a partial last page is kept. Example: 13 playlists at 6 per page
                // gives ceil(2.17) = 3 pages, with 1 item on the last.
                numberOfPages = Mathf.CeilToInt((float)playlist.Count / (float)itemsPerPage);
                numberOfItems = playlist.Count;
                Debug.Log("Number of youtube playlists:" + playlist.Count);
                Debug.Log("Number of pages:" + numberOfPages);

                for (int i = 0; i < numberOfPages; i++)
                {
                    GameObject page = Instantiate(PagePrefab) as GameObject;
                    page.transform.SetParent(this.transform);
                    page.transform.localPosition = Vector3.zero;
                    page.transform.localScale = Vector3.one;

                    for (int j = 0; j < itemsPerPage; j++)
                    {
                        int index = i * itemsPerPage + j;

                        // Stops filling once the list runs out, which leaves the last page partly
                        // empty.
                        if (index >= playlist.Count)
                        {
                            break;
                        }

                        GameObject item = Instantiate(youtubePlaylistButtonPrefab) as GameObject;
                        item.transform.SetParent(page.transform);
                        item.transform.localScale = Vector3.one;
                        item.transform.localPosition = Vector3.zero;
                        YoutubePlaylistButton button = item.GetComponent<YoutubePlaylistButton>();
                        button.playlist = playlist[index];
                        button.LoadResource();
                    }
                    // Each page is left inactive when built.
                    page.SetActive(false);
                    pages.Add(page.GetComponent<Page>());
                }
            }
            // Taken from pages.Count, so a null result leaves zero pages.
            numberOfPages = pages.Count;
            SetFirstPage();
        });
    }

    /// <summary>
    /// Replays the saved query. Channel and keyword set: keyword search in that channel. Neither
    /// set: GetAllYoukuVideos. Keyword only: search in popularChannel. Channel only: that channel's
    /// listing. Example: after SearchYoutubeVideos("cats") and a pause, the restore searches "cats"
    /// in popularChannel.
    /// </summary>
    private void RestoreYoutubeVideos()
    {
        DestroyPreviousPages();
        if (videos != null)
        {
            // Only GetAllYoukuVideos assigns this field.
            videos.Clear();
        }
        if (lastKeyword != string.Empty && lastChannel != string.Empty)
        {
            GetYoutubeVideos(lastKeyword, lastChannel);
        }
        else if (lastChannel == string.Empty)
        {
            if (lastKeyword == string.Empty)
            {
                GetAllYoukuVideos();
            }
            else
            {
                GetYoutubeVideos(lastKeyword, popularChannel); 
            }
        }
        else if (lastKeyword != string.Empty)
        {
            GetYoutubeVideos(lastKeyword, lastChannel);
        }
        else
        {
            GetYoutubeVideos(lastChannel);
        }

        // Cleared so that a later restore with no pause in between falls through to
        // GetAllYoukuVideos.
        lastChannel = string.Empty;
        lastKeyword = string.Empty;
    }
    public void GetYoutubeVideos(string channelID)
    {
        // An empty keyword lists the channel's videos.
        GetYoutubeVideos(string.Empty, channelID);
    }

    public void SearchYoutubeVideos(string search)
    {
        // An empty channel searches without a channel filter.
        GetYoutubeVideos(search, string.Empty);
    }

    /// <summary>
    /// currentChannel and currentKeyword are set before the request, so a pause during the request
    /// still saves them.
    /// </summary>
    private void GetYoutubeVideos(string keyword, string channelID)
    {
        DestroyPreviousPages();
        this.currentChannel = channelID;
        this.currentKeyword = keyword;
        // The spinner runs until the callback below stops it.
        spinner.Play();
        MobileVRSupportLib.SearchByKeywordInChannelWithDetailAsync(keyword, channelID, YOUTUBE_VIDEO_COUNT, 
        delegate (List<Video> videos) 
        {
            spinner.Stop();
            DestroyPreviousPages();
            if (videos != null)
            {
                numberOfPages = Mathf.CeilToInt((float)videos.Count / (float)itemsPerPage);
                numberOfItems = videos.Count;
                Debug.Log("Number of youtube videos:" + videos.Count);
                Debug.Log("Number of pages:" + numberOfPages);

                for (int i = 0; i < numberOfPages; i++)
                {
                    GameObject page = Instantiate(PagePrefab) as GameObject;
                    page.transform.SetParent(this.transform);
                    page.transform.localPosition = Vector3.zero;
                    page.transform.localScale = Vector3.one;

                    for (int j = 0; j < itemsPerPage; j++)
                    {
                        int index = i * itemsPerPage + j;

                        if (index >= videos.Count)
                        {
                            break;
                        }

                        GameObject item = Instantiate(youtubeButtonPrefab) as GameObject;
                        item.transform.SetParent(page.transform);
                        item.transform.localScale = Vector3.one;
                        item.transform.localPosition = Vector3.zero;
                        YoutubeVideoButton button = item.GetComponent<YoutubeVideoButton>();
                        button.video = videos[index];
                        Debug.Log("dimension of youtube video[" + index + "]:" + videos[index].dimension);
                        Debug.Log("projection of youtube video[" + index + "]:" + videos[index].projection);
                        // A video is marked 360 only when its projection is exactly the string
                        // "360".
                        button.is360 = "360".Equals(videos[index].projection);
                        button.LoadResource();
                        // Parent and ItemIndex are read by the button when it logs a launch.
                        button.Parent = this;
                        button.ItemIndex = index;
                    }
                    page.SetActive(false);
                    pages.Add(page.GetComponent<Page>());
                }
            }
            numberOfPages = pages.Count;
            SetFirstPage();
        });
    }
    /// <summary>
    /// Clears the current query, so a pause saves empty values and a restore maps back to this
    /// method. The result list is kept in videos, and every button is marked 360.
    /// </summary>
    public void GetAllYoukuVideos()
    {
        spinner.Play();
        DestroyPreviousPages();
        this.currentChannel = string.Empty;
        this.currentKeyword = string.Empty;

        MobileVRSupportLib.GetYouku360VideosWithDetailMaxcountAsync(YOUTUBE_VIDEO_COUNT, 
        delegate (List<Video> lists) {
            spinner.Stop();
            DestroyPreviousPages();
            videos = lists;

            if (videos != null)
            {
                numberOfPages = Mathf.CeilToInt((float)videos.Count / (float)itemsPerPage);
                numberOfItems = videos.Count;

                for (int i = 0; i < numberOfPages; i++)
                {
                    GameObject page = Instantiate(PagePrefab) as GameObject;
                    page.transform.SetParent(this.transform);
                    page.transform.localPosition = Vector3.zero;
                    page.transform.localScale = Vector3.one;
                    for (int j = 0; j < itemsPerPage; j++)
                    {
                        int index = i * itemsPerPage + j;

                        if (index >= videos.Count)
                        {
                            break;
                        }

                        GameObject item = Instantiate(youtubeButtonPrefab) as GameObject;
                        item.transform.SetParent(page.transform);
                        item.transform.localScale = Vector3.one;
                        item.transform.localPosition = Vector3.zero;
                        YoutubeVideoButton button = item.GetComponent<YoutubeVideoButton>();
                        button.video = videos[index];
                        button.is360 = true;
                        button.LoadResource();
                        button.Parent = this;
                        button.ItemIndex = index;
                    }
                    page.SetActive(false);
                    pages.Add(page.GetComponent<Page>());
                }
            }
            numberOfPages = pages.Count;
            SetFirstPage();
        });
    }
}
