using UnityEngine;

public enum ApplicationState
{
    AppView,
    VideoView,
    GalleryView,
    SettingsView,
    SearchView
}

/// <summary>
/// Keeps the view the app is in. The last instance to wake becomes the static instance.
/// </summary>
public class EnvironmentController : MonoBehaviour
{
    public static EnvironmentController instance;

    public ApplicationState state;

    void Awake()
    {
        instance = this;
    }

    public void SetApplicationState(ApplicationState state)
    {
        this.state = state;
        Debug.Log("Application state: " + state);
    }
}
