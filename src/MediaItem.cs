/*
 * Wraps one device photo or video record. It copies the record's fields, caches the thumbnail
 * bytes, and compares items by id.
 */
using UnityEngine;

public class MediaItem {
    public MediaType type;
    public int id;
    public string data;
    public string dateModified;
    public string folderName;
    public string folderID;
    public string folderPath;    

    /// <summary>
    /// Set by either thumbnail accessor, even when the thumbnail is null.
    /// </summary>
    public bool dataReady;
    /// <summary>
    /// Backing store for thumbnail. It stays null until the bytes are fetched or assigned.
    /// </summary>
    private byte[] thumbnailLocal;

    public MediaItem(DeviceItem item, MediaType type) {
        this.type = type;
        this.id = item.id;
        this.data = item.data;
        this.dateModified = item.dateModified;
        this.folderName = item.folderName;
        this.folderID = item.folderID;
        this.folderPath = item.folderPath;
    }

    /// <summary>
    /// The getter fetches synchronously on first read when no bytes are cached. If that fetch
    /// returns null, the next read fetches again.
    /// </summary>
    public byte[] thumbnail {
        get {
            if (thumbnailLocal == null) {
                thumbnailLocal = MobileVRSupportLib.GetMediaItemThumbnail(this);
                dataReady = true;
                return thumbnailLocal;
            }

            return thumbnailLocal;
        }
        set {
            thumbnailLocal = value;
            dataReady = true;
        }
    }

    /// <summary>
    /// Two distinct objects with the same id are equal. A null item equals only null.
    /// </summary>
    public static bool operator ==(MediaItem a, MediaItem b) {
        if (System.Object.ReferenceEquals(a, b)) {
            return true;
        }
        if (((object)a == null) || ((object)b == null)) {
            return false;
        }

        return a.id == b.id;
    }

    public static bool operator !=(MediaItem a, MediaItem b) {
        return !(a == b);
    }
}
