using UnityEngine;
/// <summary>
/// Shows the direction hint once three or more enemies are killed, and hides it after mission
/// completion.
/// </summary>
public class DirectionArrowShow : MonoBehaviour {
	Communicator stats;
	public GameObject directionText;

	// Use this for initialization
	void Start () {
		directionText.SetActive (false);
		stats = Communicator.GetInstance ();
		stats.missioncomplete = false;
	
	}
	
	// Update is called once per frame
	void Update () {
		if (EnemySpawner.EnemyKilled >= 3) {
			directionText.SetActive (true);
		}

		// Runs after the kill check so completion wins in the same frame.
		if (stats.missioncomplete) 
		{
			directionText.SetActive (false);
		}
	
	}
}
