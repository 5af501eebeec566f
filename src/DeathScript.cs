/*
 * Tracks the player's health on a 10-point scale, shows one of six power bar objects for the
 * current value, flashes a blood overlay on each enemy hit and ends the mission when health runs
 * out. OnTriggerEnter lowers health and starts the overlay timer. Update reads that health every
 * frame to pick the bar, hide the overlay after 1.5 s and, at 0 health, destroy the overlay. Once
 * the overlay is gone, Update writes gameState 5 to the shared Communicator, which GameManager
 * shows as a failed mission.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathScript : MonoBehaviour 
{							

	Communicator stats;

	public int currentHealth; 
	public int maxHealth; 

    public GameObject bloodScr;
	public Transform bloodPar;

	/// <summary>
	/// Seconds the blood overlay has been up; it grows only while blood is true and resets once it
	/// reaches 1.5.
	/// </summary>
	public float texturetime;
	public bool blood;

	public GameObject pwrBar1; 
	public GameObject pwrBar2;
	public GameObject pwrBar3;
	public GameObject pwrBar4;
	public GameObject pwrBar5;
	public GameObject pwrBar6;

	void Start () 
	{
		stats = Communicator.GetInstance();
		blood = false;
		currentHealth = 10;
		maxHealth = 10;

		bloodScr.SetActive(false);
		bloodPar.gameObject.SetActive(false);

		stats.missioncomplete = false;
	}
	
	
	void Update () 
	{

		// Game states 1, 4 and 5 and a completed mission hide every bar. The per-health checks
		// below run only outside those states, so they don't switch one back on.
		bool barsHidden = stats.missioncomplete || stats.gameState == 4 ||
			stats.gameState == 5 || stats.gameState == 1;
		if (barsHidden) 
		{
			pwrBar1.SetActive (false);
			pwrBar2.SetActive (false);
			pwrBar3.SetActive (false);
			pwrBar4.SetActive (false);
			pwrBar5.SetActive (false);
			pwrBar6.SetActive (false);
		}

		if (blood) 
		{
			texturetime += Time.deltaTime;
		}
		if (bloodScr != null && !barsHidden) 
		{
			if (texturetime >= 1.5) 
			{
				bloodScr.SetActive (false);
				blood = false;
				texturetime = 0;
			}

            // For health 10 down to 2, exactly one of pwrBar1 to pwrBar5 is on. For example, one
            // hit takes health to 8, so pwrBar2 turns on and pwrBar1 off.
            if (currentHealth == 10) 
			{
					pwrBar1.SetActive (true);
			} 
			else 
			{
				pwrBar1.SetActive (false);
			}

			if (currentHealth == 8) 
			{
					pwrBar2.SetActive (true);
			} 
			else 
			{
				pwrBar2.SetActive (false);
			}

			if (currentHealth == 6) 
			{
					pwrBar3.SetActive (true);
			} 
			else 
			{
				pwrBar3.SetActive (false);
			}

			if (currentHealth == 4) 
			{
					pwrBar4.SetActive (true);
			} 
			else 
			{
				pwrBar4.SetActive (false);
			}

			if (currentHealth == 2) 
			{
					pwrBar5.SetActive (true);
			} 
			else 
			{
				pwrBar5.SetActive (false);
			}
			// pwrBar6 has no else branch, so once on, only the hidden-bar block above turns it
			// off.
			if (currentHealth == 0) 
			{
				pwrBar6.SetActive (true);
			}


		}
		// A destroyed object compares equal to null in Unity, so this runs once the Destroy below
		// takes effect, about 2 s after health reaches 0.
		if (bloodScr == null) 
		{
			stats.gameState = 5;
		}


		if (currentHealth == 0 && bloodScr != null) 
		{
			bloodScr.SetActive(true);
			Handheld.Vibrate();

			bloodPar.gameObject.SetActive(true);

			Destroy(bloodScr,2);

		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Only a hit above 0 subtracts, so health never goes below 0.
		if (other.transform.tag == "enemy" && currentHealth > 0) 
		{
			currentHealth = currentHealth - 2;
			bloodScr.SetActive (true);
			Handheld.Vibrate ();
			blood = true;
		}
	}

}
