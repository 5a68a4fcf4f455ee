/*
 * Plain data holder for one video's metadata, such as id, URLs, counts, duration and projection.
 * String fields start empty and numbers start at zero.
 */
using UnityEngine;

public class Video {
	public string					videoId = string.Empty;
	public string					title = string.Empty;
	public int						likeCount = 0;
	public int						dislikeCount = 0;
	public int						viewCount = 0;	
	public string					videoUrl = string.Empty;
	public string					thumbnailUrl = string.Empty;
	public string					videoDescription = string.Empty;
	public string					author = string.Empty;
	public int						duration = 0;
	public string					dimension = string.Empty;
	public string					projection = string.Empty;
	public string					publishedAt = string.Empty;
}
