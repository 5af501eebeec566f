/*
 * Sets the shared Communicator's game state to 3 when this object collides with anything tagged
 * "DeadZone".
 */
using UnityEngine;

public class DeadZonePlayer : MonoBehaviour
{
    private Communicator stats;

    void Start()
    {
        stats = Communicator.GetInstance();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "DeadZone")
        {
            stats.gameState = 3;
        }
    }




}
