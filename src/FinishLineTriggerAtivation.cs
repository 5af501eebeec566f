/*
 * When the player's "Car Collider" enters, reactivates the positioning colliders, advances the lap
 * count and disables itself; past totalLaps it sets shared game state 3.
 */
using UnityEngine;

public class FinishLineTriggerAtivation : MonoBehaviour
{
    public GameObject[] positioningcolliders;
    private Communicator stats;

    public int i;
    public int totalLaps;
    public int currentLaps;
    public int gameState;
    // Start is called before the first frame update
    void Start()
    {
        stats = Communicator.GetInstance();
        // Laps start at 1, so with totalLaps 3 the third crossing raises currentLaps to 4, which
        // sets game state 3.
        currentLaps = 1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Car Collider")
        {
            for (i = 0;i < positioningcolliders.Length; i ++)
            {
                positioningcolliders[i].SetActive(true);
            }

            currentLaps ++;

            if(currentLaps > totalLaps)
            {
                stats.gameState = 3;
            }

            gameState = stats.gameState;

            // Once inactive, this trigger fires no more until something sets it active again.
            gameObject.SetActive(false);

        }

        // AI cars only reactivate the colliders; they change neither the lap count nor this
        // object's state.
        if (other.tag == "AICar")
        {
            for (i = 0; i < positioningcolliders.Length; i++)
            {
                positioningcolliders[i].SetActive(true);
            }

            
        }
    }
}
