// Stand-ins for the headset SDK's gaze input module and viewer: the input mode flag and the
// trigger, which the example pulls for one frame.
using UnityEngine;

public class GazeInputModule : MonoBehaviour
{
    public bool gazeEnabled = true;

    public void SetEnableGaze(bool enabled)
    {
        gazeEnabled = enabled;
        Debug.Log("Gaze input " + (enabled ? "on" : "off"));
    }
}

public class GvrViewer : MonoBehaviour
{
    static GvrViewer instance;
    public bool Triggered;

    public static GvrViewer Instance
    {
        get
        {
            if (instance == null) instance = new GameObject("GvrViewer").AddComponent<GvrViewer>();
            return instance;
        }
    }
}
