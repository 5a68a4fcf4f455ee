/*
 * Shows one media item as a gallery button and opens it on request. Start asks for the thumbnail
 * asynchronously and stores it on the item, which sets the item's ready flag. Update polls that
 * flag every frame and builds the button sprite once. LaunchApp plays a video through the player
 * on the object named "VideoPlane", or fetches the full photo and puts it on that object's
 * renderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryButton: MonoBehaviour {
    public MediaItem mediaItem;
    public Text text;
	public Texture2D texture;

    private bool isThumbnailDisplayed;

	void Start() {
        MobileVRSupportLib.GetMediaItemThumbnailAsync(mediaItem,(byte[] thumbnail) =>{
            mediaItem.thumbnail = thumbnail;
        });
	}
	
	void Update() {
        // Once the sprite is built, this flag stops every later frame from polling.
        if (isThumbnailDisplayed) {
            return;
        }

        if (mediaItem.dataReady) {
            DoSetThumbnail();
            isThumbnailDisplayed = true;
        }
	}

    private void DoSetThumbnail() {
        isThumbnailDisplayed = true;
        byte[] thumbnail = mediaItem.thumbnail;
        if (thumbnail != null) {
            // The raw bytes must fill a 256×256 ARGB32 texture with no mipmaps, which is 256*256*4
            // = 262,144 bytes.
            texture = new Texture2D(256, 256, TextureFormat.ARGB32, false);
            texture.LoadRawTextureData(mediaItem.thumbnail);
            texture.Apply();
            Sprite sp = Sprite.Create(texture, new Rect(0,0, texture.width, texture.height),new Vector2(0.5f,0.5f));
            GetComponent<Image>().sprite = sp;
        }
    }

    public void LaunchApp() {
        string path = mediaItem.data;
        Debug.Log("file:" + path);
        
        // Both branches require a scene object named "VideoPlane" that has a MeshRenderer in its
        // hierarchy.
        if (mediaItem.type == MediaType.Video) {            
            GameObject videoPlane = GameObject.Find("VideoPlane");
            MeshRenderer renderer = videoPlane.GetComponentInChildren<MeshRenderer>();
            renderer.enabled = true;
            MediaPlayerCtrl player = videoPlane.GetComponent<MediaPlayerCtrl>();
            Debug.Log("VideoPlane:" + player);
            player.Load(path);           
        } else {
            MobileVRSupportLib.GetOriginalPhotoAsync(mediaItem, (byte[] photo) =>{
                // The 2×2 size is only initial, because LoadImage resizes the texture to the
                // decoded image's own dimensions.
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(photo);
                Debug.Log("photo is uploaded as texture");
                tex.Apply();
                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                GameObject videoPlane = GameObject.Find("VideoPlane");
                MeshRenderer renderer = videoPlane.GetComponentInChildren<MeshRenderer>();
                renderer.material.mainTexture = tex;

            });
        }
    }
}
