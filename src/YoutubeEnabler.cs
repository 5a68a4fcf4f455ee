using UnityEngine;

public class YoutubeEnabler : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        // Deactivates its own GameObject as soon as it wakes, so the object stays hidden at
        // runtime.
        this.gameObject.SetActive(false);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
