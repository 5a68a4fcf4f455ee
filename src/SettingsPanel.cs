/*
 * Switches the shared GazeInputModule between gaze and click input from the settings view, and
 * logs each choice and each app pause or resume to BiLogger. gazeModule is found in Start, so the
 * selection handlers need Start to have run.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls behavior of the Settings view
/// </summary>
public class SettingsPanel : MonoBehaviour
{
    private GazeInputModule gazeModule;

    public void OnApplicationPause(bool pauseStatus)
    {
        BiLogger.EvType evType = pauseStatus ? BiLogger.EvType.pause : BiLogger.EvType.resume;
        BiLogger.send(evType, "Settings", BiLogger.ObjType.Tab);
    }

    public void Start()
    {
        gazeModule = FindObjectOfType<GazeInputModule>();   
    }

    public void OnGazeSelected()
    {
        gazeModule.SetEnableGaze(true);

        BiLogger.send(BiLogger.EvType.gaze, "Input/Gaze", BiLogger.ObjType.Button);
    }

    public void OnClickSelected()
    {
        gazeModule.SetEnableGaze(false);

        BiLogger.send(BiLogger.EvType.click, "Input/Click", BiLogger.ObjType.Button);
    }
}
