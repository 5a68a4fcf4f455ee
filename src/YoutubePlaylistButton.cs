using UnityEngine;

/// <summary>
/// Button for one Playlist, showing its title.
/// </summary>
public class YoutubePlaylistButton : Item
{
    public Playlist playlist;
    public UnityEngine.UI.Text text;

    public override void LoadResource()
    {
        base.LoadResource();
        text.text = playlist.title;
    }
}
