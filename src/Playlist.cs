/*
 * Plain data holder for a playlist's id, title, author, description, thumbnail URL and item count.
 */
using UnityEngine;

public class Playlist {
	public int						itemCount = 0;
	public string					playlistId = string.Empty;
	public string					title = string.Empty;
	public string					thumbnailUrl = string.Empty;
	public string					description = string.Empty;
	public string					author = string.Empty;
}
