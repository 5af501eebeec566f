using UnityEngine;

public class DisableAndEnable : MonoBehaviour
{
    private float startTime;
    public GameObject nextObject;
    public float delay = 1.0f; //In seconds

    // Use this for initialization
    void Start()
    {
        startTime = Time.timeSinceLevelLoad;
    }

    // Update is called once per frame
    void Update()
    {
        // Timed from level load, so Start at 2.5 s with delay 1 switches after 3.5 s.
        if (Time.timeSinceLevelLoad > startTime + delay)
        {
            if (nextObject != null)
            {
                nextObject.SetActive(true);
            }
            // Disabling itself stops Update, so the swap runs once.
            gameObject.SetActive(false);
        }
    }
}
