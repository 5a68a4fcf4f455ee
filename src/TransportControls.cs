/*
 * Drives the video playback screen. It routes MediaPlayerCtrl output to a 2D or 360 surface,
 * mirrors playback position and state in the slider, time labels and play/pause buttons, and
 * slides the header and control bar in and out with DOTween. SetData starts each video: it blanks
 * every surface with dummyTexture, fills the info panel, picks the surface and schedules both bars
 * to slide out after 3 seconds. Update polls the player every frame, and the drag handlers pause
 * its slider writes and seek when the user releases the slider.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using SmartLocalization;
using DG.Tweening;

/// <summary>
/// Video playback controller
/// </summary>
public class TransportControls : MonoBehaviour
{
    public MediaPlayerCtrl mediaPlayerControl;
    public Slider slider;
    
    /// <summary>
    /// Set by SetData; when null, the header and info button are hidden.
    /// </summary>
    Video currentVideo;

    // UI elements
    public Text youtubeTitleInfoPanel;
    public Text youtubeDescriptionInfoPanel;
    public Text youtubAuthorInfoPanel;
    public Text youtubeCountInfoPanel;
    public Text currentTime;
    public Text endTime;
    public GameObject infoPanel;
    public GameObject header;
    public GameObject infoButton;
    public GameObject button2D;
    public GameObject button360;
    public GameObject buttonPlay;
    public GameObject buttonPause;
    public GameObject toggleVolume;
    public Texture2D dummyTexture;

    public GameObject video360Surface;
    public GameObject video360Surface_Stereo_L;
    public GameObject video360Surface_Stereo_R;

    public GameObject video2DSurface;
    public GameObject video2DSurfaceScaleParent;
    public GameObject videoControls;

    /// <summary>
    /// Set true whenever ShowControls or HideControls starts a tween, and cleared only by the
    /// header tween's OnComplete. HideControls reads it to decide whether to wait before hiding.
    /// </summary>
    bool moving;

    /// <summary>
    /// Tween length in seconds and local Y offset: the header hides at +moveAmount, the controls at
    /// -moveAmount, and both show at 0.
    /// </summary>
    float moveTime = 0.25f;
    float moveAmount = 100f;
    /// <summary>
    /// While true, Update writes duration and position into the slider. OnDragStart and OnDragEnd
    /// toggle it so a drag is not overwritten.
    /// </summary>
    bool updateSlider;

    /// <summary>
    /// Last surface chosen by SwitchSurfaceType. Update re-applies it and ToggleSurfaceType flips
    /// it.
    /// </summary>
    VideoSurfaceType currentSurfaceType;
    GazeInputModule gazeModule;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static TransportControls instance { get; private set; }

    /// <summary>
    /// Stereo flag from SetData, read only in the Video360 case of SwitchSurfaceType.
    /// </summary>
    public bool mIs360VR;

    void Awake()
    {
        instance = this;
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        BiLogger.EvType evType = pauseStatus ? BiLogger.EvType.pause : BiLogger.EvType.resume;
        BiLogger.send(evType, "VideoPlayer", BiLogger.ObjType.View);
    }

    // Use this for initialization
    void Start()
    {
        updateSlider = true;
        video360Surface.SetActive(false);
        video360Surface_Stereo_L.SetActive(false);
        video360Surface_Stereo_R.SetActive(false);
        video2DSurface.SetActive(false);

        button2D.SetActive(false);
        button360.SetActive(true);

        // Plain assignment, so FrameReady replaces any handler already stored in OnReady.
        mediaPlayerControl.OnReady = new MediaPlayerCtrl.VideoReady(FrameReady);

        gazeModule = FindObjectOfType<GazeInputModule>();
    }

    /// <summary>
    /// Apply the aspect ratio of the decode video to the surface
    /// </summary>
    void FrameReady()
    {
        Debug.Log("First frame of video is ready!");
        SetAspectRatio();
    }

    void moveComplete()
    {
        moving = false;
    }

    // Show play controls
    public void ShowControls()
    {
        // DOKill stops any running or delayed tween on each bar first, so a show cancels a pending
        // hide. Only the header tween clears moving.
        header.transform.DOKill();
        header.transform.DOLocalMoveY(0f, moveTime).OnComplete(moveComplete);

        videoControls.transform.DOKill();
        videoControls.transform.DOLocalMoveY(0f, moveTime);

        moving = true;
    }

    // Hide play controls
    public void HideControls()
    {
        header.transform.DOKill();
        // If nothing is moving, the bars stay up 1 second before sliding out; if a tween is still
        // in flight, the hide starts at once. DOKill does not run OnComplete, so moving keeps its
        // value across it.
        if (!moving)
        {
            header.transform.DOLocalMoveY(moveAmount, moveTime).SetDelay(1f).OnComplete(moveComplete);
        }
        else
        {
            header.transform.DOLocalMoveY(moveAmount, moveTime).OnComplete(moveComplete);
        }

        videoControls.transform.DOKill();
        if (!moving)
        {
            videoControls.transform.DOLocalMoveY(-moveAmount, moveTime).SetDelay(1f);
        }
        else
        {
            videoControls.transform.DOLocalMoveY(-moveAmount, moveTime);
        }

        moving = true;
    }

    public void ShowInfoPanel()
    {
        infoPanel.SetActive(true);
    }

    public void HideInfoPanel()
    {
        infoPanel.SetActive(false);
    }

    /// <summary>
    /// Set aspect ratio of the decoded video
    /// </summary>
    public void SetAspectRatio()
    {
        // Scales the 2D surface's parent on X by width over height. For example, 1920x1080 gives
        // about 1.78 while Y and Z stay 1. A height of 0 gives infinity or NaN under float
        // division, not an exception.
        video2DSurfaceScaleParent.transform.localScale = new Vector3((float)mediaPlayerControl.GetVideoWidth() / (float)mediaPlayerControl.GetVideoHeight(), 1, 1);
    }

    public void ToggleSurfaceType()
    {
        // The logged element names the mode being left: from Video2D it logs VideoMode/2D and
        // switches to Video360. For any other surface value, element stays empty and nothing
        // switches, but the event is still sent.
        BiLogger.EvType evType = gazeModule.gazeEnabled ? BiLogger.EvType.gaze : BiLogger.EvType.click;
        string element = string.Empty;

        if (currentSurfaceType == VideoSurfaceType.Video2D)
        {
            element = "VideoMode/2D";
            SwitchSurfaceType(VideoSurfaceType.Video360);
        }
        else if (currentSurfaceType == VideoSurfaceType.Video360)
        {
            element = "VideoMode/360";
            SwitchSurfaceType(VideoSurfaceType.Video2D);
        }

        BiLogger.send(evType, element, BiLogger.ObjType.Button);
    }

    /// <summary>
    /// Called when opening controls: 
    ///  - Updates clip data
    ///  - Set 2d/360 surface
    /// </summary>
    public void SetData(Video video, VideoSurfaceType surfaceType, bool is360VR)
    {
        // Must be set before SwitchSurfaceType below, which reads it.
        mIs360VR = is360VR;
        
        // Set video surface
        video360Surface.GetComponent<MeshRenderer>().material.mainTexture = dummyTexture;
        // All four surfaces are reset to dummyTexture, replacing whatever texture they held from
        // the previous video.
        video360Surface_Stereo_L.GetComponent<MeshRenderer>().material.mainTexture = dummyTexture;
        video360Surface_Stereo_R.GetComponent<MeshRenderer>().material.mainTexture = dummyTexture;
        video2DSurface.GetComponent<MeshRenderer>().material.mainTexture = dummyTexture;

        currentVideo = video;

        if (currentVideo != null)
        {
            // Populate header
            header.SetActive(true);
            header.transform.DOKill();
            // The header shows at once and slides out after 3 seconds; the control bar further
            // down gets the same delay.
            header.transform.DOLocalMoveY(moveAmount, moveTime).SetDelay(3f);

            // Hide or show 'info' button
            infoButton.SetActive(!string.IsNullOrEmpty(currentVideo.videoDescription));

            // Update data in info panel
            youtubeTitleInfoPanel.text = currentVideo.title;
            youtubeDescriptionInfoPanel.text = currentVideo.videoDescription;
            youtubAuthorInfoPanel.text = currentVideo.author;
            // n0 prints group separators and no decimals; for example, 1234567 shows as 1,234,567
            // in an English culture.
            youtubeCountInfoPanel.text = string.Format("{0:n0}", currentVideo.viewCount);
        }
        else
        {
            header.SetActive(false);
            infoButton.SetActive(false);
        }

        SwitchSurfaceType(surfaceType);
      
        // Hide info panel
        HideInfoPanel();

        // Animate video controls
        videoControls.transform.DOKill();
        videoControls.transform.DOLocalMoveY(-moveAmount, moveTime).SetDelay(3f);
    }

    /// <summary>
    /// Turn on / off the 2D / 360 surfaces
    /// </summary>
    public void SwitchSurfaceType(VideoSurfaceType surfaceType)
    {
        // Slot 0 of m_TargetMaterial receives the visible mono or left surface. Slot 1 is filled
        // only for stereo 360.
        currentSurfaceType = surfaceType;

        switch (surfaceType)
        {
            case VideoSurfaceType.Video360:

                video360Surface.SetActive(true);
                video2DSurface.SetActive(false);
                mediaPlayerControl.m_TargetMaterial[0] = video360Surface;

                button2D.SetActive(true);
                button360.SetActive(false);

                // Stereo 360 needs a second target slot. The left and right surfaces replace the
                // single 360 surface, one per slot. A mono video hides them and clears slot 1.
                if(mIs360VR && mediaPlayerControl.m_TargetMaterial != null && mediaPlayerControl.m_TargetMaterial.Length > 1)
                {
                    video360Surface.SetActive(false);
                    video360Surface_Stereo_L.SetActive(true);
                    video360Surface_Stereo_R.SetActive(true);

                    mediaPlayerControl.m_TargetMaterial[0] = video360Surface_Stereo_L;
                    mediaPlayerControl.m_TargetMaterial[1] = video360Surface_Stereo_R;
                }
                else if (mediaPlayerControl.m_TargetMaterial != null && mediaPlayerControl.m_TargetMaterial.Length > 1)
                {
                    video360Surface_Stereo_L.SetActive(false);
                    video360Surface_Stereo_R.SetActive(false);
                    mediaPlayerControl.m_TargetMaterial[1] = null;
                }
                break;

            case VideoSurfaceType.Video2D:

                video360Surface.SetActive(false);
                video2DSurface.SetActive(true);
                mediaPlayerControl.m_TargetMaterial[0] = video2DSurface;

                button2D.SetActive(false);
                button360.SetActive(true);

                // Clears any stereo setup left by an earlier Video360 call.
                if (mediaPlayerControl.m_TargetMaterial != null && mediaPlayerControl.m_TargetMaterial.Length > 1)
                {
                    video360Surface_Stereo_L.SetActive(false);
                    video360Surface_Stereo_R.SetActive(false);
                    mediaPlayerControl.m_TargetMaterial[1] = null;
                }

                break;
        }
    }

    void Update()
    {   
        MediaPlayerCtrl.MEDIAPLAYER_STATE state = mediaPlayerControl.GetCurrentState();
        // Runs only while playing and not dragging. Re-applying the surface type each such frame
        // keeps m_TargetMaterial pointing at the current surfaces.
        if (updateSlider && mediaPlayerControl != null && state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
   
            slider.maxValue = mediaPlayerControl.GetDuration();
            slider.minValue = 0;
            slider.value = mediaPlayerControl.GetSeekPosition();

            SwitchSurfaceType(currentSurfaceType);
        }

        // Show controls if a trigger is detected
        if (GvrViewer.Instance.Triggered)
        {
            ShowControls();
        }

        // The time labels update every frame in every state, unlike the slider.
        currentTime.text = FormatTime(mediaPlayerControl.GetSeekPosition());
        endTime.text = FormatTime(mediaPlayerControl.GetDuration());

        // Only PLAYING shows the pause button; every other listed state shows play.
        switch (state)
        {
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY:
                {
                    buttonPause.SetActive(false);
                    buttonPlay.SetActive(true);
                    break;
                }
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.READY:
                {
                    buttonPause.SetActive(false);
                    buttonPlay.SetActive(true);
                    break;
                }
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.END:
                {
                    buttonPause.SetActive(false);
                    buttonPlay.SetActive(true);
                    break;
                }
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING:
                {
                    buttonPause.SetActive(true);
                    buttonPlay.SetActive(false);

                    break;
                }
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED:
                {
                    buttonPause.SetActive(false);
                    buttonPlay.SetActive(true);
                    break;
                }
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED:
                {
                    buttonPause.SetActive(false);
                    buttonPlay.SetActive(true);
                    break;
                }
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR:
                {
                    buttonPause.SetActive(false);
                    buttonPlay.SetActive(true);
                    break;
                }
        }
    }
    
    #region EventSystem Functions

    public void OnDragStart(BaseEventData data)
    {
        updateSlider = false;
    }

    public void OnDragEnd(BaseEventData data)
    {
        updateSlider = true;

        // The slider was filled from GetDuration and GetSeekPosition, so its value is in the
        // player's position units. The int cast drops the fraction.
        mediaPlayerControl.SeekTo((int)slider.value);
    }

    public void OnDragged(BaseEventData data)
    {

    }

    #endregion

    #region UI

    private String FormatTime(float value)
    {
        // Input is milliseconds: 83000 prints 01:23, and 3723000 (1 h 2 min 3 s) prints 01:02:03.
        // TimeSpan.Hours holds only 0 to 23, so whole days are not printed.
        TimeSpan time = TimeSpan.FromSeconds(value / 1000);
        return time.Hours > 0 ? string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds) : string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
    }

    #endregion
}
