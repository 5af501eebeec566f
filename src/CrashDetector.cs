/*
 * Counts hits by objects tagged "Crasher" in the shared Communicator; the third hit sets its crash
 * flag and game state 5.
 */
using UnityEngine;

public class CrashDetector : MonoBehaviour
{
    private Communicator stats;
    public bool crashDetected;
    void Start()
    {
        stats = Communicator.GetInstance();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Crasher")
        {
            crashDetected = true;
            stats.crashCount++;
            // Equality, not >=, so only the hit that brings the count to exactly 3 changes state.
            if (stats.crashCount == 3)
            {
                stats.isCrashed = true;
                stats.gameState = 5;
            }
        }
    }
}
