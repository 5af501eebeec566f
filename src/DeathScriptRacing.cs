/*
 * Keeps a car's health as a bar whose width equals curHealth and lowers it on bullet and missile
 * hits. Update clamps health at minHealth and, while it sits there, sets gameState 3 and
 * isCarDestroyed on the shared Communicator.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathScriptRacing : MonoBehaviour {

	Communicator stats;
	public GameObject HealthrectImage;
	public int maxHealth = 0;
	public int minHealth=0;
	public int curHealth=0;

	// Use this for initialization
	void Start () {
		stats = Communicator.GetInstance ();
		stats.isCarDestroyed = false;
		curHealth = maxHealth;
		HealthrectImage.GetComponent<RectTransform>().sizeDelta = new Vector2 (curHealth, 20);
	}
	
	// Update is called once per frame
	void Update () {
		HealthrectImage.GetComponent<RectTransform>().sizeDelta = new Vector2 (curHealth, 20);
	
		if (curHealth < minHealth) {
			curHealth = minHealth;
		}

		if (curHealth == minHealth) {
			stats.gameState = 3;
			stats.isCarDestroyed = true;
		}
	}

	void OnCollisionEnter(Collision other)
	{
		if (other.transform.tag == "Bullet" && curHealth >= minHealth) {
			// Bullets take 20 and missiles 40, so with maxHealth 100, five bullets or three
			// missiles bring it down.
			curHealth = curHealth - 20;
		}
		if (other.transform.tag == "Missile" && curHealth >= 0) {
			curHealth = curHealth - 40;
			Handheld.Vibrate ();
		}

	}
}
