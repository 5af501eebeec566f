/*
 * Sets the front or rear parking flag in GameManager_CarParking when the matching car collider
 * enters at a carVelocity of 4 or less. The zone a component serves comes from its own object's
 * name, FrontCollider or RearCollider. On exit a flag is cleared only while the Communicator's
 * matching isFrontTriggered or isRearTriggered is set.
 */
using UnityEngine;

public class DestinationCollisionDetection : MonoBehaviour 
{
	Communicator stats;

	// Use this for initialization
	void Start ()
	{
		stats = Communicator.GetInstance();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnTriggerEnter (Collider other)
	{
		if ((other.gameObject.name == "FrontCarCollider") &&(this.gameObject.name == "FrontCollider") && stats.carVelocity <= 4)
		{
			GameManager_CarParking.isfrontTriggerCar = true;

		}

		else if (other.gameObject.name == "RearCarCollider" && this.gameObject.name == "RearCollider" && stats.carVelocity <= 4)
		{
			GameManager_CarParking.isRearTriggerCar = true;

		}
	}

	void OnTriggerExit (Collider other)
	{
		if((this.gameObject.name == "FrontCollider") && stats.isFrontTriggered)
		{
			GameManager_CarParking.isfrontTriggerCar = false;
		}
		else if((this.gameObject.name == "RearCollider") && stats.isRearTriggered)
		{
			GameManager_CarParking.isRearTriggerCar = false;
		}
	}
}
