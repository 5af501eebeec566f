using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The enemy is destroyed at 20 hits. A bullet counts 1 hit and a missile 2, and each hit removes 5
/// from a 0–100 scale.
/// </summary>
public class EnemyHealthBar : MonoBehaviour {

	Communicator stats;
	public float health = 100;
	public float maxHealth = 100;
	public float initialGreenLength;
	public float scaledhealth;
	public Vector3 scale;
	public GameObject greenBar;
	public GameObject targetMark;
	public GameObject guns;
	public GameObject DestroyExplosion;
	public GameObject FireExplosion;
	public AudioClip DestroyVoice;
	public int PlayerHit;
	public int destroyState = 0;


	// Use this for initialization
	void Start () 
	{
		stats = Communicator.GetInstance ();
		targetMark.SetActive (true);
		health = maxHealth;
		scale = greenBar.transform.localScale;
		initialGreenLength = scale.x;
		destroyState = 1;
		// 6.6666665 is about 100/15. Here scaledhealth = original width × 666.67. The first
		// UpdateHealthBar call divides by 5 and then by that factor, giving 20 × width.
		scaledhealth = (initialGreenLength * 6.6666665f) *100;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// These effects fire every frame past 20 hits. The destroyState latch makes sure the destroy
		// sound plays and totalEnemy goes down only once.
		if (stats.totalEnemy > 0 && PlayerHit >= 20)
		{
			DestroyExplosion.SetActive (true);
			FireExplosion.SetActive (true);
			Destroy (targetMark);
			guns.SetActive (false);

			if (destroyState == 1) {
				AudioSource.PlayClipAtPoint (DestroyVoice, this.transform.position);
				destroyState = 2;
				stats.totalEnemy--;
			}
		}
		if(PlayerHit >= 20)
		{
			this.GetComponent<RCC_CarControllerV3>().canControl = false;
		}
		UpdateHealthBar ();
	}
	void UpdateHealthBar() 
	{
		// Uses scaledhealth from the previous frame, so the bar lags one frame. At 100 the width
		// becomes 100/5/6.667 = 3; at 50 it becomes 1.5.
		initialGreenLength = (scaledhealth/5)/6.6666665f;
		scale.x = initialGreenLength * (health / maxHealth);
		greenBar.transform.localScale = scale;
		scaledhealth = 100 - (PlayerHit * 5);
		if(scaledhealth <= 0)
		{
			greenBar.SetActive(false);
		}
	}
	public void OnCollisionEnter(Collision other) {

		if (other.transform.tag == "Bullet") 
		{
			PlayerHit++;

		}

		if (other.transform.tag == "PMissile") 
		{	
			PlayerHit = PlayerHit + 2;
		}
	}
}
