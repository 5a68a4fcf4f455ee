/*
 * A list item that shows a video's title and an asynchronously fetched thumbnail. A black
 * placeholder and a spinner stay up until the bytes arrive. The item launches the external player
 * and logs two events.
 */
using UnityEngine;

public class YoutubeVideoButton : Item
{
    public Video video;
    public UnityEngine.UI.RawImage image;
    public UnityEngine.UI.Text text;
    public Texture2D blackTexture;
    UISpinner spinner;
    public bool is360;

    public YoutubePageController Parent;
    public int ItemIndex;

    void Awake()
    {
        spinner = GetComponent<UISpinner>();
    }

    public override void LoadResource()
    {
        base.LoadResource();

        image.texture = blackTexture;
        text.text = video.title;

        spinner.Play();
        MobileVRSupportLib.GetThumbnailAsync(video.thumbnailUrl,
        delegate (byte[] icon)
        {
            // The 2x2 size is only a starting size; LoadImage resizes the texture to the decoded
            // image.
            image.texture = new Texture2D(2, 2);
            ((Texture2D)image.texture).LoadImage(icon);
            spinner.Stop();
        });
    }

    public void LaunchYoutube()
    {
        if (MobileVRSupportLib.CheckIsYoukuInstalled())
        {
            MobileVRSupportLib.LaunchYouku(video.videoId, video.title);
        }
        // The event is gaze or click depending on the parent's gaze setting, so Parent must be
        // set, as GetYoutubeVideos does.
        BiLogger.EvType view = Parent.GetGazeEnabled() ? BiLogger.EvType.gaze : BiLogger.EvType.click;
        BiLogger.send(view, "StreamThumb/" + ItemIndex.ToString(), BiLogger.ObjType.Button, "Youku");
        BiLogger.send(view, "PlayVideo/Youku", BiLogger.ObjType.Button, this.video.videoId);
    }
}
