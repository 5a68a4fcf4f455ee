using UnityEngine;

/// <summary>
/// Shows its spinner graphic while something loads.
/// </summary>
public class UISpinner : MonoBehaviour
{
    public GameObject spinner;

    public void Play()
    {
        spinner.SetActive(true);
    }

    public void Stop()
    {
        spinner.SetActive(false);
    }
}
