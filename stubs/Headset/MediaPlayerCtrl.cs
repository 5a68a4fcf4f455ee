// Stand-in for the video renderer plugin's player component: it reads duration and frame size
// from an MP4 file's header and keeps the playing state and position as time passes. Nothing is
// decoded or drawn.
using System;
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }
    public enum MEDIAPLAYER_ERROR { MEDIA_ERROR_IO, MEDIA_ERROR_MALFORMED }

    public delegate void VideoReady();
    public delegate void VideoEnd();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);
    public delegate void VideoFirstFrameReady();

    public VideoReady OnReady;
    public VideoEnd OnEnd;
    public VideoError OnVideoError;
    public VideoFirstFrameReady OnVideoFirstFrameReady;

    /// <summary>The surfaces that the decoded frames would be drawn on.</summary>
    public GameObject[] m_TargetMaterial = new GameObject[1];

    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    float position;
    int duration, width, height;

    public void Load(string path)
    {
        Debug.Log("MediaPlayerCtrl: load " + path);
        position = 0;
        try
        {
            ReadHeader(File.ReadAllBytes(path.Replace("file://", string.Empty)));
        }
        catch (Exception e)
        {
            state = MEDIAPLAYER_STATE.ERROR;
            Debug.Log("MediaPlayerCtrl: " + e.Message);
            OnVideoError?.Invoke(e is IOException ? MEDIAPLAYER_ERROR.MEDIA_ERROR_IO : MEDIAPLAYER_ERROR.MEDIA_ERROR_MALFORMED, MEDIAPLAYER_ERROR.MEDIA_ERROR_IO);
            return;
        }
        state = MEDIAPLAYER_STATE.READY;
        OnReady?.Invoke();
    }

    /// <summary>Duration from the movie header (mvhd), size from the largest track header (tkhd).</summary>
    void ReadHeader(byte[] mp4)
    {
        int mvhd = Find(mp4, "mvhd", 0);
        if (mvhd < 0) throw new InvalidDataException("no MP4 movie header");
        int v1 = mp4[mvhd + 4] == 1 ? 8 : 0;
        long scale = Number(mp4, mvhd + 16 + v1, 4);
        duration = (int)(Number(mp4, mvhd + 20 + v1, v1 > 0 ? 8 : 4) * 1000 / scale);
        width = height = 0;
        for (int tkhd = Find(mp4, "tkhd", 0); tkhd >= 0; tkhd = Find(mp4, "tkhd", tkhd + 4))
        {
            int at = tkhd + 80 + (mp4[tkhd + 4] == 1 ? 12 : 0);
            width = Math.Max(width, (int)(Number(mp4, at, 4) >> 16));
            height = Math.Max(height, (int)(Number(mp4, at + 4, 4) >> 16));
        }
    }

    static int Find(byte[] data, string type, int from)
    {
        for (int i = from; i + 4 <= data.Length; i++)
            if (data[i] == type[0] && data[i + 1] == type[1] && data[i + 2] == type[2] && data[i + 3] == type[3]) return i;
        return -1;
    }

    static long Number(byte[] data, int at, int size)
    {
        long n = 0;
        for (int i = 0; i < size; i++) n = (n << 8) | data[at + i];
        return n;
    }

    public void Play()
    {
        if (state == MEDIAPLAYER_STATE.NOT_READY || state == MEDIAPLAYER_STATE.ERROR) return;
        if (state == MEDIAPLAYER_STATE.END) position = 0;
        state = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause() { if (state == MEDIAPLAYER_STATE.PLAYING) state = MEDIAPLAYER_STATE.PAUSED; }

    public void Stop()
    {
        if (state == MEDIAPLAYER_STATE.NOT_READY || state == MEDIAPLAYER_STATE.ERROR) return;
        state = MEDIAPLAYER_STATE.STOPPED;
        position = 0;
    }

    public void SeekTo(int msec) { position = Math.Clamp(msec, 0, duration); }
    public int GetSeekPosition() { return (int)position; }
    public int GetDuration() { return duration; }
    public float GetSeekBarValue() { return duration > 0 ? position / duration : 0; }
    public void SetSeekBarValue(float value) { SeekTo((int)(value * duration)); }
    public int GetVideoWidth() { return width; }
    public int GetVideoHeight() { return height; }
    public MEDIAPLAYER_STATE GetCurrentState() { return state; }

    void Update()
    {
        if (state != MEDIAPLAYER_STATE.PLAYING) return;
        position += Time.deltaTime * 1000;
        if (position < duration) return;
        position = duration;
        state = MEDIAPLAYER_STATE.END;
        OnEnd?.Invoke();
    }
}
