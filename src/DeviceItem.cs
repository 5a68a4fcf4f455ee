using System;

/// <summary>
/// One photo or video file on the phone as the plugin's media replies give it.
/// </summary>
[Serializable]
public class DeviceItem {
    public int id;
    public string data;
    public string dateModified;
    public string folderName;
    public string folderID;
    public string folderPath;
}

[Serializable]
public class DeviceItemList {
    public DeviceItem[] media;
}

/// <summary>
/// The async reply: each field is a DeviceItemList as JSON text.
/// </summary>
[Serializable]
public class PhotoVideoItem {
    public string photo;
    public string video;
}

public enum MediaType {
    Photo,
    Video
}
