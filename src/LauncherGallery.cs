/*
 * Builds the gallery from the device's media. Start requests the photo and video lists
 * asynchronously and sets a flag when they arrive. Update waits for that flag and then runs DoInit
 * exactly once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LauncherGallery: MonoBehaviour {
    public GameObject appButtonPrefab;
    
    private List<MediaItem> photoList;
    private List<MediaItem> videoList;
    private bool isListDataReady;
    private bool isInit;

    private ArrayList mediaList = new ArrayList();

   
    void Start() {
        MobileVRSupportLib.GetPhotoVideoFromDeviceAsync( (List<MediaItem> photos, List<MediaItem> videos) => {
            photoList = photos;
            videoList = videos;
            isListDataReady = true;
        });
    }
	
	void Update() {
        if (isInit) {
            return;
        }

        if (isListDataReady) {
            DoInit();
            isInit = true;
        }
	}

    private void DoInit() {     
        // Takes at most the first three photos and stops at the first null entry. A list [a, null,
        // b] yields only a.
        for (int i = 0; i < 3; i++) {
            if (photoList.Count <= i || photoList[i] == null) {
                break;
            }

            mediaList.Add(photoList[i]);
        }

        
        // Videos follow the photos, so there are at most six buttons, photos first.
        for (int i = 0; i < 3; i++) {
            if (videoList.Count <= i || videoList[i]== null) {
                break;
            }

            mediaList.Add(videoList[i]);
        }
        

        foreach (MediaItem item in mediaList) {
            // The prefab must carry a GalleryButton, and its Start reads the item assigned here.
            GameObject galleryButton = Instantiate(appButtonPrefab, transform.position, transform.rotation) as GameObject;
            galleryButton.GetComponent<GalleryButton>().mediaItem = item;
            galleryButton.transform.SetParent(transform);
        }
    }
}
